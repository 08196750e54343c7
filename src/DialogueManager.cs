using System.Collections.Generic;
using System;//----- TimeSpan
using System.Globalization;//----- Format TimeSpan
using UnityEngine;
using UnityEngine.UI;//------- Mode UI


//-------------------------
//  similaire à GameEvents
//-------------------------
public class DialogueManager : MonoBehaviour {

    //--SINGLETON En ne permettant qu'une seule instance de cette classe
    public static DialogueManager Instance { get; private set; }	// l'accesseur(get) est public(peut être appelé par d'autre classes), le mutateur(private) n'est visible qu'a l'intérieur de cette classe

	public static MediaPlayerCtrl mediaPlayerCtrl;

    void Awake()
	{ 
        //--SINGLETON rend dernière version récupéré sur le net ( ne renvoie plus d'erreur comme avant), mais rajoute quelque fois d'autres DialogueManager nommé ‘DialogueManager(Clone)’
        if (Instance != null && Instance != this){
            // A duplicate destroys its GameObject and leaves Instance and the shared AudioSource as they are.
            Destroy(this.gameObject);//----seul les clones seront détruit (l'objet d'origine ne se détruit pas malgré lui)
            return;
         }

        Instance = this;//-(Motif de conception)
        // Each Awake adds a new AudioSource and replaces the shared static one.
        DialogueAudioSource = gameObject.AddComponent<AudioSource>();//-----Ajout de source audio
    }



    //-------------------------------------------------
    //-------------------------------------------------
    // PARTIE 1 / GENERATION OBJET SON SOUS TITRE
    //-------------------------------------------------
    //-------------------------------------------------


    //-------------------- ou mettre les sons ?
    public static AudioSource DialogueAudioSource = null;

    //-------------------- générer les objet [Son + Sous titre]
    public static Dialogue CurrentDialogue;


	//--------------------
	public void BeginDialogue(AudioClip passedClip, TextAsset passedTxt, string passedSousTitreFormat)
	{
		// Playback starts before the subtitle index resets, and both happen in the same frame
		// before any Update.
		CurrentDialogue = new Dialogue(passedClip, passedTxt, passedSousTitreFormat);
		CurrentDialogue.Play();
		CurrentSousTitreIndex=0;
	}

	public void BeginDialogue(MediaPlayerCtrl mediaPlayer, TextAsset passedTxt, string passedSousTitreFormat)
	{
		// The clip of an earlier audio dialogue is cleared, since Update reads the video position only
		// while the shared AudioSource has no clip.
		DialogueAudioSource.clip = null;
		CurrentDialogue = new Dialogue(mediaPlayer, passedTxt, passedSousTitreFormat);
		CurrentDialogue.Play();
		CurrentSousTitreIndex=0;
	}

	//--
	public class Dialogue
	{
		//---------------- liste des son
		private DialogueSon MyDialogueSon = null;

		//---------------- liste des sous titres
		private DialogueSousTitres MyDialogueSousTitre = null;

		//----------------
		public Dialogue(AudioClip SoundClip, TextAsset FichierSousTitres, string passedSousTitreFormat)
		{
			// si il y un son
			if (SoundClip != null)
			{ 
				MyDialogueSon = new DialogueSon(SoundClip);
			}
			// si il y a des sous titres
			if (FichierSousTitres != null)
			{
				MyDialogueSousTitre = new DialogueSousTitres(FichierSousTitres, passedSousTitreFormat);
			}
		}

		public Dialogue(MediaPlayerCtrl mediaPlayer, TextAsset FichierSousTitres, string passedSousTitreFormat)
		{
			// Stored statically so Update can read the playhead of the video.
			DialogueManager.mediaPlayerCtrl = mediaPlayer;

			if (FichierSousTitres != null)
			{
				MyDialogueSousTitre = new DialogueSousTitres(FichierSousTitres, passedSousTitreFormat);
			}
		}

		public DialogueSousTitres SousTitreListe
		{
			get { return MyDialogueSousTitre; }
		}

		//----------------
		public void Play()
		{
			if (MyDialogueSon != null)
			{
				MyDialogueSon.Play();
			}
		}
	}

	//--
	public class DialogueSon
	{
		//--
		public DialogueSon(AudioClip DialogueSonClip)
		{
			// All dialogues share one AudioSource; a new clip replaces the one playing.
			DialogueAudioSource.clip = DialogueSonClip;
		}

		//--
		public void Play()
		{
			DialogueAudioSource.Play(); 
		}
	}

	//--
	public class DialogueSousTitres
	{
		private List<SousTitre> SousTitreListe = new List<SousTitre>();				// donne un time --- dit ce qu'il y a a dire en fonction du moment pour les sous-titres
		private List<Trigger> TriggerList = new List<Trigger>(); 					//donne un time --- dit ce qu'il faut faire en fonction du moment

