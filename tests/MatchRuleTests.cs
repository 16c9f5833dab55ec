/*
 * Tests the rules of play on real levels and on a hand-built grid. Game reads the runner's private
 * _session by reflection, so a test can call moves, passes and queries on the session directly,
 * next to host commands. Start launches with records on the first two levels of pack one, goes
 * through the menus to a level, and on any level but 3 clicks through to play. The grid walk test
 * builds its own three-node path outside any level.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of play, on the levels as GameRunner sets them up.
/// </summary>
public class MatchRuleTests
{
	static GameSession Game()
	{
		var runner = Object.FindObjectOfType<GameRunner>();
		// The field is private, so it is found by name with instance and non-public flags.
		// GetField returns null if the name changes, and every test that uses Game then fails.
		return (GameSession)typeof(GameRunner).GetField("_session", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(runner);
	}

	static GridNode Node(string pPath)
	{
		// The predicate keeps only objects active in the hierarchy, so the path matches only a
		// node that is live in the scene.
		return Host.Find(pPath, o => o.activeInHierarchy).GetComponent<GridNode>();
	}

	static Player PlayerNamed(string pName)
	{
		// First throws if no player has that name, which fails the test at once.
		return Game().players.First(p => p.name == pName);
	}

	static void Start(int pLevel, int pPack = 1)
	{
		// Records on the first two levels let Start reach level 3. Level 3 only waits five
		// seconds. The other levels wait none and go through Kickoff's continue and tutorial
		// clicks.
		Play.LaunchWithRecords(("PACK1-1", 4), ("PACK1-2", 4));
		Play.ToLevel(pLevel, pPack);
		Play.Run(pLevel == 3 ? "wait 5" : "wait 0");
		if (pLevel != 3) Play.Kickoff();
	}

	[Fact]
	public void MovesGoOnlyToConnectedFreeNodes()
	{
		Start(2);
		var session = Game();
		var playmaker = PlayerNamed("Playmaker");
		// A move to a node that is not connected, or to the player's own node, is refused.
		Assert.False(session.Move(playmaker, Node("Grid-2/E")));
		Assert.False(session.Move(playmaker, playmaker.node));
		// With the playmaker selected, no node can be reached, and the only other player it can
		// reach is the striker.
		session.SelectPlayer(playmaker);
		Assert.Empty(session.GetInteractableNodes());
		Assert.Equal("Striker", session.GetInteractablePlayers().Single(p => p != playmaker).name);
		session.SelectPlayer(null);
		Assert.Contains("Playmaker NORMAL on A", Play.Walk("Playmaker", "Grid-1/B"));
	}

	[Fact]
	public void APassOffThePassNodesIsShort()
	{
		Start(3);
		var session = Game();
		var dribbler = PlayerNamed("Dribbler");
		session.SelectPlayer(dribbler);
		var anchor = session.GetInteractablePlayers().Single();
		Assert.Equal("Anchor", anchor.name);
		// The pass is accepted, and because the dribbler is off the pass nodes its action is
		// PASS_SHORT.
		Assert.True(session.Pass(dribbler, anchor));
		Assert.Equal(PlayerBase.State.PASS_SHORT, dribbler.action);
	}

	[Fact]
	public void ACarrierMeetingAnOpponentOnItsNodeIsTackled()
	{
		Start(1);
		// On B, C, then F, the striker meets the opponent on F at turn 3. Five seconds later the
		// match is back in play at turn 0.
		string tackled = Play.Walk("Striker", "Grid-1/B", "Grid-1/C", "Grid-1/F");
		Assert.Contains("turn 3, tackled", tackled);
		Assert.Contains("ApplicationMatchPlayState", Play.Run("wait 5", "screen"));
		Assert.Contains("turn 0", Play.Screen());
	}

	[Fact]
	public void ATurretTacklesACarrierAnywhereOnItsGrid()
	{
		// On pack 2 the turret tackles the playmaker's first move. After the restart, dragging the
		// playmaker onto the striker passes the ball to it on D.
		Start(1, 2);
		Assert.Contains("turn 1, tackled", Play.Walk("Playmaker", "Grid-1/B"));
		Play.Run("wait 5", "drag Players/Playmaker Players/Striker", "wait 3");
		Assert.Contains("Striker NORMAL on D (PASS), holds the ball", Play.Screen());
		// Grid-2/I lies on another grid, so the turret does not reach it.
		Assert.DoesNotContain("tackled", Play.Walk("Striker", "Grid-2/I"));
	}

	[Fact]
	public void AToggleNodeTurnsTheOpponents()
	{
		Start(3);
		// The defender stands on C after the dribbler's first move and on G after its second.
		Assert.Contains("Defender NORMAL on C", Play.Walk("Dribbler", "Grid-1/B"));
		Assert.Contains("Defender NORMAL on G", Play.Walk("Dribbler", "Grid-1/C"));
	}

	[Fact]
	public void TheBallGoesToTheClosestPlayer()
	{
		Start(2);
		var session = Game();
		// The point (2, 0, 9) lies closest to the striker among the session's players.
		Assert.Equal("Striker", session.GetPlayerClosestToPosition(session.players, new Vector3(2, 0, 9)).name);
	}

	static GridNode[] Path(int pLength)
	{
		// Bare nodes N0 to N(n-1) with no links of their own. A walk takes its order from the
		// array.
		return Enumerable.Range(0, pLength).Select(i => new GameObject("N" + i).AddComponent<GridNode>()).ToArray();
	}

	[Fact]
	public void GridWalkWrapsOnALoopAndBouncesOnAPingPong()
	{
		Host.Start();
		var path = Path(3);
		var grid = new GameObject("Grid").AddComponent<Grid>();
		grid.connections = path;
		var walker = new GameObject("W").AddComponent<Opponent>();

		// LOOP from node 2: Peek wraps forward to node 0 and Next goes there. After
		// ToggleDirection, Next from node 0 wraps back to node 2.
		var loop = new GridWalk(grid, path, GridWalk.WalkPattern.LOOP, 1);
		loop.Move(path[2], walker);
		Assert.Same(path[0], loop.Peek());
		loop.Next(walker);
		Assert.Same(path[0], loop.node);
		loop.ToggleDirection();
		loop.Next(walker);
		Assert.Same(path[2], loop.node);
		// Only node 2's population holds the walker, so each step takes it off the node it left.
		Assert.Single(path[2].population);
		Assert.Empty(path[0].population);

		// PINGPONG from node 1: two Nexts go 1→2, bounce, 2→1. Two more go 1→0, bounce, 0→1, and
		// the walk faces forward again, so Peek gives node 2.
		var pingpong = new GridWalk(grid, path, GridWalk.WalkPattern.PINGPONG, 1);
		pingpong.Move(path[1], walker);
		pingpong.Next(walker);
		pingpong.Next(walker);
		Assert.Same(path[1], pingpong.node);
		pingpong.Next(walker);
		pingpong.Next(walker);
		Assert.Same(path[1], pingpong.node);
		Assert.Same(path[2], pingpong.Peek());
	}
}
