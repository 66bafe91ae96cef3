/*
 * Plays levels frame by frame and checks the game's rules through The.Game, the UI and Host. Each
 * test loads a level with Run.Level or Run.Scene and drives it with a Session's text commands:
 * stepping frames, pressing keys, pointing at a cell, clicking named objects, or painting track by
 * cell coordinates. It then waits with Run.Until for a condition within a frame limit. Text,
 * CellOf, Column13 and ClearProgress come in through the static import of Run. Several tests raise
 * Host.FrameTime to shorten the frames a level needs, and ToTheEnd sets it back to 0.02 s. Most
 * tests end by requiring Host.Errors to be empty.
 */
using static Run;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 5: the level controller (Game) and the level's own objects, played through Play's commands.
public class GameTests
{
	static Departator At(Depot.DepotColor color)
	{
		// FindObjectsOfType also finds depots that are not yet in The.Game.Departators, as the
		// sandbox test needs for its hidden orange depot; First throws when no depot has the
		// colour.
		return UnityEngine.Object.FindObjectsOfType<Departator>().First(d => d.GetComponent<Depot>().color == color);
	}

	// The icon named (a depot's CityButton by default) nearest the thing's cell, clicked.
	static void ClickAt(Session session, Component near, string name = "CityButton")
	{
		// "at" points at the cell, then the click goes to the named object there; near may be any
		// component, and CellOf gives its cell.
		session.Do("at " + CellOf(near).X + " " + CellOf(near).Y, "click " + name);
	}

	static bool Shown(string name)
	{
		// Instantiated copies carry the "(Clone)" suffix, so both names match; activeInHierarchy
		// makes an object under an inactive parent count as hidden.
		return Host.Objects.Any(go => (go.name == name || go.name == name + "(Clone)") && go.activeInHierarchy);
	}

	// level_1_2 with column 13 laid from Red (13,1) to Yellow (13,14), at x4; then a train waiting at one of them.
	static Departator WaitingOnTheLine(Session session, bool toTheOther)
	{
		session.Paint(Column13);
		session.Do("step 100", "key Q", "key Alpha4");
		Departator red = At(Depot.DepotColor.Red), yellow = At(Depot.DepotColor.Yellow);
		// bound(d, other) holds when d has a waiting train and whether it is headed for other
		// matches toTheOther.
		Func<Departator, Departator, bool> bound = (d, other) => d.TrainWaiting && (d.SheduledDestination.gameObject == other.gameObject) == toTheOther;
		Assert.True(Run.Until(() => bound(red, yellow) || bound(yellow, red), 3000));
		// Red is returned when both depots qualify.
		return bound(red, yellow) ? red : yellow;
	}

	// The level's length reached in fewer frames: Host.FrameTime raised to 0.2 s (at x4, 0.8 level seconds a frame).
	static void ToTheEnd(Session session)
	{
		Host.FrameTime = 0.2f;
		session.Do("key Alpha4");
		// At 0.8 level seconds a frame, the 700 frames allow up to 560 level seconds for a dialog
		// to show; the 30 frames after run at 0.02 s again.
		Assert.True(Run.Until(() => Shown("VictoryDialog") || Shown("DefeatDialog"), 700));
		Host.FrameTime = 0.02f;
		session.Do("step 30");
	}

	// ---- Jobs ----

