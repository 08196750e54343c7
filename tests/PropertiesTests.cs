/*
 * Tests the key-value properties reader, loading both from a string and from a file, and the
 * TestProperties component that prints its lookups. Printed, which captures standard output while
 * an action runs, is shared with ComponentTests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PropertiesTests
{
	/// <summary>Runs frames with the console captured, and returns what was printed.</summary>
	public static string Printed(Action run)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { run(); } finally { Console.SetOut(console); }
		return printed.ToString();
	}

	[Fact]
	public void TestPropertiesLooksUpEveryKey()
	{
		PlayerLoop.Reset();
		new GameObject("TestProperties").AddComponent<TestProperties>();

		string printed = Printed(PlayerLoop.Frame);

		Assert.Contains("properties : Poster", printed);
		Assert.Contains("properties : Hello, world", printed);
		Assert.Contains("properties : a=b+c", printed);
		Assert.Contains("properties : missing", printed);
		Assert.Contains("missing does not exist in file", printed);
	}

	[Fact]
	public void PropertiesRules()
	{
		var properties = new AssistantProperties();
		// Keys and values are trimmed, quotes are stripped and each line is split at its first
		// equals sign, so formula keeps a=b; CRLF line ends also work.
		properties.NetLoad("# comment\n; comment\n' comment\nno equals sign\n key = 'quoted' \nformula=a=b\r\nempty=\n");

		Assert.Equal("quoted", properties.GetPropertie("key"));
		Assert.Equal("a=b", properties.GetPropertie("formula"));
		Assert.Equal("", properties.GetPropertie("empty"));
		// A line with no equals sign and a comment line both give back the key itself, as any
		// absent key does.
		Assert.Equal("no equals sign", properties.GetPropertie("no equals sign"));
		Assert.Equal("# comment", properties.GetPropertie("# comment"));
		// Loading a key that is already present throws.
		Assert.Throws<ArgumentException>(() => properties.NetLoad("key=again"));

		string file = Path.GetTempFileName();
		File.WriteAllText(file, "fromFile=\"yes\"\n");
		properties.Load(file);
		File.Delete(file);
		Assert.Equal("yes", properties.GetPropertie("fromFile"));
		// The file was deleted, so loading it again throws.
		Assert.Throws<FileLoadException>(() => properties.Load(file));
	}
}
