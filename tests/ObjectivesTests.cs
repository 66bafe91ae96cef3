using static Run;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 6: the level objectives (LevelBonus) briefed, shown at the side of the toolbar, announced when decided,
// listed by the victory dialog and stamped into the menu book.
public class ObjectivesTests
{
	// An active text on screen, or null.
	static LevelBonus Bonus(LevelBonus.Kind kind)
	{
		// First throws when the level sets no objective of this kind, so each call must name a
		// kind the loaded level has.
		return The.Game.LevelBonuses.First(b => b.kind == kind);
	}

	// The side entry number of the objective (1..3), as the toolbar lists them.
	static int Entry(LevelBonus.Kind kind)
	{
		// Entries count from 1 in the order of LevelBonuses: the second objective is entry 2, and
		// its widgets end in "2".
		return The.Game.LevelBonuses.IndexOf(Bonus(kind)) + 1;
	}

	static string News(LevelBonus.Kind kind)
	{
		// Null while the objective is undecided, as the asserts expect; Locale.Passed or
		// Locale.Failed once it is decided.
		return Text("ObjectiveNews" + Entry(kind));
	}

	static string Progress(LevelBonus.Kind kind)
	{
		// Progress0 to Progress4 while open, then ProgressPassed or ProgressFailed.
		return Sprite("ObjectiveProgress" + Entry(kind));
	}

	// The clips CommonAudio has played.
	static string[] Played()
	{
		return GameObject.Find("CommonAudio").GetComponent<AudioSource>().played.Select(c => c.name).ToArray();
	}

	static Departator DepotAt(int x, int y)
	{
		return Run.Cell(x, y).Depot.GetComponent<Departator>();
	}

	// A click on the depot's icon: its waiting train leaves.
	static void Dispatch(Session session, Departator departator)
	{
		Cell cell = CellOf(departator);
		// The button is found under the depot's cell coordinates, so the click goes to that depot
		// alone.
		session.Do("at " + cell.X + " " + cell.Y, "click CityButton");
	}

	// Demolish mode, a click on the cell.
	static void Demolish(Session session, Cell cell)
	{
		session.Do("key E", "at " + cell.X + " " + cell.Y, "press", "release");
	}

	static Cell CellWith(string name)
	{
		// Cells out of the build area are skipped. The name is a prefix, and the first matching
		// cell in cell order is taken; none throws.
		return The.Game.World.Cells.Cast<Cell>().First(c => !c.OutOfBuildArea && c.deletables.Any(d => d.name.StartsWith(name)));
	}