	[Fact]
	public void ALevelStartsWithItsSettingsThenTheBriefingThenTheToolbar()
	{
		Session session = Run.Scene("level_1_2");
		session.Do("step 5");
		// Values that level_1_2's settings must have loaded: cost corrections between two colour
		// pairs, a descriptor's price and the train chosen for 1840.
		Assert.Equal(1.09f, The.Game.TrainCostCorrection[Depot.DepotColor.Teal][Depot.DepotColor.Blue]);
		Assert.Equal(1.4f, The.Game.TrainCostCorrection[Depot.DepotColor.Blue][Depot.DepotColor.Yellow]);
		Assert.Equal(1500f, TrainFactory.GetDescriptor(1).price);
		Assert.Equal(1837f, TrainFactory.GetBestTrainForYear(1840).startYear);
		Assert.False(LevelSettings.isNight);
		Assert.Equal("Mission Objectives", Text("BriefingTitle"));
		RectTransform left = UIRoot.instance.toolbar.leftPanel;
		// Before Begin the toolbar's left panel sits a full width off to the left, and the year
		// stands still for 100 frames.
		Assert.Equal(-left.rect.width, left.anchoredPosition.x);
		float year = The.Game.Year;
		session.Do("step 100");
		Assert.Equal(year, The.Game.Year);

		session.Do("click Begin", "step 60");
		Assert.Null(Text("BriefingTitle"));
		Assert.Equal(0f, left.anchoredPosition.x, 2);
		Assert.True(The.Game.Year > year);
		// Only the night flag is checked in the other three levels: two night levels and one day
		// level.
		foreach (string night in new[] { "level_3_2", "level_4_5" })
		{
			Run.Level(night);
			Assert.True(LevelSettings.isNight, night);
		}
		Run.Level("level_3_1");
		Assert.False(LevelSettings.isNight);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheDateRunsMonthByMonthFasterAtSpeedAndStopsOnPause()
	{
		Session session = Run.Level("level_1_2");
		// advance runs one command and returns how far the year moved.
		Func<string, float> advance = command => { float y = The.Game.Year; session.Do(command); return The.Game.Year - y; };
		Assert.Equal("Jan 1830", Text("Date"));
		// 250 frames at x1 must be one month. x2, x4, x2 through the button and x1 then add 2, 4,
		// 2 and 1 more, ten months after January in all, hence Nov 1830.
		float month = advance("step 250");
		Assert.Equal(1f / 12, month, 3);
		Assert.Equal("Feb 1830", Text("Date"));
		session.Do("key Alpha2");
		Assert.Equal(2 * month, advance("step 250"), 3);
		session.Do("key Alpha4");
		Assert.Equal(4 * month, advance("step 250"), 3);
		session.Do("click SpeedX2");
		Assert.Equal(2 * month, advance("step 250"), 3);
		session.Do("key Alpha1");
		Assert.Equal(month, advance("step 250"), 3);
		Assert.Equal("Nov 1830", Text("Date"));

		// The pause button, Space and the Escape menu each stop the year, and each way back lets
		// it run again within 10 frames.
		session.Do("click PauseButton");
		Assert.Equal(0f, advance("step 100"));
		session.Do("click ResumeButton");
		Assert.True(advance("step 10") > 0f);
		session.Do("key Space");
		Assert.Equal(0f, advance("step 100"));
		session.Do("key Space");
		Assert.True(advance("step 10") > 0f);
		session.Do("key Escape", "step 30");
		Assert.Equal("Menu", Text("MenuTitle"));
		Assert.Equal(0f, advance("step 100"));
		session.Do("key Escape", "step 30");
		Assert.True(advance("step 10") > 0f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrainsAreScheduledAndWaitWithANotifierUntilTheIconIsClicked()
	{
		Session session = Run.Level("level_1_2");
		session.Do("key Alpha4");
		RectTransform arrow = UIRoot.instance.toolbar.gaugeArrow;
		float progress = The.Game.TrainSpawnProgress, angle = arrow.eulerAngles.z;
		session.Do("step 100");
		Assert.True(The.Game.TrainSpawnProgress > progress);
		// The gauge arrow's z angle falls as the spawn progress rises.
		Assert.True(arrow.eulerAngles.z < angle);
		Assert.DoesNotContain(The.Game.Departators, d => d.TrainWaiting);

		Assert.True(Run.Until(() => The.Game.Departators.Any(d => d.TrainWaiting), 300));
		// Progress starts over below 0.1 once a train is scheduled.
		Assert.True(The.Game.TrainSpawnProgress < 0.1f);
		Departator depot = The.Game.Departators.Single(d => d.TrainWaiting);
		// One more frame lets the depot's UI show the notifier.
		session.Do("step");
		Assert.True(depot.ui.notifier.activeSelf);
		// The shown reward is cut to whole hundreds: a reward of 1,234.5 gives floor(12.345) = 12,
		// so 1,200 goes to Money.Prepare.
		Assert.Equal(Money.Prepare(Mathf.FloorToInt(depot.Reward * 0.01f) * 100), depot.ui.notifierReward.text);
		ClickAt(session, depot);
		Assert.False(depot.TrainWaiting);
		Assert.False(depot.ui.notifier.activeSelf);
		Assert.Single(The.Game.Trains);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASecondTrainAtADepotCountsDownAndTheWaitingOneLeavesByItself()
	{
		Session session = Run.Level("level_1_2");
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => The.Game.Departators.Any(d => d.QueuedDestination != null), 2000));
		// A QueuedDestination appears when a train is scheduled for a depot whose previous train
		// still waits; the countdown then shows, and no train has left yet.
		Departator depot = The.Game.Departators.Single(d => d.QueuedDestination != null);
		Depot queued = depot.QueuedDestination;
		session.Do("step");
		Assert.True(depot.ui.countdown.activeSelf);
		Assert.Empty(The.Game.Trains);
		Assert.True(Run.Until(() => depot.QueuedDestination == null, 80)); // 5 level seconds at x4: 63 frames
		Assert.Single(The.Game.Trains);
		// The queued destination becomes the waiting train's, with its own notifier.
		Assert.Equal(queued, depot.SheduledDestination);
		session.Do("step");
		Assert.False(depot.ui.countdown.activeSelf);
		Assert.True(depot.ui.notifier.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ATrainDeliveredToItsColourPaysItsRewardAndTheCityGrowsWithACrane()
	{
		Session session = Run.Level("level_1_2");
		// The town grows even with a single kind of building it can afford.
		The.Game.CityManager.cityObjects.RemoveRange(1, 4);
		Departator source = WaitingOnTheLine(session, true);
		Depot destination = source.SheduledDestination;
		// houses counts the destination cell's neighbours that hold a city object other than the
		// destination itself.
		Func<int> houses = () => CellOf(destination).AllSiblings.Count(c => c.City != null && c.City.gameObject != destination.gameObject);
		int housesBefore = houses();
		ClickAt(session, source);
		float full = The.Game.Trains.Single().descriptor.reward, money = The.Game.Money.Value;

		Assert.True(Run.Until(() => The.Game.DeliveredTrains == 1, 1500));
		float paid = The.Game.Money.Value - money;
		// The pay must be above zero and below the descriptor's full reward.
		Assert.True(paid > 0f && paid < full, paid + " of " + full);
		Assert.Empty(The.Game.Trains);
		Assert.True(Run.Until(() => Host.Objects.Any(go => go.name == "Crane(Clone)" && go.activeInHierarchy && go.animation.isPlaying), 100));
		Assert.True(houses() > housesBefore);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ATrainAtAnotherDepotIsSentOnFromThere()
	{
		Session session = Run.Level("level_1_2");
		// With toTheOther false the train is bound somewhere other than the line's far end, yet
		// that end is where the track leads.
		Departator source = WaitingOnTheLine(session, false);
		Depot destination = source.SheduledDestination;
		Departator other = At(source.GetComponent<Depot>().color == Depot.DepotColor.Red ? Depot.DepotColor.Yellow : Depot.DepotColor.Red);
		int wrong = 0;
		The.Game.TrainArrivedWrongCity += () => wrong++;
		ClickAt(session, source);

		// At the wrong city the event fires once, the train keeps its destination, nothing is
		// earned, and it stands within 2.5 of that depot.
		Assert.True(Run.Until(() => wrong == 1, 1500));
		Train train = The.Game.Trains.Single();
		Assert.Equal(destination, train.Destination);
		Assert.Equal(0f, The.Game.Earned);
		Assert.True(Vector3.Distance(train.transform.position, other.transform.position) < 2.5f);
		float distance = Vector3.Distance(train.transform.position, source.transform.position);
		// Over the next 100 frames it must come more than 2 closer to its source, so it has been
		// sent back down the line.
		session.Do("step 100");
		Assert.True(Vector3.Distance(train.transform.position, source.transform.position) < distance - 2f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheAddTrainButtonAndKeyScheduleAnExtraTrainForItsFee()
	{
		Session session = Run.Level("level_1_2");
		session.Do("step 250");
		// After 250 frames, a month at x1, the toolbar shows a train price of $3,000.
		Assert.Equal("$3,000", Text("TrainPrice"));
		float money = The.Game.Money.Value;
		// The R key and the button each make one more depot wait and each take AdvancedTrainPrice
		// from the money.
		session.Do("key R");
		Assert.Single(The.Game.Departators, d => d.TrainWaiting);
		Assert.Equal(money - The.Game.AdvancedTrainPrice, The.Game.Money.Value);
		session.Do("step 260", "click AddTrainButton");
		Assert.Equal(2, The.Game.Departators.Count(d => d.TrainWaiting));
		Assert.Equal(money - 2 * The.Game.AdvancedTrainPrice, The.Game.Money.Value);
		Assert.True(The.Game.LevelTime < 20f);
		Assert.Empty(Host.Errors);
	}

	// The rule too: the tax is config.railTax for every rail piece on the map.
	[Fact]
	public void EachYearEndsWithTheTaxOnTheBillCharged()
	{
		Session session = Run.Level("level_1_2");
		// Painting three cells of row 11 brings the map to eight pieces, counting each cell's
		// primary and secondary piece; the bill shows -$160 for them, 20 a piece.
		session.Paint(3, 11, 4, 11, 5, 11);
		session.Do("step 100", "key Alpha4", "step 5");
		int pieces = 0;
		foreach (Cell cell in The.Game.World.Cells)
			pieces += (cell.RailPair.Primary != null ? 1 : 0) + (cell.RailPair.Secondary != null ? 1 : 0);
		Assert.Equal(8, pieces);
		Assert.Equal("Annual tax: -$160", Text("Bill"));
		Assert.True(Run.Until(() => The.Game.Year >= 1830.99f, 2000));
		// Money is read just before the year turns. One frame after 1831 it must be lower by
		// exactly the tax, so nothing else may pay or charge in those frames.
		float money = The.Game.Money.Value;
		Assert.True(Run.Until(() => The.Game.Year >= 1831f, 20));
		session.Do("step");
		Assert.Equal(money - The.Game.Config.railTax * pieces, The.Game.Money.Value);
		Assert.Equal("Annual tax: -$160", Text("Bill"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheLevelEndsAtItsLengthWithVictoryAndItsThreeWaysOn()
	{
		ClearProgress(); // level 1-3 closed
		Session session = Run.Level("level_1_2");
		ToTheEnd(session);
		Assert.True(The.Game.LevelTime >= The.Game.Config.levelLength);
		Assert.Equal("Mission accomplished", Text("VictoryTitle"));
		Assert.Equal("Build 12 or more track tiles.", Text("Result1"));
		Assert.NotNull(Text("Result2"));
		// Once StartSession reads back what was saved, level 1-3, closed by ClearProgress, must be
		// available.
		Storage.StartSession(); // what was saved, read back
		Assert.True(Storage.GetLevel(0, 2).available);
		// The toolbar has slid away, its gauge down off the screen as well.
		Assert.Equal(-82f, GameObject.Find("Gauge").GetComponent<RectTransform>().anchoredPosition.y);

		// Continue keeps the same level running in free play, with the year moving.
		session.Do("click VictoryContinue", "step 40");
		Assert.True(The.Game.FreePlay);
		Assert.False(Shown("VictoryDialog"));
		float year = The.Game.Year;
		session.Do("step 50");
		Assert.True(The.Game.Year > year);

		// A second run checks Restart: the level loads again with its time near zero and needs
		// Begin before the next ToTheEnd. A third ending checks Finish, which loads the menu
		// scene.
		session = Run.Level("level_1_2");
		ToTheEnd(session);
		session.Do("click VictoryRestart", "step 60");
		Assert.Equal("level_1_2", Application.loadedLevelName);
		Assert.True(The.Game.LevelTime < 2f);
		session.Do("step 5", "click Begin", "step 40");
		ToTheEnd(session);
		session.Do("click Finish", "step 60");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BankruptcyEndsTheLevelWithTheDefeatDialog()
	{
		Session session = Run.Level("level_1_2");
		The.Game.Money.Change(100f - The.Game.Money.Value, Vector3.zero); // short of money: $100 for the year's $120 tax
		session.Do("key Alpha4");
		// The defeat dialog pauses the game, and Restart reloads with the level's starting money
		// of 20,000.
		Assert.True(Run.Until(() => Shown("DefeatDialog"), 1000));
		session.Do("step 30");
		Assert.Equal("You are bankrupt.", Text("DefeatMessage"));
		Assert.True(The.Game.Paused);
		Assert.False(Shown("VictoryDialog"));
		session.Do("click DefeatRestart", "step 60");
		Assert.True(The.Game.LevelTime < 2f);
		Assert.Equal(20000f, The.Game.Money.Value);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InSandboxNoMoneyShowsAndDepotsAndBridgesAppearWhenClicked()
	{
		Session session = Run.Level("level_1_6", sandbox: true);
		// In sandbox there is no money text and no active depot. The orange depot's renderer stays
		// off until its button is clicked; then it joins Departators and cell (24,11) holds it.
		Assert.Null(Text("Money"));
		Assert.Empty(The.Game.Departators);
		Departator orange = At(Depot.DepotColor.Orange);
		Assert.False(orange.GetComponent<Renderer>().enabled);
		ClickAt(session, orange);
		session.Do("step 5");
		Assert.Equal(new[] { orange }, The.Game.Departators);
		Assert.True(orange.GetComponent<Renderer>().enabled);
		Assert.Equal(orange.GetComponent<Depot>(), Run.Cell(24, 11).Depot);

		Assert.Equal(0, Run.Cell(13, 7).RailPair.Mask);
		// The bridge button lays a straight north–south piece on cell (13,7) and hides its UI.
		ClickAt(session, UnityEngine.Object.FindObjectOfType<Bridge>(), "BridgeButton");
		session.Do("step 5");
		Assert.Equal(Dir.N | Dir.S, Run.Cell(13, 7).RailPair.Mask);
		Assert.False(Shown("BridgeUI"));

		float year = The.Game.Year;
		// Over 500 frames the year stands still and no train is scheduled. The time slider sets
		// the year instead: half of it is four years after the start year, Jan 1834.
		session.Do("step 500");
		Assert.Equal(year, The.Game.Year);
		Assert.DoesNotContain(The.Game.Departators, d => d.TrainWaiting);
		session.Do("set TimeSlider 0.5", "step 2");
		Assert.Equal(The.Game.Config.startYear + 4f, The.Game.Year, 2);
		Assert.Equal("Jan 1834", Text("Date"));
		Assert.Empty(Host.Errors);
	}

	// The factory beside the teal depot (1,11): about half of that depot's wagons are of its type. Here the other
	// wagons are coaches only, so no other depot's train carries one.
	[Fact]
	public void AFactoryBesideADepotLoadsAboutHalfItsWagons()
	{
		Session session = Run.Level("level_1_2");
		// Every wagon other than the factory's type is PassengerOld, available until year 3000.
		VagonFactory.SetCustomDescriptors(new[] { new VagonFactory.Descriptor { type = VagonType.PassengerOld, endYear = 3000 } });
		var wagons = new List<KeyValuePair<Depot.DepotColor, VagonType>>();
		The.Game.TrainDeparted += train => wagons.AddRange(train.descriptor.vagonTypes.Select(t => new KeyValuePair<Depot.DepotColor, VagonType>(CellOf(train).Depot.color, t)));
		// At 0.1 s a frame and x4, the 1200 frames reach 480 level seconds.
		Host.FrameTime = 0.1f;
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => wagons.Count(w => w.Key == Depot.DepotColor.Teal) >= 6, 1200)); // by the level's end
		// Both kinds from Teal show the mix, and every other depot's wagon must be PassengerOld.
		Assert.Contains(new KeyValuePair<Depot.DepotColor, VagonType>(Depot.DepotColor.Teal, VagonType.Cargo), wagons);
		Assert.Contains(new KeyValuePair<Depot.DepotColor, VagonType>(Depot.DepotColor.Teal, VagonType.PassengerOld), wagons);
		Assert.All(wagons.Where(w => w.Key != Depot.DepotColor.Teal), w => Assert.Equal(VagonType.PassengerOld, w.Value));
		Assert.Empty(Host.Errors);
	}

	// Host.FrameTime raised to 0.1 s in each level: their schedules' times in fewer frames.
	[Fact]
	public void InClassicModeCitiesAppearOnTheirSchedule()
	{
		Run.Level("level_1_6"); // Sandbox1: two cities at once, a third at 2 s, a fourth at 120 s
		Assert.Equal(2, The.Game.Departators.Count);
		// At 0.1 s a frame and x1, 30 frames are 3 level seconds, and each one-second range below
		// is ten frames wide.
		Host.FrameTime = 0.1f;
		Assert.True(Run.Until(() => The.Game.Departators.Count == 3, 30));
		Assert.True(The.Game.LevelTime < 3f);
		Assert.True(Run.Until(() => The.Game.Departators.Count == 4, 1300));
		Assert.InRange(The.Game.LevelTime, 120f, 121f);

		Run.Level("level_3_3"); // Sandbox3_3: two at 1 s, a third at 30 s
		Host.FrameTime = 0.1f;
		Assert.True(Run.Until(() => The.Game.Departators.Count == 2, 30));
		Assert.True(Run.Until(() => The.Game.Departators.Count == 3, 400));
		Assert.InRange(The.Game.LevelTime, 30f, 31f);

		// level_1_4: the Mansion at 45 s with a crane; one of the item's two shuffled groups at 90 s, the fourth depot in each
		Run.Level("level_1_4");
		Host.FrameTime = 0.1f;
		GameObject mansion = GameObject.Find("Mansion");
		DelayedCityObjectSheduler sheduler = The.Game.DelayedObjectSheduler;
		// The item's group mask is read over its low eight bits, and exactly two of them must be
		// set.
		int[] groups = Enumerable.Range(0, 8).Select(i => 1 << i).Where(g => (sheduler.items.Single().groupMask & g) != 0).ToArray();
		Assert.Equal(2, groups.Length);
		// The Mansion is hidden while it still has its DelayedObject component, which goes at 45
		// s.
		Assert.False(mansion.GetComponent<Renderer>().enabled);
		Assert.True(Run.Until(() => mansion.GetComponent<DelayedObject>() == null, 500));
		Assert.InRange(The.Game.LevelTime, 45f, 46f);
		Assert.True(Run.Until(() => Host.Objects.Any(go => go.name == "Crane(Clone)" && go.animation.isPlaying), 20));
		Assert.True(Run.Until(() => Run.Cell(10, 4).City == mansion.GetComponent<CityObject>(), 20));
		Assert.True(Run.Until(() => sheduler.items.Count == 0, 500));
		Assert.InRange(The.Game.LevelTime, 90f, 91f);
		// Only one of the two groups spawns, and three frames later the fourth depot is there.
		Assert.Single(groups, g => sheduler.IsGroupSpawned(g));
		Host.Step(3);
		Assert.Equal(4, The.Game.Departators.Count);
		Assert.Empty(Host.Errors);
	}

	// The special trains' line from the launch track (8,1) up column 8 to the Violet depot's track (3,11), and a
	// siding from (4,11) that the Violet depot's own trains are switched onto. Host.FrameTime raised to 0.05 s.
	[Fact]
	public void BaikonurSpecialTrainsLaunchTheRocketStageByStageAndWin()
	{
		Session session = Run.Level("level_2_5");
		// Paint takes x, y pairs. The first call lays column 8 up to (8,10), then row 11 west to
		// (3,11); the second lays the siding from (4,11) east along row 12.
		session.Paint(8, 1, 8, 2, 8, 3, 8, 4, 8, 5, 8, 6, 8, 7, 8, 8, 8, 9, 8, 10, 7, 11, 6, 11, 5, 11, 4, 11, 3, 11);
		session.Paint(4, 11, 5, 12, 6, 12, 7, 12, 8, 12, 9, 12, 10, 12);
		session.Do("step 100", "key Q");
		// toSiding presses and releases on (4,11) only when the primary piece there is not the
		// W–NE one.
		Action toSiding = () => {
			if (Run.Cell(4, 11).RailPair.Primary.Mask != (Dir.W | Dir.NE))
				session.Do("at 4 11", "press", "release");
		};
		toSiding();
		Animation rocket = GameObject.Find("Rocket").animation;
		Host.FrameTime = 0.05f;
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => rocket.IsPlaying("stage1"), 700));
		// The switch is checked and set again before stage 2.
		toSiding();
		Assert.True(Run.Until(() => rocket.IsPlaying("stage2"), 1200));
		// Stage 2 lights RocketFire, and victory follows within 100 more frames rather than at
		// once.
		Assert.True(GameObject.Find("RocketFire").activeSelf);
		Assert.False(Shown("VictoryDialog"));
		Assert.True(Run.Until(() => Shown("VictoryDialog"), 100));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BaikonurSpecialTrainCrashingEndsTheLevelInDefeat()
	{
		Session session = Run.Level("level_2_5");
		Host.FrameTime = 0.05f; // the special train's 60 s in fewer frames
		session.Do("key Alpha4");
		// With no track laid, the special train crashes and the defeat message names it.
		Assert.True(Run.Until(() => Shown("DefeatDialog"), 500));
		session.Do("step 10");
		Assert.Equal("The special train crashed.", Text("DefeatMessage"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void YamatoTrainsComeInOnTheirYearsAndAreTurnedAtTheEntry()
	{
		Session session = Run.Level("level_4_6");
		session.Paint(1, 7, 2, 7, 3, 7, 4, 7, 5, 7, 6, 7, 7, 7, 8, 7, 9, 7, 10, 7);
		session.Do("step 100", "key Q");
		GameObject light = Host.Objects.Single(go => go.name == "SemaphoreLight");
		Assert.False(light.activeInHierarchy);
		// The semaphore light comes on between 1900.2 and 1900.5, before the train, which enters
		// heading east at 1900.5.
		Assert.True(Run.Until(() => light.activeInHierarchy, 1500));
		Assert.InRange(The.Game.Year, 1900.2f, 1900.5f);
		Assert.Empty(The.Game.Trains);
		Assert.True(Run.Until(() => The.Game.Trains.Count == 1, 1000));
		Train train = The.Game.Trains.Single();
		Assert.InRange(The.Game.Year, 1900.5f, 1900.51f);
		Assert.Equal(Dir.E, train.Dir);
		Departator.DepartureDescriptor yamato = train.descriptor; // a crashed train goes back to the pool
		int crashes = 0;
		The.Game.TrainCrashed += t => { if (t.descriptor == yamato) crashes++; };
		// the player stops it with its rear on the entry cell (0,7), the map's edge (it brakes over v*v/(2*breakes))
		float rear = 0f;
		// rear adds a wagon's length and a 0.1 gap for each wagon that has a next one, starting at
		// the locomotive.
		for (Vagon v = train; v.Next != null; v = v.Next)
			rear += v.length + 0.1f;
		// Pause is clicked once the front plus its braking distance v*v/(2*breakes) reaches rear -
		// 0.5; at velocity 4 and breakes 2, that distance is 4.
		Assert.True(Run.Until(() => train.transform.position.x + train.Velocity * train.Velocity / (2f * train.breakes) >= rear - 0.5f, 600));
		session.Do("mouse TrainPause", "click TrainPause");
		Assert.True(Run.Until(() => train.Velocity == 0f, 300));
		// and turns it back west: there it is turned east again
		session.Do("mouse TrainReverse", "click TrainReverse");
		float x = train.transform.position.x;
		// After the reverse the train must get more than 2.5 east of where it stopped without a
		// crash of its descriptor.
		Assert.True(Run.Until(() => crashes > 0 || train.transform.position.x > x + 2.5f, 600));
		Assert.Equal(0, crashes);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheStadiumPlaysItsStagesOverTheLevel()
	{
		Session session = Run.Level("level_4_2");
		Animation stadium = GameObject.Find("Stadium").animation;
		Assert.True(stadium.IsPlaying("Wait"));
		// At 0.1 s a frame and x4, each frame is 0.4 level seconds, so each one-second window
		// holds two or three frames.
		Host.FrameTime = 0.1f; // the level's thirds (160 s) in fewer frames
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => stadium.IsPlaying("Clip0"), 500));
		Assert.InRange(The.Game.LevelTime, 160f, 161f);
		Assert.True(Run.Until(() => stadium.IsPlaying("Clip1"), 500));
		Assert.InRange(The.Game.LevelTime, 320f, 321f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTutorialRunsItsStepsAsThePlayerPaintsTracks()
	{
		Session session = Run.Level("level_1_1");
		// step waits for the tutorial text, checks that the game is paused while it shows, then
		// closes it.
		Action<string> step = text => {
			Assert.True(Run.Until(() => !string.IsNullOrEmpty(Text("TutorialText")), 1500));
			Assert.Equal(text, Text("TutorialText"));
			Assert.True(The.Game.Paused);
			session.Do("click TutorialClose");
		};
		step(Locale.Tutorial1);
		session.Paint(3, 11, 4, 11);
		step(Locale.Tutorial2);
		session.Paint(4, 11, 5, 11);
		step(Locale.Tutorial3);
		// After the third step train scheduling is held; 50 frames after the fourth it runs again,
		// and sending the first waiting train brings the fifth step.
		Assert.True(The.Game.PauseTrainScheduling);
		step(Locale.Tutorial4);
		session.Do("step 50");
		Assert.False(The.Game.PauseTrainScheduling);
		ClickAt(session, The.Game.Departators.First(d => d.TrainWaiting));
		step(Locale.Tutorial5);
		Assert.Empty(Host.Errors);
	}

	// ---- Rules ----

	// From a depot without a waiting train that has sent the fewest, to the one targeted the fewest; once all wait,
	// queued; each train counted once.
	[Fact]
	public void TrainsGoFromTheLeastUsedDepotToTheLeastTargetedOne()
	{
		Session session = Run.Level("level_1_2");
		int scheduled = 0;
		The.Game.TrainSheduled += () => scheduled++;
		session.Do("key Alpha4");
		for (int n = 1; n <= 4; n++)
		{
			// For each of the first four scheduled trains, exactly n depots must wait, each having
			// sent one train, and targets may differ by at most one between depots.
			Assert.True(Run.Until(() => scheduled == n, 400));
			Assert.Equal(n, The.Game.Departators.Count(d => d.TrainWaiting && d.TrainsDeparted == 1));
			Assert.True(The.Game.Departators.Max(d => d.TrainsTargeted) - The.Game.Departators.Min(d => d.TrainsTargeted) <= 1);
		}
		// The fifth goes where one waits already: it is queued there.
		Assert.True(Run.Until(() => scheduled == 5, 400));
		Assert.Single(The.Game.Departators, d => d.QueuedDestination != null);
		Assert.Empty(Host.Errors);
	}

	// A defeat limiter of the test's own that forbids winning.
	class ForbidWin : DefeatLimiter
	{
		/// <summary>
		/// With AllowWin false the level's end gives this defeat message instead of victory.
		/// </summary>
		public override bool AllowWin { get { return false; } }
		public override string DefeatMessage { get { return "Not allowed"; } }
	}

	[Fact]
	public void VictoryIsBlockedByALimiterByPreventVictoryAndInFreePlayAndComesOnce()
	{
		Session session = Run.Level("level_1_3");
		// Adding the component to a new object is enough for the limiter to take effect.
		new GameObject("Forbid").AddComponent<ForbidWin>();
		ToTheEnd(session);
		Assert.False(Shown("VictoryDialog"));
		Assert.Equal("Not allowed", Text("DefeatMessage"));

		// PreventVictory set as Baikonur sets it (Baikonur's length can't be reached quickly: crashes bankrupt it)
		session = Run.Level("level_1_3");
		The.Game.PreventVictory = true;
		Host.FrameTime = 0.2f;
		// 650 frames at 0.2 s and x4 are 520 level seconds, past the length; with PreventVictory
		// neither dialog shows.
		session.Do("key Alpha4", "step 650");
		Assert.True(The.Game.LevelTime > The.Game.Config.levelLength);
		Assert.False(Shown("VictoryDialog") || Shown("DefeatDialog"));

		session = Run.Level("level_1_3");
		ToTheEnd(session);
		session.Do("click VictoryContinue", "step 40");
		// Money one below zero in free play brings neither dialog.
		The.Game.Money.Change(-The.Game.Money.Value - 1f, Vector3.zero); // bankrupt in free play
		session.Do("step 100");
		Assert.DoesNotContain(Host.Objects, go => go.GetComponent<VictoryDialog>() != null || go.GetComponent<DefeatDialog>() != null);
		Assert.Empty(Host.Errors);
	}

	// The Escape menu's Restart loads the level again; there Escape opens the menu as before, also as it closes.
	[Fact]
	public void TheEscapeMenuOpensAgainAfterItsRestart()
	{
		Session session = Run.Level("level_1_2");
		try
		{
			// Restart loads the level again, which then needs Begin before its time runs.
			session.Do("key Escape", "step 30", "click MenuRestart", "step 10", "click Begin", "step 40");
			Assert.True(The.Game.LevelTime < 2f);
			session.Do("key Escape", "step 30");
			Assert.Equal("Menu", Text("MenuTitle"));
			Assert.True(The.Game.Paused);
			// Closed and opened again while it still slides out: it stays open.
			session.Do("key Escape", "step 5", "key Escape", "step 40");
			Assert.Equal("Menu", Text("MenuTitle"));
			Assert.True(The.Game.Paused);
			Assert.Empty(Host.Errors);
		}
		finally
		{
			// the menu left closed for the next test: the toolbar's menu button, then Escape
			if (!Shown("MenuDialog"))
				session.Do("click MenuButton", "step 30");
			session.Do("key Escape", "step 30");
		}
	}

	// Trains crashing on Yamato's line (no track laid on) must not stop the later ones coming in.
	[Fact]
	public void YamatoKeepsSendingTrainsAfterCrashesOnItsLine()
	{
		Session session = Run.Level("level_4_6");
		Host.FrameTime = 0.1f; // four years in fewer frames
		session.Do("key Alpha4");
		var entered = new HashSet<int>(); // the half-years with a train on the entry line: 1900.5, 1902, 1904
		Assert.True(Run.Until(() => {
			// Row 7's centre is at z = 7 * 2.5, and x below 3.75 keeps the train within cells 0
			// and 1, since cell 1 ends at 2.5 + 1.25. FloorToInt(Year * 2) counts half-years:
			// 1900.5 gives 3801.
			if (The.Game.Trains.Any(t => Mathf.Abs(t.transform.position.z - 7 * 2.5f) < 0.5f && t.transform.position.x < 3.75f))
				entered.Add(Mathf.FloorToInt(The.Game.Year * 2));
			// The loop also stops past 1904.2 or at the first error, so the count is checked only
			// after the errors.
			return entered.Count == 3 || The.Game.Year >= 1904.2f || Host.Errors.Count > 0;
		}, 700));
		Assert.Empty(Host.Errors);
		Assert.Equal(3, entered.Count);
	}

	[Fact]
	public void PauseAndSpeedChangesShowOnTheToolbar()
	{
		Session session = Run.Level("level_1_2");
		ToolBar bar = UIRoot.instance.toolbar;
		session.Do("key Alpha4");
		Assert.True(bar.speedX4.isOn && !bar.speedX1.isOn && !bar.speedX2.isOn);
		// x4 puts the speed slider at 2 and x2 at 1; Minus steps down from x4 to x2.
		Assert.Equal(2f, bar.speedSlider.value);
		session.Do("key Minus");
		Assert.True(bar.speedX2.isOn && !bar.speedX4.isOn);
		Assert.Equal(1f, bar.speedSlider.value);
		Assert.True(Shown("PauseButton") && !Shown("ResumeButton"));
		session.Do("key Space");
		Assert.True(Shown("ResumeButton") && !Shown("PauseButton"));
		// After Space pauses, Equals brings the pause button back with x2 still selected.
		session.Do("key Equals");
		Assert.True(Shown("PauseButton") && !Shown("ResumeButton"));
		Assert.True(bar.speedX2.isOn);
		Assert.Empty(Host.Errors);
	}
}
