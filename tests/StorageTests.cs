using static Run;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 3: settings and progress persist across runs (Storage), money and its floating label, timed effects while
// paused, and the Steam stats.
public class StorageTests
{
	static string Book(Session session)
	{
		return session.Show().Split('\n').First(l => l.StartsWith("book"));
	}

	[Fact]
	public void TheProgressIsSavedAndLoadedInTheNextRuns()
	{
		ClearProgress();
		Win("level_1_2");
		// Both later runs share this copy, so the second sees what the first saved.
		string prefs = CopyOfPrefs();
		// The next run: the next level open, the objective achieved stamped in the book ...
		string next = Run.Play(prefs, "", "step 200", "show");
		Assert.Contains("Level_1_1 -> level_1_1, Locked_1_2 (locked), Level_1_3 -> level_1_3, Locked_1_4 (locked)", next);
		Assert.Contains("stamps: NoWrongCities on Stample004\n", next);
		// ... and kept there in the one after, there as the book opens (not stamped anew).
		string after = Run.Play(prefs, "", "step 100", "show");
		Assert.Contains("Level_1_3 -> level_1_3", after);
		Assert.Contains("stamps: NoWrongCities on Stample004\n", after);
		File.Delete(prefs);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PassingTheLastLevelOfASeasonOpensTheNextSeasonAndItsSandbox()
	{
		ClearProgress();
		Session session = Win("level_1_5");
		session.Do("click Finish");
		Assert.True(Run.Until(() => Application.loadedLevelName == "menu", 100));
		session.Do("step 200");
		Assert.Contains("Level_2_1 -> level_2_1, Locked_2_2 (locked)", Book(session));
		// Prev002 turns back to the first season's page.
		session.Do("click Prev002", "step 100");
		Assert.Contains("Locked_1_5 (locked), Level_1_6 -> level_1_6", Book(session));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AResetClearsTheLevelsAndTheStamps()
	{
		ClearProgress();
		Session session = Win("level_1_2");
		session.Do("click Finish");
		Assert.True(Run.Until(() => Application.loadedLevelName == "menu", 100));
		// Cleared once the book has stamped the objective achieved.
		Assert.True(Run.Until(() => session.Show().Contains("NoWrongCities on"), 300));
		// The book shows it once the menu has loaded again; a mark locked now plays nothing.
		session.Do("step 60", "click Options", "click DeleteProgress", "click DeleteConfirm", "click Close", "step 300");
		Assert.Contains("Level_1_1 -> level_1_1, Locked_1_2 (locked), Locked_1_3 (locked)", Book(session));
		Assert.Equal("stamps: ", session.Show().Split('\n').First(l => l.StartsWith("stamps")));
		session.Do("click Locked_1_3", "step 100");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DemoOpensEveryLevelAndLowresStillShowsTheBook()
	{
		string prefs = Run.TempFile();
		string demo = Run.Play(prefs, "--demo", "step 200", "show", "click Level_4_1", "step 100");
		Assert.Contains("Level_4_1 -> level_4_1, Level_4_2 -> level_4_2, Level_4_3 -> level_4_3, Level_4_4 -> level_4_4, Level_4_5 -> level_4_5, Level_4_6 -> level_4_6", demo);

		string lowres = Run.Play(Run.TempFile(), "--lowres", "step 200", "show", "click Options", "show");
		Assert.Contains("Level_1_1 -> level_1_1, Locked_1_2 (locked)", lowres);
		Assert.Contains("ResolutionValue: 1024 x 768\n", lowres);
		Assert.Contains("Fullscreen,", lowres);

	}

	static Text[] MoneyLabels()
	{
		return Host.Objects.Where(go => go.activeInHierarchy && go.name == "MoneyChange(Clone)").Select(go => go.GetComponent<Text>()).ToArray();
	}

	[Fact]
	public void MoneyShowsAndChangesWithAFloatingLabel()
	{
		Session session = Run.Level("level_1_5");
		Assert.Equal("$20,000", Text("Money"));
		session.Paint(3, 11, 4, 11, 5, 11);
		Text label = MoneyLabels().Single();
		Assert.StartsWith("-$", label.text);
		session.Do("step 1");
		// The label's text, such as "-$600", parses to -600. Added to 20,000 and formatted by
		// Money.Prepare, it must match the counter.
		Assert.Equal(Money.Prepare(20000 + float.Parse(label.text.Replace("$", "").Replace(",", ""))), Text("Money"));
		// It rises and fades, then goes.
		Vector3 at = label.transform.position;
		session.Do("step 30");
		// Within 30 frames the label rises more than 10 units and its alpha drops below 0.8.
		Assert.True(label.transform.position.y > at.y + 10);
		Assert.True(label.color.a < 0.8f);
		session.Do("step 50");
		Assert.Empty(MoneyLabels());

		// A track piece demolished gives some back.
		session.Do("step 200");
		string money = Text("Money");
		session.Do("key E", "at 5 11", "press", "release");
		Assert.Equal("+$100", MoneyLabels().Single().text);
		session.Do("step 1");
		Assert.Equal(Money.Prepare(float.Parse(money.Replace("$", "").Replace(",", "")) + 100), Text("Money"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TimedEffectsHoldWhileTheGameIsPausedAndTheUiFadesRun()
	{
		// A train sent off where no track goes on crashes: its wreck darkens, then goes.
		Session session = Run.Level("level_2_1");
		session.Do("key Alpha4");
		Departator departator = null;
		Assert.True(Run.Until(() => (departator = The.Game.Departators.FirstOrDefault(d => d.TrainWaiting)) != null, 1500));
		Cell depot = The.Game.World.GetCellAtPoint(departator.transform.position);
		session.Do("at " + depot.X + " " + depot.Y, "click CityButton");
		Assert.True(Run.Until(() => The.Game.Trains.Any(t => t.Crashed), 300));
		Train wreck = The.Game.Trains.Single();
		// Space pauses the game.
		session.Do("step 10", "key Space");
		Color tint = wreck.renderer.material.color;
		Assert.True(tint.r < 1f);
		Assert.NotEmpty(MoneyLabels()); // the penalty
		// Paused: the wreck stays as it is, while the penalty's label fades away.
		session.Do("step 150");
		// While paused, the wreck keeps its tint and its place in Trains, but the money label
		// still fades out.
		Assert.Equal(tint, wreck.renderer.material.color);
		Assert.Contains(wreck, The.Game.Trains);
		Assert.Empty(MoneyLabels());
		session.Do("key Space");
		Assert.True(Run.Until(() => !The.Game.Trains.Contains(wreck), 150));
		Assert.Empty(Host.Errors);
	}

	// The value of an int in the prefs file, 0 when it is not there.
	static int Stat(string name)
	{
		// Lines are tab-separated: kind, key, value. For example, "i\tStat.TrainsDelivered\t7"
		// gives 7.
		string line = File.ReadAllLines(Environment.GetEnvironmentVariable("STEAM_PREFS_FILE")).FirstOrDefault(l => l.StartsWith("i\tStat." + name + "\t"));
		return line == null ? 0 : int.Parse(line.Split('\t')[2]);
	}

	[Fact]
	public void TheStatsAreRecordedInAVictory()
	{
		// A train delivered on a track from the red depot to the yellow one.
		Session session = Run.Level("level_1_2");
		// The stats are read first and compared with ">=" because they add up across runs.
		int delivered = Stat("TrainsDelivered"), tiles = Stat("RailTilesBuilt");
		session.Paint(Column13);
		session.Do("key Alpha4");
		Depot red = Run.Cell(13, 1).Depot, yellow = Run.Cell(13, 14).Depot;
		Departator sent = null;
		Assert.True(Run.Until(() => (sent = The.Game.Departators.FirstOrDefault(d => d.GetComponent<Depot>() == red && d.SheduledDestination == yellow
			|| d.GetComponent<Depot>() == yellow && d.SheduledDestination == red)) != null, 1500));
		Cell cell = The.Game.World.GetCellAtPoint(sent.transform.position);
		session.Do("at " + cell.X + " " + cell.Y, "click CityButton");
		Assert.True(Run.Until(() => The.Game.DeliveredTrains == 1, 1000));

		Win(null, session);
		Assert.True(Stat("TrainsDelivered") >= delivered + 1);
		Assert.True(Stat("RailTilesBuilt") >= tiles + 11);
		Assert.True(Stat("MaxRailsOnWonLevel") >= The.Game.Rails.Count);
		// A float stat for time spent at x4 is written, since this test ran at x4.
		Assert.Contains(File.ReadAllLines(Environment.GetEnvironmentVariable("STEAM_PREFS_FILE")), l => l.StartsWith("f\tStat.Speed4xPart\t"));
		Assert.Empty(Host.Errors);
	}
}
