using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Dir;

// Issue 4: the cell grid and the rail network, played through Play's commands on level_1_2
// (depots Teal 1,11 east, Blue 24,11 west, Red 13,1 north, Yellow 13,14 south; level rails 2,11 and 3,11;
// trees 6,11 7,11 8,10; the rock 12,11; a house 17,11), then the rules they rest on.
public class RailTests
{
	// The texts of the active UI labels of that name; how many active objects are named so (pooled clones too).
	static List<string> Texts(string name) => Host.Objects.Where(go => go.activeInHierarchy && go.name == name
		&& go.GetComponent<Text>() != null).Select(go => go.GetComponent<Text>().text).ToList();
	/// <summary>
	/// A prefix match, so "RailBlueprint" also counts "RailBlueprintBend(Clone)" and other clones.
	/// </summary>
	static int Shown(string name) => Host.Objects.Count(go => go.activeInHierarchy && go.name.StartsWith(name));
	static float Money => The.Game.Money.Value;
	/// <summary>
	/// A cell with no primary rail counts as not built.
	/// </summary>
	static bool Built(int x, int y) => Run.Cell(x, y).RailPair.Primary != null && Run.Cell(x, y).RailPair.Primary.Built;
	static bool Built(Cell cell) => Built(cell.X, cell.Y);
	static string At(Cell cell) => "at " + cell.X + " " + cell.Y;
	static Cell Home(Departator departator) => departator.GetComponent<Depot>().StartPath.Cell;
	static bool Crater() => Host.Objects.Any(go => go.activeInHierarchy && go.GetComponent<BrokenRails>() != null);

	// Drags the depot's track on, n cells straight ahead of the end of its straight track.
	static List<Cell> Extend(Session session, Departator departator, int n)
	{
		Path path = departator.GetComponent<Depot>().StartPath;
		// This is the depot's first step. The extension keeps that heading, so it runs straight
		// only if the track already does.
		int ahead = path.Cell.DirectionToCell(path.NextCell);
		while (path.GetNext() != null)
			path = path.GetNext();
		Cell cell = path.Cell;
		session.Do("key W", At(cell), "press");
		var cells = new List<Cell>();
		for (int i = 0; i < n; i++)
		{
			cells.Add(cell = cell.GetSibling(ahead));
			session.Run(At(cell));
		}
		// A frame passes between the last move and the release.
		session.Do("step", "release");
		return cells;
	}

	// At x4, the first depot where the schedule brings a train that suits.
	static Departator Waiting(Session session, Func<Departator, bool> suits, int frames)
	{
		session.Do("key Alpha4");
		Departator waiting = null;
		// Until gives up after the given frames. The lambda stores the depot it found.
		Assert.True(Run.Until(() => (waiting = The.Game.Departators.FirstOrDefault(d => d.TrainWaiting && suits(d))) != null, frames));
		return waiting;
	}

	// A click on the depot's icon sends its waiting train.
	static Train Dispatch(Session session, Departator departator)
	{
		session.Do(At(Home(departator)), "click CityButton");
		Assert.False(departator.TrainWaiting);
		// The sent train is taken to be the last one added to Trains.
		return The.Game.Trains.Last();
	}

	// The column from Red (13,1) to Yellow (13,14), dragged with a jump that the painter bridges; built.
	static void Column(Session session)
	{
		session.Paint(13, 1, 13, 2, 13, 13, 13, 14);
		Assert.True(Run.Until(() => Built(13, 13), 600));
	}