		//--
		public DialogueSousTitres(TextAsset Fichier, string FileFormat)
		{
			SousTitreListe = new List <SousTitre>(); // --Empty list
			TriggerList = new List <Trigger>(); // --Empty list
			FileParsing(Fichier, FileFormat);
		}

		public List<SousTitre> dialogueSousTitre
		{
			get { return SousTitreListe; }
		}

		public List<Trigger> dialogueTrigger
		{
			get { return TriggerList; }
		}


		//--
		public void FileParsing(TextAsset Fichier, string FileFormat)
		{
			// Only "srt" is parsed; any other format or null leaves both lists empty.
			if (FileFormat != null)
			{
				// Lines split on '\n' only, so with CRLF files each line keeps a trailing '\r'.
				string[] lines = Fichier.text.Split('\n');
				switch (FileFormat)
				{

				case "srt":
					List<string> tmpList = new List<string>();
					string type=string.Empty;
					int sousTitreCount = 0;
					int triggerCount = 0;
					string stringSeparators = "-->";
					string [] separatorChar = {stringSeparators};
					for (int i=0; i<lines.Length; i++)
					{
						var line = lines[i];
						//----------------------- SOUS TITRE LINES
						if(line.IndexOf(stringSeparators) !=-1 )
						{ // si je suis sur une ligne avec SEPARATOR '->'

							CloseBlock(); //------------- save SousTitreListe[i].Text MANAGEMENT


							string[] timeLines = line.Split(separatorChar,StringSplitOptions.None);//--------------- je récupère tout les caractères en cours de lecture et je le split en 2 éléments (1er=debut timeline  2eme=fin timeline)
							// Timings are parsed by TimeSpan.Parse after the decimal comma becomes
							// a point, e.g. "00:00:01,500" gives 1.5 s.
							TimeSpan timeIn = TimeSpan.Parse(CleanTimeSpanTxt(timeLines[0]));//-------------------- je converti le string en time (en format Time Span ) avec  CleanTimeSpanTxt pour definir mon timeIn
							TimeSpan timeOut = TimeSpan.Parse(CleanTimeSpanTxt(timeLines[1]));//-------------------- je converti le string en time (en format Time Span ) avec  CleanTimeSpanTxt pour definir mon timeOut
							int intTalkNumber = 0;
							// A numeric line just above the timing marks a subtitle; anything else
							// marks a trigger.
							if (int.TryParse(lines[i-1],out intTalkNumber)) // si la ligne prece est un int, puis j'ai le ealk number, si on peut parser le chiffre c'est qu'on est sur une ligne de type "TimeStampName"
							{
								type = "Text";
								SousTitreListe.Add(new SousTitre()); // --------------------------------- Ajoute un object sous titre dans sousTitreCount
								SousTitreListe[sousTitreCount].TimeIn = timeIn; // ---------------------- Lie le timeIn qu'on vient de récupérer
								SousTitreListe[sousTitreCount].TimeOut = timeOut;// -------------------- Lie le timeOut qu'on vient de récupérer
								sousTitreCount = sousTitreCount + 1;
							}
							else
							{
								type = "Code";
								TriggerList.Add(new Trigger());
								TriggerList[triggerCount].TimeIn = timeIn; // ---------------------- Lie le timeIn qu'on vient de récupérer
								TriggerList[triggerCount].TimeOut = timeOut; // ---------------------- Lie le timeOut qu'on vient de récupérer
								triggerCount = triggerCount + 1;
							}
							tmpList = new List<string>();
						}
						else
						{//------------- ajoute la ligne a tmpList si pas d'ancre temporelle
							// The final block has no timing line after it; it is closed after the loop.
							tmpList.Add(line);
						}
					}
					CloseBlock();
					break;

					// Closes the block collected in tmpList, as the timing line of the next one or the end of the file does.
					void CloseBlock()
					{
						if(tmpList.Count>0) //---- si j'ai deja mis au moins un truc dans la category
						{
							// The last collected line is the number of the next block (at the end
							// of the file, its last empty line), so it is dropped before joining.
							tmpList.RemoveAt(tmpList.Count -1); // -------retire la dernière ligne lue (numéro du bloc suivant)
							if(type == "Text")
							{
								// Text lines are joined with no separator, so a two-line
								// subtitle becomes one run-on string.
								SousTitreListe[sousTitreCount-1].Text = string.Join(string.Empty, tmpList.ToArray()); // ------rajoute le texte dans sousTitreCount-1
							}
							else if(type == "Code")
							{
								string temp =  tmpList[0];
								// Only the part before '|' is kept, as the object name; the
								// function is always "Grow".
								string[] words = temp.Split('|');
								TriggerList[triggerCount-1].TriggerObject = words[0];
								TriggerList[triggerCount-1].TriggerFunction = "Grow";
							}
						}
					}
					default:
					//--If format not recognized
					MonoBehaviour.print("fichier non pris en charge");
					break;
				}
			}
			else
			{
				MonoBehaviour.print("le type de fichier n'est pas défini");
			}
		}
		//--
		private string CleanTimeSpanTxt(string txt)
		{
			//----------------------------------------remplace la virgule par un point
			if (txt.IndexOf(",") != -1)
			{
				txt = txt.Replace(",", ".");
			}
			return txt;
		}
	}