	// Plays on at x4 until the victory dialog shows. To reach the end quickly, the level is made shorter (90 s,
	// before the waiting trains start leaving on their own, to crash at the ends of the depots' tracks) and the
	// frames longer.
	static void PlayToTheEnd(Session session)
	{
		// These are set before the speed key. 300 frames of 0.1 s at x4 cover 120 s of play, more
		// than the 90 s level.
		The.Game.config.levelLength = 90f;
		Host.FrameTime = 0.1f;
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => GameObject.Find("VictoryDialog(Clone)") != null, 300));
		// The frame length goes back to normal, then 30 frames let the dialog settle.
		Host.FrameTime = 0.02f;
		Host.Step(30);
	}

	// The stamps the menu book shows.
	static string Stamps(Session session)
	{
		return session.Show().Split('\n').First(l => l.StartsWith("stamps:"));
	}

	// The book opened (and any stamping done): whether a stamp was seen coming down.
	static bool Stamping()
	{
		bool stamping = false;
		// The check runs before each step. The |= keeps a stamp seen in any of the 250 frames,
		// even if it is gone by the last one.
		for (int frame = 0; frame < 250; frame++, Host.Step())
			stamping |= GameObject.Find("Stampel(Clone)") != null;
		return stamping;
	}

	// From the victory dialog to the menu.
	static void Finish(Session session)
	{
		session.Do("click Finish");
		Assert.True(Run.Until(() => Application.loadedLevelName == "menu", 100));
	}

	[Fact]
	public void ALevelWithObjectivesBriefsThemAndShowsThemAtTheSide()
	{
		Session session = Run.Scene("level_1_2");
		Host.Step(5);
		Assert.Equal(Locale.Briefing, Text("BriefingTitle"));
		Assert.Equal(string.Format(Locale.LevelBonusRailsPainted, 12), Text("Briefing1"));
		Assert.Equal(Locale.LevelBonusNoWrongCities, Text("Briefing2"));
		// level_1_2 sets two objectives, so no third line is made.
		Assert.Null(GameObject.Find("Briefing3"));
		Assert.Equal("railsPaintedSprite", Sprite("BriefingIcon1"));
		Assert.Equal("noWrongCitiesSprite", Sprite("BriefingIcon2"));
		// The level waits, keys do nothing, until the player begins.
		Assert.True(The.Game.Paused);
		session.Do("key W");
		// After Begin, W switches to RailPainting; while paused, the mode stays.
		Assert.Equal(InteractionMode.PathControl, The.Game.InteractionMode);
		// Its entries at the side of the toolbar, the third unused.
		Assert.Equal("railsPaintedSprite", Sprite("ObjectiveIcon1"));
		Assert.Equal("noWrongCitiesSprite", Sprite("ObjectiveIcon2"));
		Assert.Null(GameObject.Find("Objective3"));
		Assert.Equal("Progress0", Sprite("ObjectiveProgress1"));

		session.Do("click Begin", "step 40");
		Assert.Null(GameObject.Find("ObjectivesDialog(Clone)"));
		Assert.False(The.Game.Paused);
		session.Do("key W");
		Assert.Equal(InteractionMode.RailPainting, The.Game.InteractionMode);
		Assert.NotNull(GameObject.Find("Objective1"));
		Assert.NotNull(GameObject.Find("Objective2"));
		Assert.Empty(Host.Errors);

		// The tutorial and the fifth levels have none: no briefing, no entries, and the level runs.
		foreach (string level in new[] { "level_1_1", "level_2_5" })
		{
			Run.Scene(level);
			Host.Step(5);
			Assert.Null(GameObject.Find("ObjectivesDialog(Clone)"));
			Assert.Null(GameObject.Find("Objective1"));
			Assert.False(The.Game.Paused);
			Assert.Empty(Host.Errors);
		}
	}

	[Fact]
	public void HoveringAnEntryShowsItsTextWithTheProgress()
	{
		Session session = Run.Level("level_1_2");
		Assert.Null(GameObject.Find("ObjectiveText1"));
		session.Do("mouse Objective1", "step 20");
		// The amount to reach follows a newline: none of 12 laid.
		Assert.Equal(string.Format(Locale.LevelBonusRailsPainted, 12) + "\n0 / 12", Text("ObjectiveText1"));
		// A limit without an amount has no progress figures.
		session.Do("mouse Objective2", "step 20");
		Assert.Equal(Locale.LevelBonusNoWrongCities, Text("ObjectiveText2"));
		// Moving off the entries to the centre of the 1920 x 1080 screen hides both texts.
		session.Do("mouse 960 540", "step 50");
		Assert.Null(GameObject.Find("ObjectiveText1"));
		Assert.Null(GameObject.Find("ObjectiveText2"));

		// Five track tiles laid: the figures and the progress sprite follow.
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11, 8, 11);
		// The six cells painted give five tiles.
		Assert.True(Run.Until(() => The.Game.PaintedRails == 5, 300));
		session.Do("step 2", "mouse Objective1", "step 20");
		Assert.EndsWith("\n5 / 12", Text("ObjectiveText1"));
		// 5 of 12 shows Progress2. Below, 300 of $1,000 shows Progress1 and 450 shows Progress2.
		Assert.Equal("Progress2", Progress(LevelBonus.Kind.RailsPainted));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AchievedOrFailedPlaysTheMomentItIsDecided()
	{
		Session session = Run.Level("level_1_2");
		// Thirteen tiles: achieved as the twelfth is laid, not before.
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11, 8, 11, 9, 11, 10, 10, 10, 9, 10, 8, 10, 7, 10, 6, 10, 5, 10, 4);
		Assert.True(Run.Until(() => The.Game.PaintedRails == 11, 400));
		// A step after the eleventh tile it is still undecided: the objective is not passed early.
		Host.Step();
		Assert.Null(News(LevelBonus.Kind.RailsPainted));
		Assert.True(Run.Until(() => The.Game.PaintedRails == 12, 50));
		// Two steps pass before the news shows.
		Host.Step(2);
		Assert.Equal(Locale.Passed, News(LevelBonus.Kind.RailsPainted));
		Assert.Equal("ProgressPassed", Progress(LevelBonus.Kind.RailsPainted));
		// The clip is in the played list only after 30 more frames.
		Host.Step(30);
		Assert.Contains("bonusPassed", Played());
		Assert.Empty(Host.Errors);

		// A track removed: "do not destroy tracks" fails at once.
		session = Run.Level("level_1_4");
		Assert.Equal("Progress0", Progress(LevelBonus.Kind.NoRailsRemoving));
		Demolish(session, Run.Cell(3, 11));
		Host.Step(2);
		Assert.Equal(Locale.Failed, News(LevelBonus.Kind.NoRailsRemoving));
		Assert.Equal("ProgressFailed", Progress(LevelBonus.Kind.NoRailsRemoving));
		Assert.Equal("BonusFailed", Sprite("ObjectiveNewsPanel" + Entry(LevelBonus.Kind.NoRailsRemoving)));
		// A failure leaves the other objectives undecided.
		Assert.Null(News(LevelBonus.Kind.NoTrainControl));
		Assert.Empty(Host.Errors);
	}

	static bool Green(string name)
	{
		Color color = GameObject.Find(name).GetComponent<Text>().color;
		// These are thresholds on the label's colour, not exact values. A missing label throws.
		return color.g > 0.8f && color.r < 0.6f;
	}

	static bool Red(string name)
	{
		Color color = GameObject.Find(name).GetComponent<Text>().color;
		return color.r > 0.7f && color.g < 0.3f;
	}

	[Fact]
	public void TheVictoryDialogListsTheResultsAndTheBookStampsTheNewlyAchieved()
	{
		// Progress is cleared first, so every stamp seen here is new.
		ClearProgress();
		Session session = Run.Level("level_1_4");
		// The track is demolished before the run, so "do not destroy tracks" shows as failed in
		// the results.
		Demolish(session, Run.Cell(3, 11));
		PlayToTheEnd(session);
		// No objects destroyed: failed, in red; no train stopped: achieved at the end, in green; a track removed:
		// failed, in red.
		Assert.Equal(Locale.Victory, Text("VictoryTitle"));
		Assert.Equal(string.Format(Locale.LevelBonusDestroyObjects, "$1,000"), Text("Result1"));
		Assert.True(Red("Result1"));
		Assert.Equal(Locale.LevelBonusNoTrainControl, Text("Result2"));
		Assert.True(Green("Result2"));
		Assert.Equal(Locale.LevelBonusNoRailsRemoving, Text("Result3"));
		Assert.True(Red("Result3"));
		Assert.Equal("destroyObjectsSprite", Sprite("ResultIcon1"));
		Assert.Empty(Host.Errors);

		// The book stamps the achieved one on the level's mark, the stamp coming down once ...
		Finish(session);
		Assert.True(Stamping());
		// Only the achieved objective is stamped; the two failed ones leave no stamp.
		Assert.Equal("stamps: NoTrainControl on Stample010", Stamps(session));
		Assert.Empty(Host.Errors);
		// ... and keeps it: the next time the book opens it is there, with no stamping.
		session = Run.Scene("menu");
		Assert.False(Stamping());
		Assert.Equal("stamps: NoTrainControl on Stample010", Stamps(session));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ALevelWithoutObjectivesKeepsTheBestScoreStamped()
	{
		ClearProgress();
		Session session = Run.Level("level_1_5");
		PlayToTheEnd(session);
		// This is read while the level is still loaded, before Finish leaves for the menu.
		string best = Money.Prepare(Mathf.FloorToInt(The.Game.Money.Value));
		Assert.Null(GameObject.Find("Result1"));
		// The book opens on the second season, now open: back to the first.
		Finish(session);
		Assert.True(Stamping());
		session.Do("click Prev002", "step 100");
		Assert.Equal("stamps: \"" + best + "\" on Stample013", Stamps(session));

		// A poorer win (an extra train bought) keeps the best score.
		session = Run.Level("level_1_5");
		// R buys a train, and its cost lowers the final sum.
		session.Do("key Alpha4", "step 100", "key R");
		PlayToTheEnd(session);
		Assert.NotEqual(best, Money.Prepare(Mathf.FloorToInt(The.Game.Money.Value)));
		Finish(session);
		// No stamp comes down for a score below the best.
		Assert.False(Stamping());
		session.Do("click Prev002", "step 100");
		Assert.Equal("stamps: \"" + best + "\" on Stample013", Stamps(session));
		Assert.Empty(Host.Errors);
	}

	// Plays on at x4 until a train waits at a depot that the condition picks.
	static Departator WaitingTrain(Func<Departator, bool> which, int frames = 1500)
	{
		Departator found = null;
		// found is assigned inside the condition, so the depot seen when the condition turns true
		// is the one returned.
		Assert.True(Run.Until(() => (found = The.Game.Departators.FirstOrDefault(d => d.TrainWaiting && which(d))) != null, frames));
		return found;
	}

	static float Count(LevelBonus.Kind kind)
	{
		return Bonus(kind).PassedPart;
	}

	[Fact]
	public void AtLeastObjectivesCountWhatTheyNameAndAreAchievedOnReachingTheValue()
	{
		// Money spent: what each purchase cost, achieved when past $8,000.
		Session session = Run.Level("level_1_3");
		session.Do("key Alpha4");
		float money = The.Game.Money.Value;
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11, 8, 11, 9, 11, 10, 10, 10, 9, 10, 8, 10, 7, 10, 6, 10, 5, 10, 4);
		Demolish(session, CellWith("House"));
		// R is pressed only once the add-train button is interactable.
		Assert.True(Run.Until(() => UIRoot.instance.toolbar.addTratinButton.interactable, 200));
		session.Do("key R", "step 1");
		// Painting, the demolition and the train together make up the whole drop in money.
		Assert.Equal(money - The.Game.Money.Value, Count(LevelBonus.Kind.SpendMoney));
		Assert.True(Count(LevelBonus.Kind.SpendMoney) < 8000);
		Assert.Equal("Progress4", Progress(LevelBonus.Kind.SpendMoney));
		Assert.Null(News(LevelBonus.Kind.SpendMoney));
		Demolish(session, CellWith("Hut"));
		// This is counted as soon as the demolition is done, with no frame stepped, and the news
		// shows at once.
		Assert.True(Count(LevelBonus.Kind.SpendMoney) >= 8000);
		Assert.Equal(Locale.Passed, News(LevelBonus.Kind.SpendMoney));
		// An additional train: one bought and sent off, not any train.
		Departator bought = The.Game.Departators.Single(d => d.TrainWaiting);
		Assert.Null(News(LevelBonus.Kind.AdvancedTrains));
		Dispatch(session, bought);
		Host.Step();
		Assert.Equal(Locale.Passed, News(LevelBonus.Kind.AdvancedTrains));
		Assert.Equal("ProgressPassed", Progress(LevelBonus.Kind.AdvancedTrains));
		Dispatch(session, WaitingTrain(d => true));
		// The level's own train, when sent off, does not count: the count stays at one.
		Assert.Equal(1, Count(LevelBonus.Kind.AdvancedTrains));
		Assert.Empty(Host.Errors);

		// Objects destroyed: their worth, bulldozed under a new track or demolished; the progress steps.
		session = Run.Level("level_1_4");
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11, 8, 11);
		// Each tree is worth 150. The cell at 8,10 adds 150 more, and the house adds 1,500, giving
		// 1,950.
		Assert.Equal(300, Count(LevelBonus.Kind.DestroyObjects)); // two trees
		Assert.Equal("Progress1", Progress(LevelBonus.Kind.DestroyObjects));
		Demolish(session, Run.Cell(8, 10));
		Assert.Equal(450, Count(LevelBonus.Kind.DestroyObjects));
		Assert.Equal("Progress2", Progress(LevelBonus.Kind.DestroyObjects));
		Assert.Null(News(LevelBonus.Kind.DestroyObjects));
		Demolish(session, CellWith("House"));
		// Here a step is taken before the news is read.
		Host.Step();
		Assert.Equal(1950, Count(LevelBonus.Kind.DestroyObjects));
		Assert.Equal(Locale.Passed, News(LevelBonus.Kind.DestroyObjects));
		Assert.Equal("ProgressPassed", Progress(LevelBonus.Kind.DestroyObjects));
		// Neither is removing a track.
		Assert.Null(News(LevelBonus.Kind.NoRailsRemoving));
		Assert.Empty(Host.Errors);

		// Money earned: the rewards of delivered trains.
		session = Run.Level("level_2_1");
		session.Paint(Column13);
		session.Do("key Alpha4");
		Departator north = DepotAt(13, 1), south = DepotAt(13, 14);
		// This picks a train bound for the other end of column 13, where the track is painted, so
		// it is delivered. The && binds before the ||.
		Departator sent = WaitingTrain(d => d == north && d.SheduledDestination == south.GetComponent<Depot>()
			|| d == south && d.SheduledDestination == north.GetComponent<Depot>());
		Dispatch(session, sent);
		Assert.Equal(0, Count(LevelBonus.Kind.CollectMoney));
		Assert.True(Run.Until(() => The.Game.DeliveredTrains == 1, 1000));
		Host.Step();
		// Single throws unless exactly one "+" change is on screen: the reward.
		string reward = Host.Objects.Select(go => go.GetComponent<Text>()).Where(t => t != null && t.name == "MoneyChange(Clone)" && t.text.StartsWith("+")).Single().text;
		Assert.Equal(reward, Money.Prepare(Count(LevelBonus.Kind.CollectMoney), true));
		// One reward does not reach the amount.
		Assert.Null(News(LevelBonus.Kind.CollectMoney));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DoNotObjectivesFailOnTheFirstBreach()
	{
		// Objects destroyed up to the limit's worth: not failed; over it: failed.
		Session session = Run.Level("level_1_3");
		Demolish(session, CellWith("Hut"));
		// The hut's 3,000 reaches the limit without failing it; only the next demolition, going
		// past it, fails.
		Assert.Equal(3000, Count(LevelBonus.Kind.DoNotDestroyObjects));
		Assert.Null(News(LevelBonus.Kind.DoNotDestroyObjects));
		Assert.Equal("Progress4", Progress(LevelBonus.Kind.DoNotDestroyObjects));
		Demolish(session, Run.Cell(8, 10));
		Assert.Equal(Locale.Failed, News(LevelBonus.Kind.DoNotDestroyObjects));
		Assert.Equal("ProgressFailed", Progress(LevelBonus.Kind.DoNotDestroyObjects));
		Assert.Empty(Host.Errors);

		// A train stopped by the player, out on a track from the teal depot (short of 10,4, where a house appears).
		session = Run.Level("level_1_4");
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11, 8, 11, 9, 11, 10, 10, 10, 9, 10, 8, 10, 7, 10, 6, 10, 5);
		session.Do("key Alpha4");
		// This is the teal depot at 1,11, at the end of the painted track.
		Dispatch(session, WaitingTrain(d => CellOf(d) == Run.Cell(1, 11)));
		// TrainPause is clicked only once the single train has control available.
		Assert.True(Run.Until(() => The.Game.Trains.Count == 1 && The.Game.Trains[0].ControlAvailable, 200));
		Assert.Null(News(LevelBonus.Kind.NoTrainControl));
		session.Do("click TrainPause");
		Assert.Equal(Locale.Failed, News(LevelBonus.Kind.NoTrainControl));
		Assert.Null(News(LevelBonus.Kind.NoRailsRemoving));
		Assert.Empty(Host.Errors);

		// A crash.
		session = Run.Level("level_2_1");
		session.Do("key Alpha4");
		// With no track painted, the train sent off crashes.
		Dispatch(session, WaitingTrain(d => true));
		Assert.Equal("Progress0", Progress(LevelBonus.Kind.NoCrashes));
		Assert.True(Run.Until(() => News(LevelBonus.Kind.NoCrashes) != null, 300));
		Assert.Equal(1, The.Game.Trains.Count(t => t.Crashed));
		Assert.Equal(Locale.Failed, News(LevelBonus.Kind.NoCrashes));
		Assert.Empty(Host.Errors);

		// A train at a station not its own.
		session = Run.Level("level_1_2");
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11, 8, 11, 9, 11, 10, 11, 11, 11, 12, 12, 13, 13, 13, 14);
		session.Do("key Alpha4");
		Depot teal = Run.Cell(1, 11).Depot, yellow = Run.Cell(13, 14).Depot;
		// A train bound anywhere but the other end of the track arrives at a station not its own.
		// The && binds before the ||.
		Departator sent = WaitingTrain(d => d.GetComponent<Depot>() == teal && d.SheduledDestination != yellow
			|| d.GetComponent<Depot>() == yellow && d.SheduledDestination != teal);
		Assert.Null(News(LevelBonus.Kind.NoWrongCities));
		Dispatch(session, sent);
		Assert.True(Run.Until(() => News(LevelBonus.Kind.NoWrongCities) != null, 1000));
		Assert.Equal(Locale.Failed, News(LevelBonus.Kind.NoWrongCities));
		// That arrival does not count as a delivery.
		Assert.Equal(0, The.Game.DeliveredTrains);
		Assert.Empty(Host.Errors);
	}
}