	[Fact]
	public void BuildModeShowsThePriceThenLaysPiecesOneAfterAnotherAndBulldozes()
	{
		Session session = Run.Level("level_1_2");
		// The price is four rails (4..7,11) at 200, which is 800, plus two trees at 150, which is
		// 300, for 1,100. 3,11 already holds a level rail.
		session.Do("key W", "at 3 11", "press", "at 4 11", "at 5 11", "at 6 11", "at 7 11", "step");
		// Four rails at 200 and the two trees in the way at 150.
		Assert.Equal(new[] { "-$1,100" }, Texts("PathPrice"));
		Assert.Equal(new[] { "-$150", "-$150" }, Texts("Text"));
		Assert.Equal(4, Shown("RailBlueprint"));
		session.Do("release");
		Assert.Equal(20000f - 1100f, Money);
		Assert.Empty(Texts("PathPrice"));

		// Pieces are laid one at a time. 4,11 is built while the tree on 6,11 still stands; the
		// tree goes once its piece is reached.
		Assert.True(Run.Until(() => Built(4, 11), 100));
		Assert.False(Built(6, 11));
		Assert.NotEmpty(Run.Cell(6, 11).deletables);
		Assert.True(Run.Until(() => Built(7, 11), 200));
		// One more frame lets the bulldozer appear and the deletables empty.
		Host.Step();
		Assert.True(Shown("Bulldozer") > 0);
		Assert.Empty(Run.Cell(6, 11).deletables);
		Assert.Empty(Run.Cell(7, 11).deletables);
		Assert.Equal(20000f - 1100f, Money);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PathThatCannotBePaidIsRedAndBuildsNothing()
	{
		Session session = Run.Level("level_1_2");
		// 20,000 - 19,500 leaves 500. Three rails (600) and one tree (150) make 750, which is more
		// than that.
		The.Game.Money.Change(-19500, Vector3.zero); // short of money: 500 left
		session.Do("key W", "at 3 11", "press", "at 4 11", "at 5 11", "at 6 11", "step");
		Assert.Equal(new[] { "-$750" }, Texts("PathPrice"));
		Assert.True(Shown("RailRedprint") > 0);
		session.Do("release", "step 200");
		Assert.Equal(500f, Money);
		Assert.Equal(0, Run.Cell(4, 11).RailPair.Mask);
		Assert.NotEmpty(Run.Cell(6, 11).deletables);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RightButtonCancelsTheDrag()
	{
		Session session = Run.Level("level_1_2");
		session.Do("key W", "at 3 11", "press", "at 4 11", "at 5 11");
		Assert.Equal(2, Shown("RailBlueprint"));
		// A jog, its two bends each turned to its own ends (the look runs from one end to the end three steps clockwise).
		session.Do("at 6 12", "at 7 12", "step");
		// RotateRight counts 45-degree steps. W|NE is N|SE turned six steps (270 degrees); SW|E is
		// N|SE turned two (90).
		foreach (var bend in new[] { Tuple.Create(Run.Cell(5, 11), W | NE), Tuple.Create(Run.Cell(6, 12), SW | E) })
		{
			GameObject look = Host.Objects.Single(go => go.activeInHierarchy && go.name == "RailBlueprintBend(Clone)"
				&& The.Game.World.GetCellAtPoint(go.transform.position) == bend.Item1);
			Assert.Equal(bend.Item2, RotateRight(N | SE, Mathf.RoundToInt(look.transform.eulerAngles.y / 45f)));
		}
		// After the right button cancels, the later left release lays nothing.
		session.Do("press right", "release right");
		Assert.Equal(0, Shown("RailBlueprint"));
		Assert.Empty(Texts("PathPrice"));
		session.Do("release", "step 100");
		Assert.Equal(0, Run.Cell(4, 11).RailPair.Mask);
		Assert.Equal(20000f, Money);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DraggingBackShortensThePath()
	{
		Session session = Run.Level("level_1_2");
		// Dragging back to 5,11 leaves two rails, 2 x 200 = 400. The tree on 6,11 is no longer
		// charged.
		session.Do("key W", "at 3 11", "press", "at 4 11", "at 5 11", "at 6 11", "at 5 11", "step");
		Assert.Equal(2, Shown("RailBlueprint"));
		Assert.Equal(new[] { "-$400" }, Texts("PathPrice"));
		session.Do("release");
		Assert.True(Run.Until(() => Built(5, 11), 100));
		Host.Step(50);
		Assert.Equal(0, Run.Cell(6, 11).RailPair.Mask);
		Assert.NotEmpty(Run.Cell(6, 11).deletables);
		Assert.Equal(20000f - 400f, Money);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GapInADragIsBridgedAroundTheRock()
	{
		// A gap over free cells is bridged by the straight track.
		Session session = Run.Level("level_1_2");
		session.Do("key W", "at 3 11", "press", "at 10 11");
		// The jump from 3,11 to 10,11 fills the seven cells from 4 to 10.
		Assert.Equal(Enumerable.Range(4, 7).Select(x => Run.Cell(x, 11)), The.Game.Painter.PathCells);
		session.Do("at 14 11");
		List<Cell> path = The.Game.Painter.PathCells.ToList();
		Assert.Equal(Run.Cell(14, 11), path.Last());
		// The path bends round the rock at 12,11 instead of crossing it.
		Assert.DoesNotContain(Run.Cell(12, 11), path);
		session.Do("step", "release");
		Assert.True(Run.Until(() => Built(14, 11), 600));
		Assert.Equal(0, Run.Cell(12, 11).RailPair.Mask);
		// The track runs on without a break from the level rails to the far side of the rock.
		Path way = Run.Cell(3, 11).GetPath(Run.Cell(4, 11));
		int cells = 0;
		// The cap of 20 steps ends the walk even if the path loops.
		while (way.GetNext() != null && cells++ < 20)
			way = way.GetNext();
		Assert.Equal(Run.Cell(14, 11), way.Cell);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ControlModeSwapsASwitchButNotUnderATrainNorACrossroad()
	{
		Session session = Run.Level("level_1_2");
		session.Paint(13, 1, 13, 2, 13, 3, 13, 4, 13, 5, 13, 6, 13, 7, 13, 8);
		// A branch off (13,4) crossing the column diagonally at (13,7).
		session.Paint(13, 4, 14, 5, 14, 6, 13, 7, 12, 8);
		Assert.True(Run.Until(() => Built(12, 8), 600));
		RailPair fork = Run.Cell(13, 4).RailPair, cross = Run.Cell(13, 7).RailPair;
		// The branch leaves 13,4 toward 14,5, which adds NE to the straight.
		Assert.Equal(N | S | NE, fork.Mask);
		// The branch crosses the column diagonally, giving a crossroad of two straights.
		Assert.Equal(N | S | SE | NW, cross.Mask);
		Rail straight = fork.Primary, crossing = cross.Primary;
		Assert.Equal(N | S, straight.Mask);

		// Q selects control mode. A click swaps the pieces, and the old straight becomes the
		// secondary.
		session.Do("key Q", "at 13 4", "press", "release");
		Assert.Equal(S | NE, fork.Primary.Mask);
		Assert.Same(straight, fork.Secondary);
		// A crossroad does not swap.
		session.Do("at 13 7", "press", "release");
		Assert.Same(crossing, cross.Primary);

		// A train from Red or Yellow (whichever the schedule brings first) over the switch.
		Dispatch(session, Waiting(session, d => Home(d).X == 13, 1500));
		// While a train holds the switch, AllowSwap is false and the click leaves the setting as
		// it is.
		Assert.True(Run.Until(() => fork.Used, 600));
		Rail set = fork.Primary;
		session.Do("at 13 4", "press", "release");
		Assert.True(fork.Used);
		Assert.Same(set, fork.Primary);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DemolishModeClearsCellsForTheirPrice()
	{
		Session session = Run.Level("level_1_2");
		session.Do("key E", "at 8 10");
		Assert.Equal(new[] { "-$150" }, Texts("Text"));
		session.Do("press", "release");
		Assert.Equal(20000f - 150f, Money);
		Assert.True(Shown("Bulldozer") > 0);
		Host.Step();
		Assert.Empty(Run.Cell(8, 10).deletables);

		session.Do("at 3 11");
		Assert.Equal(new[] { "+$100" }, Texts("Text"));
		session.Do("press", "release");
		Assert.Equal(0, Run.Cell(3, 11).RailPair.Mask);
		Assert.Equal(20000f - 150f + The.Game.config.railRefund, Money);

		// The depot's own track stays and brings nothing back; nor does the rock go.
		session.Do("at 1 11");
		Assert.Empty(Texts("Text"));
		session.Do("press", "release", "at 12 11", "press", "release");
		Assert.Equal(E | W, Run.Cell(1, 11).RailPair.Mask);
		Assert.Equal(20000f - 150f + The.Game.config.railRefund, Money);

		The.Game.Money.Change(100f - Money, Vector3.zero); // short of money: 100 left, a tree costs 150
		session.Do("at 7 11", "press", "release", "step 10");
		Assert.NotEmpty(Run.Cell(7, 11).deletables);
		Assert.Equal(100f, Money);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrainsAppearOnScheduleAndLeaveWhenTheDepotIsClicked()
	{
		Session session = Run.Level("level_1_2");
		session.Do("key Alpha4");
		int frames = 0;
		Assert.True(Run.Until(() => { frames++; return The.Game.Departators.Any(d => d.TrainWaiting); }, 400));
		// x4: the first train after trainInterval level seconds, four times as fast.
		float interval = The.Game.config.trainInterval;
		Assert.InRange(The.Game.LevelTime, interval - 0.1f, interval + 0.1f);
		// Each x4 frame adds about 0.08 level seconds. For example, an interval of 4 is about 50
		// frames, give or take 5.
		Assert.InRange(frames, interval / 0.08f - 5, interval / 0.08f + 5);
		Departator first = The.Game.Departators.Single(d => d.TrainWaiting);
		Assert.Empty(The.Game.Trains);
		// A second depot has a train waiting at twice the interval.
		Assert.True(Run.Until(() => The.Game.Departators.Count(d => d.TrainWaiting) == 2, 400));
		Assert.InRange(The.Game.LevelTime, 2 * interval - 0.1f, 2 * interval + 0.1f);

		Train train = Dispatch(session, first);
		Assert.Single(The.Game.Trains);
		Host.Step(20);
		Assert.True(train.Velocity > 0f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrainFollowsTheSwitchAsSetAndIsReceived()
	{
		Session session = Run.Level("level_1_2");
		Column(session);
		// A loop beside the column: off at (13,4), back on at (13,8).
		session.Paint(13, 4, 14, 5, 14, 6, 14, 7, 13, 8);
		Assert.True(Run.Until(() => Built(14, 7), 300));
		// A train between Red and Yellow; the switch it meets first is set onto the loop.
		Departator source = Waiting(session, d => Home(d).X == 13 && d.SheduledDestination.StartPath.Cell.X == 13, 3000);
		// From Red (y 1) the train meets 13,4 first; from Yellow (y 14) it meets 13,8 first.
		Cell facing = Run.Cell(13, Home(source).Y == 1 ? 4 : 8);
		session.Do("key Q", At(facing), "press", "release");
		Assert.NotEqual(N | S, facing.RailPair.Primary.Mask);

		Train train = Dispatch(session, source);
		bool loop = false, column = false;
		float before = Money, reward = 0f;
		// Money and the reward are read every frame until the delivery. This keeps the values from
		// the frame just before it.
		Assert.True(Run.Until(() => {
			loop |= Run.Cell(14, 6).RailPair.Used;
			column |= Run.Cell(13, 6).RailPair.Used;
			if (The.Game.DeliveredTrains == 0)
			{
				before = Money;
				reward = train.Reward;
			}
			return The.Game.DeliveredTrains == 1;
		}, 1500));
		Assert.True(loop);
		// The column cell beside the loop is never touched, because the switch sent the train onto
		// the loop.
		Assert.False(column);
		Assert.True(reward > 0f);
		Assert.Equal(before + reward, Money);
		Assert.Empty(The.Game.Trains);
		Assert.Empty(Host.Errors);
	}

	// Stopped on the line and reversed, the train keeps its cells with the locomotive at the rear end, and goes back
	// the way it came.
	[Fact]
	public void AStoppedTrainReversesFromItsRearEnd()
	{
		Session session = Run.Level("level_1_2");
		Column(session);
		Departator source = Waiting(session, d => Home(d).X == 13 && d.SheduledDestination.StartPath.Cell.X == 13, 3000);
		Train train = Dispatch(session, source);
		session.Do("key Alpha1", "step 400", "mouse TrainPause", "click TrainPause");
		Assert.True(Run.Until(() => train.Velocity == 0f, 300));
		float length = 0f;
		for (Vagon v = train; v != null; v = v.Next)
			length += v.length + 0.1f;
		Vector3 stood = train.transform.position;
		session.Do("mouse TrainReverse", "click TrainReverse");
		Vector3 reversed = train.transform.position;
		// Reversing moves the locomotive to the other end, one train length away, to two decimals.
		Assert.Equal(length, Vector3.Distance(stood, reversed), 2);
		session.Do("step 100");
		// The train moves on in the direction of that jump, back the way it came.
		Assert.True(Vector3.Dot(train.transform.position - reversed, reversed - stood) > 0f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrainOffTheEndOfTheTrackCrashesAndBreaksTheRails()
	{
		Session session = Run.Level("level_1_2");
		Departator source = Waiting(session, d => true, 400);
		List<Cell> track = Extend(session, source, 2);
		Assert.True(Run.Until(() => Built(track[1]), 100));
		Train train = Dispatch(session, source);
		// The penalty is reward / 300, rounded, times 100. For example, 1,200 gives 400. A reward
		// under 150 would round to 0 and fail the check below.
		float before = Money, penalty = Mathf.RoundToInt(train.descriptor.reward / 300f) * 100;
		Assert.True(Run.Until(() => train.Crashed, 1500));
		Assert.True(penalty > 0f);
		Assert.Equal(before - penalty, Money);
		// One frame lets the rails break and the BrokenRails object appear.
		Host.Step();
		Assert.Equal(0, track[1].RailPair.Mask);
		Assert.Contains(Host.Objects, go => go.activeInHierarchy && go.GetComponent<BrokenRails>() != null
			&& The.Game.World.GetCellAtPoint(go.transform.position) == track[1]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrainOntoAPieceStillBeingBuiltCrashes()
	{
		Session session = Run.Level("level_1_2");
		// Blue's train (heading west, it breaks the westernmost rails under it: the piece it ran onto).
		Departator source = Waiting(session, d => d.GetComponent<Depot>().color == Depot.DepotColor.Blue, 1000);
		// Speed x1 while the tracks are dragged keeps the queued pieces ahead of the source's own
		// pieces. x4 afterwards brings the train onto the unbuilt track[0].
		session.Do("key Alpha1");
		// Two other tracks first: their pieces are laid before the source's, one after another.
		foreach (Departator other in The.Game.Departators.Where(d => d != source).Take(2))
			Extend(session, other, 6);
		List<Cell> track = Extend(session, source, 2);
		Train train = Dispatch(session, source);
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => train.Crashed, 800));
		Assert.False(Built(track[0]));
		Assert.Equal(0, track[0].RailPair.Mask);
		Host.Step();
		Assert.True(Crater());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TwoTrainsThatMeetCrash()
	{
		Session session = Run.Level("level_1_2");
		Column(session);
		Departator red = GameObject.Find("DepotRed").GetComponent<Departator>(), yellow = GameObject.Find("DepotYellow").GetComponent<Departator>();
		// The predicate ignores the depot passed in; it waits until both Red and Yellow have a
		// train.
		Waiting(session, d => red.TrainWaiting && yellow.TrainWaiting, 1500);
		Train up = Dispatch(session, red), down = Dispatch(session, yellow);
		float before = Money;
		Assert.True(Run.Until(() => up.Crashed && down.Crashed, 1000));
		Assert.True(Money < before);
		Assert.Equal(0, The.Game.DeliveredTrains);
		Host.Step();
		Assert.True(Crater());
		Assert.Empty(Host.Errors);
	}

	// Releasing in the frame the drag reaches a cell.

	[Fact]
	public void ReleasingAsTheDragReachesATreeChargesForIt()
	{
		Session session = Run.Level("level_1_2");
		// Paint releases in the same frame it reaches 7,11. The tree there must still be charged
		// and cleared, for the same 1,100 in total.
		session.Paint(3, 11, 4, 11, 5, 11, 6, 11, 7, 11);
		Assert.True(Run.Until(() => Built(7, 11), 300));
		Assert.Empty(Run.Cell(7, 11).deletables);
		Assert.Empty(Host.Errors);
		Assert.Equal(20000f - 1100f, Money);
	}

	// The rules.

	static string Where(IEnumerable<Cell> cells) => string.Join(" ", cells.Select(c => c.X + "," + c.Y).OrderBy(t => t).ToArray());
	static int[] Split(int mask, int dir = 0)
	{
		int a, b;
		if (dir == 0)
			Rail.SplitMask(mask, out a, out b);
		else
			Rail.SplitMask(mask, out a, out b, dir);
		return new[] { a, b };
	}

	[Fact]
	public void MasksOfPiecesSwitchesAndCrossroads()
	{
		// Pieces (straight, or a gentle bend), switches (two pieces sharing an end), crossroads (two straight ones).
		foreach (int valid in new[] { N | S, NE | SW, N | SE, W | NE, W | E | NE, W | NE | SE, N | E | S | W, N | S | NE | SW })
			Assert.True(Rail.IsMaskValid(valid), "valid " + valid);
		// 90 and 45 degree turns, one end or none, a right-angle branch, three pieces.
		foreach (int invalid in new[] { N | E, NE | SE, N | NE, N, 0, N | E | S, W | E | NE | SE, N | E | S | W | NE })
			Assert.False(Rail.IsMaskValid(invalid), "invalid " + invalid);
		Assert.True(Rail.IsCrossroad(N | E | S | W) && Rail.IsCrossroad(N | S | NE | SW));
		Assert.False(Rail.IsCrossroad(W | E | NE) || Rail.IsCrossroad(N | S | NE | SE));

		// A piece into its ends, a switch or a crossroad into its pieces.
		Assert.Equal(new[] { N, S }, Split(N | S));
		// Without a direction the order of the parts is not fixed, so they are sorted before
		// comparing.
		Assert.Equal(new[] { W | E, W | NE }, Split(W | E | NE).OrderByDescending(m => m & E));
		Assert.Equal(new[] { E | W, N | S }, Split(N | E | S | W).OrderBy(m => m & N));
		// With a direction: first the part that makes a valid mask with it.
		Assert.Equal(new[] { W, E }, Split(E | W, NE));
		Assert.Equal(new[] { E, W }, Split(E | W, SW));
		Assert.Equal(new[] { W | E, W | NE }, Split(W | E | NE, NW));
		Assert.Equal(new[] { W | NE, W | E }, Split(W | E | NE, S));
	}

	[Fact]
	public void PathGoesOnThroughThePrimaryPieceAndReversesToTheSameTrajectory()
	{
		Run.Scene("level_1_2");
		Cell before = Run.Cell(5, 5), fork = Run.Cell(6, 5), after = Run.Cell(7, 5);
		before.RailPair.Mask = E | W;
		fork.RailPair.Mask = E | W | NE;
		after.RailPair.Mask = E | W;
		Path path = before.GetPath(fork), next = path.GetNext();
		Assert.Same(fork.RailPair.Primary, next.Rail);
		fork.RailPair.Swap();
		Assert.Same(fork.RailPair.Primary, path.GetNext().Rail);
		Assert.Equal("7,5 7,6", Where(new[] { next.NextCell, path.GetNext().NextCell }));
		// From the far side of the straight piece only that piece leads on, primary or not; the track's end leads nowhere.
		Path forth = after.GetPath(fork).GetNext(), reverse = forth.GetReversed();
		Assert.Equal(E | W, forth.Rail.Mask);
		Assert.Same(before, forth.NextCell);
		// 4,5 holds no rail, so the path ends.
		Assert.Null(before.GetPath(Run.Cell(4, 5)).GetNext());

		// Each way along a piece is the rail itself or its one reversed trajectory, as Train compares them.
		Assert.True(forth.Rail.Equals(forth.Trajectory) || forth.Rail.Equals(forth.Trajectory.GetReversed()));
		Assert.Same(forth.Trajectory.GetReversed(), reverse.Trajectory);
		Assert.Same(forth.Trajectory, reverse.Trajectory.GetReversed());
		Assert.Same(after, reverse.NextCell);
		// A trajectory runs between the midpoints of the shared cell edges.
		Assert.True(Vector3.Distance(forth.Trajectory.GetPoint(0f), (after.Bounds.center + fork.Bounds.center) / 2) < 0.01f);
		Assert.True(Vector3.Distance(forth.Trajectory.GetPoint(1f), (before.Bounds.center + fork.Bounds.center) / 2) < 0.01f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RailPairMaskKeepsPiecesAndTheDepotTrack()
	{
		Run.Scene("level_1_2");
		RailPair pair = Run.Cell(5, 5).RailPair;
		pair.Mask = E | W;
		Rail straight = pair.Primary;
		pair.Mask = E | W | NE;
		Assert.Same(straight, pair.Primary);
		Assert.Equal(W | NE, pair.Secondary.Mask);
		Assert.True(pair.CanSwap && pair.AllowSwap && pair.CanDelete);
		pair.Used = true;
		// While Used, the pair still can swap, but the swap is not allowed and the pair cannot be
		// deleted; the Swap below is a no-op.
		Assert.True(pair.CanSwap && !pair.AllowSwap && !pair.CanDelete);
		pair.Swap();
		Assert.Same(straight, pair.Primary);
		pair.Used = false;
		Rail branch = pair.Secondary;
		// Leaving only the branch keeps the same rail object as primary and drops the straight
		// from The.Game.Rails.
		pair.Mask = W | NE;
		Assert.Same(branch, pair.Primary);
		Assert.Null(pair.Secondary);
		Assert.DoesNotContain(straight, The.Game.Rails);
		Assert.False(pair.CanSwap);
		pair.Mask = N | E | S | W;
		Assert.True(!pair.CanSwap && pair.CanDelete);

		// Red's own track (13,1) stays under a crossing and comes back when cleared.
		RailPair depot = Run.Cell(13, 1).RailPair;
		Rail arrow = depot.Primary;
		Assert.True(arrow.Arrow && !depot.CanDelete);
		// A crossing on the depot's cell keeps the arrow as primary; the mask then reads both
		// straights.
		depot.Mask = E | W;
		Assert.Same(arrow, depot.Primary);
		Assert.Equal(N | E | S | W, depot.Mask);
		Assert.True(depot.Secondary.Built && !depot.Secondary.Arrow && depot.CanDelete);
		// Clearing the cell brings the depot's N|S track back.
		depot.Mask = 0;
		Assert.Equal(N | S, depot.Mask);
		Assert.True(depot.Primary.Arrow);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AffectedCellsOfObjectsAndOfDiagonalRails()
	{
		Run.Scene("level_1_2");
		World world = The.Game.World;
		var probe = new GameObject("Probe");
		probe.transform.position = Run.Cell(5, 5).Bounds.center;
		Assert.Equal("5,5", Where(world.GetAffectedCells(probe)));
		BoxCollider box = probe.AddComponent<BoxCollider>();
		box.size = new Vector3(2.5f, 1f, 2.5f);
		// A 2.5-wide box stays in its cell. At 3 wide it reaches one neighbour on each side; at 2
		// deep it stays in its row.
		Assert.Equal("5,5", Where(world.GetAffectedCells(probe)));
		box.size = new Vector3(3f, 1f, 2f);
		Assert.Equal("4,5 5,5 6,5", Where(world.GetAffectedCells(probe)));
		// With a given point, the cells are taken around that point instead of the object's
		// position.
		Assert.Equal("10,3 11,3 9,3", Where(world.GetAffectedCells(probe, Run.Cell(10, 3).Bounds.center)));
		probe.transform.position = Run.Cell(0, 0).Bounds.center;
		// At the grid's corner, cells off the grid are dropped.
		Assert.Equal("0,0 1,0", Where(world.GetAffectedCells(probe)));

		// The cell, and the two side cells that each diagonal end passes.
		Cell cell = Run.Cell(5, 5);
		Assert.Equal("5,5", Where(PremadeRails.AffectedCells(cell, E | W)));
		Assert.Equal("5,5 5,6 6,5", Where(PremadeRails.AffectedCells(cell, W | NE)));
		Assert.Equal("4,5 5,4 5,5 5,6 6,5", Where(PremadeRails.AffectedCells(cell, NE | SW)));
		Assert.Equal("0,0 0,1 1,0", Where(PremadeRails.AffectedCells(Run.Cell(0, 0), NE | SW)));
	}

	[Fact]
	public void AStarTurnsAtMost45DegreesAStepAndFindsNothingWhenThereIsNoWay()
	{
		// A step is open only if the cell it reaches lies within 0..19 on both axes.
		Func<int, int, int, bool> open = (x, y, dir) => Mathf.Max(x + DX(dir), y + DY(dir)) < 20 && Mathf.Min(x + DX(dir), y + DY(dir)) >= 0;
		var north = new HashSet<int> { N };
		// Heading north, to a cell three to the south: it has to come round.
		List<int> way = AStar.Find(new IntPoint(10, 10), new IntPoint(10, 7), open, 0, false, north);
		Assert.Equal(N, way[0]);
		for (int i = 1; i < way.Count; i++)
			Assert.Contains(way[i], new[] { way[i - 1], RotateLeft(way[i - 1], 1), RotateRight(way[i - 1], 1) });
		// The steps add up to the offset from 10,10 to 10,7.
		Assert.Equal(new[] { 0, -3 }, new[] { way.Sum(d => DX(d)), way.Sum(d => DY(d)) });
		// Sharp turns allowed: one step north, then back at once.
		List<int> sharp = AStar.Find(new IntPoint(10, 10), new IntPoint(10, 7), open, 0, true, north);
		// With sharp turns allowed, the path is one step north and four south: 5 steps.
		Assert.Equal(5, sharp.Count);
		Assert.DoesNotContain(sharp[1], new[] { N, NE, NW });
		// A wall across the grid; no first step allowed.
		Assert.Empty(AStar.Find(new IntPoint(10, 10), new IntPoint(10, 2), (x, y, dir) => open(x, y, dir) && y + DY(dir) != 5, 0, false, null));
		// An empty set allows no first direction; null allows any.
		Assert.Empty(AStar.Find(new IntPoint(10, 10), new IntPoint(12, 10), open, 0, false, new HashSet<int>()));
		Assert.Equal(new[] { E, E }, AStar.Find(new IntPoint(10, 10), new IntPoint(12, 10), open, 0, false, null));
	}
}