	//--
	public class SousTitre
	{
		public SousTitre()
		{
		}

		public TimeSpan TimeIn { get; set; }
		public TimeSpan TimeOut { get; set; }
		public string Text { get; set; }

	}

	public class Trigger
	{
		public Trigger()
		{
		}
		public TimeSpan TimeIn { get; set; }
		public TimeSpan TimeOut { get; set; }
		public string TriggerObject{ get; set;}
		public string TriggerFunction{ get; set;}
	}


	//-------------------------------------------------
    //-------------------------------------------------
    // PARTIE 2 / gestion des son et sous titre
    //-------------------------------------------------
    //-------------------------------------------------


    //-------------------- valeurs de base
    public int CurrentSousTitreIndex =0;
	public int CurrentTriggerIndex = 0;



    //-------------------------------------------------
    //-------------------------------------------------
    // PARTIE 3 / FONCTION
    //-------------------------------------------------
    //-------------------------------------------------


	//-------------------- assignation text extérieur
	public Text textSubtitle; // Le composant UI txt dsiponible pour afficher les soustires
	public Image imgBackgroundSubtitle;
	public string currentText = string.Empty;

	public void SetText(string text){
		currentText = text;
		textSubtitle.text = text;
	}







    //-------------------------------------------------
    //-------------------------------------------------
    // PARTIE 5 / Synchro Audio - SousTitre
    //-------------------------------------------------
    //-------------------------------------------------

    //-------------------- appelé à chaque uptade
    protected virtual void Update()
	{
        if (textSubtitle != null)// null l'objet vaut rien  (ici c'est juste la Propriété)
        {
            if (DialogueAudioSource.clip != null)// null l'objet vaut rien  (ici c'est juste la Propriété)
            { 
                float frequency = DialogueAudioSource.clip.frequency;
                // Playback time in seconds from samples: 44100 samples at 44100 Hz gives 1 s.
                float seconds = DialogueAudioSource.timeSamples / frequency;
                UpdateSubtitle(seconds);
            }
            else if (mediaPlayerCtrl != null)
            { 
				// GetSeekPosition is treated as milliseconds, so 2500 becomes 2.5 s.
				float seconds = mediaPlayerCtrl.GetSeekPosition () * 1e-3f;
				UpdateSubtitle (seconds);
            }

        }
    }




    //-------------------------------------------------
    //-------------------------------------------------
    // PARTIE 6 / Up Date Liste de Sous Titre
    //-------------------------------------------------
    //-------------------------------------------------
    //------------------ mise a jour de la liste

    protected virtual void UpdateSubtitle(float currentAudioTime)
	{
        // Assumes CurrentDialogue exists; Update calls this as soon as a clip or video is set. A
        // dialogue with no subtitle file shows nothing.
        TimeSpan CurrentAudioTimeSpan = TimeSpan.FromSeconds(currentAudioTime);

        if (CurrentDialogue.SousTitreListe != null && CurrentDialogue.SousTitreListe.dialogueSousTitre !=null)
        {
            // At most one subtitle advances per frame, and only in order; seeking back never
            // rewinds the index.
            if ((CurrentSousTitreIndex < CurrentDialogue.SousTitreListe.dialogueSousTitre.Count) && (CurrentAudioTimeSpan >= CurrentDialogue.SousTitreListe.dialogueSousTitre[CurrentSousTitreIndex].TimeIn))
            {
                // A subtitle stays shown past its TimeOut until the next one starts.
                currentText = CurrentDialogue.SousTitreListe.dialogueSousTitre[CurrentSousTitreIndex].Text;
                CurrentSousTitreIndex++;
            }


			if (!string.IsNullOrEmpty (currentText)) {
					// The subtitle text is itself used as a translation key, so the file holds
					// keys rather than display text.
					textSubtitle.text = LanguageManager.instance.GetTraduction (currentText);
				}
        }
    }

}
