using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Issue 8: Play, the program that does the engine's part: where it starts, the README's example session, its
// help and its map legend.
public class PlayTests
{
	[Fact]
	public void PlayStartsOnTheMenuOrOnTheSceneNamed()
	{
		string menu = Run.Play(Run.TempFile(), "", "step 150", "show");
		Assert.StartsWith("== menu\n", menu);
		Assert.Contains("book (ClassicCover): Level_1_1 -> level_1_1", menu);

		string level = Run.Play(Run.TempFile(), "level_2_3", "step 5", "show");
		Assert.StartsWith("== level_2_3\n", level);
		Assert.Contains("BriefingTitle: " + Locale.Briefing, level);
	}

	// The commands of the README's example session: the indented lines after "Play.exe level_1_2`, then:".
	static string[] ReadmeSession()
	{
		// Each pass climbs one folder; the trailing separator is trimmed because GetDirectoryName
		// of "a\b\" gives "a\b", the same folder.
		string folder = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(System.IO.Path.Combine(folder, "README.md")))
			folder = System.IO.Path.GetDirectoryName(folder.TrimEnd(System.IO.Path.DirectorySeparatorChar));
		string[] lines = File.ReadAllLines(System.IO.Path.Combine(folder, "README.md"));
		// If the marker is not found, start is -1 and the read begins at the README's first line.
		int start = Array.FindIndex(lines, l => l.Contains("Play.exe level_1_2`, then:"));
		// Blank lines just after the marker are skipped; the session ends at the first line not
		// indented four spaces, including a blank one.
		return lines.Skip(start + 1).SkipWhile(l => l.Trim() == "").TakeWhile(l => l.StartsWith("    ")).Select(l => l.Trim()).ToArray();
	}

	static int Money(string show)
	{
		// The line must sit between newlines. For example, "\nMoney: $18,900\n" gives 18900; with
		// no such line the group is empty and int.Parse throws.
		return int.Parse(Regex.Match(show, @"\nMoney: \$([0-9,]+)\n").Groups[1].Value.Replace(",", ""));
	}

	[Fact]
	public void TheReadmeSessionBuildsATrackAndDeliversATrain()
	{
		string[] commands = ReadmeSession();
		Assert.Equal("show", commands.Last());
		// One piece per "show", as each prints the scene header. RemoveEmptyEntries drops the
		// empty piece before the first header, so two pieces means nothing else was printed
		// outside the shows.
		string[] shows = Run.Play(Run.TempFile(), "level_1_2", commands).Split(new[] { "== level_1_2\n" }, StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(2, shows.Length);
		// The track from the teal depot round the rock to the yellow one, and a train at the teal depot bound there.
		Assert.Contains(" 11  T---------~^", shows[0]);
		Assert.Contains(" 12  f........../", shows[0]);
		Assert.Contains("NotifierButton@0,12 [NotifierYellow]", shows[0]);
		// Sent off, it arrived: its reward added to the money.
		Assert.DoesNotContain("NotifierButton@0,12", shows[1]);
		Match reward = Regex.Match(shows[1], @"MoneyChange\(Clone\): \+\$([0-9,]+)\n");
		Assert.True(reward.Success);
		Assert.Equal(Money(shows[0]) + int.Parse(reward.Groups[1].Value.Replace(",", "")), Money(shows[1]));
	}

	[Fact]
	public void AnUnknownOrMalformedCommandPrintsTheHelp()
	{
		string output = Run.Play(Run.TempFile(), "level_1_2", "dance", "step many", "click Nothing", "at 99 99", "key Foo", "mouse", "show");
		Assert.StartsWith(Session.Help + "\n", output);
		foreach (string command in new[] { "step many", "click Nothing", "at 99 99", "key Foo", "mouse" })
			Assert.Matches("\\? " + Regex.Escape(command) + "(: [^\n]+)?\n" + Regex.Escape(Session.Help) + "\n", output);
		Assert.Contains("== level_1_2\n", output); // and goes on
	}

	[Fact]
	public void ShowPrintsTheMapWithItsLegend()
	{
		string output = Run.Play(Run.TempFile(), "level_1_2", "show");
		Assert.Contains("    01234567890123456789012345\n", output);
		Assert.Contains(" 14  ............Y...........", output);
		// The legend is the last three lines of the output.
		string[] legend = output.TrimEnd('\n').Split('\n').Reverse().Take(3).Reverse().ToArray();
		Assert.StartsWith("R N V T G Y B O: depots (red navy violet teal grey yellow blue orange); r n v t g y b o: a train bound there", legend[0]);
		Assert.StartsWith("| - / \\ straight track, ~ bend, & switch, + crossroad", legend[1]);
		Assert.StartsWith("t tree, a animal, h house, f factory, ^ rock, c crater, . free", legend[2]);
	}
}
