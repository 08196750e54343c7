// Stand-in for Unity's UI package (UnityEngine.UI): a Text keeps the string it shows; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; }
	}

	public class Image : Behaviour
	{
	}
}
