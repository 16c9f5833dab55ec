/*
 * Checks the chain runner, the state machine's dependency loading and a pooled node graphic
 * against time the test controls. Every chain made by NewChain reads its time from the _now field,
 * and Tick moves that field before it calls Update, so delays and lerps see exactly the seconds a
 * test passes. The dependency test counts Load and Update calls on fake dependencies to pin down
 * when the target state may begin. The pool test launches the game and takes the pool from its
 * resource database.
 */
using System.Collections;
using System.Collections.Generic;
using RenvaTra.ApplicationStates;
using RenvaTra.ChainReaction;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework rules the game rests on: chains, dependency loading and pools.
/// </summary>
public class FrameworkTests
{
	/// <summary>
	/// Shared clock for the chains this class makes. xUnit builds a new instance for each test, so
	/// every test starts at zero, and Tick only adds to it.
	/// </summary>
	float _now;
	ChainReaction NewChain()
	{
		// The lambda reads the field on each call, so later Ticks move this chain's time without
		// touching the chain.
		return new ChainReaction { timeProvider = () => _now };
	}

	void Tick(ChainReaction pChain, float pSeconds)
	{
		// Time must move before Update, or the step would see the old time and every delay would
		// finish one tick late.
		_now += pSeconds;
		pChain.Update();
	}

	[Fact]
	public void ChainRunsItsEventsInOrderAndWaitsOutDelays()
	{
		var log = new List<string>();
		var chain = NewChain();
		chain.AddAction(() => log.Add("a"));
		chain.AddDelay(1f);
		chain.AddAction(() => log.Add("b"));
		// A null action is expected to pass without throwing or stalling the chain, since "c"
		// still runs after it.
		chain.AddAction(null);
		chain.AddAction(() => log.Add("c"));
		// The two zero-second ticks run "a" and start the delay. By the 0.5 tick only 0.5 of its 1
		// second has passed, so "b" must not have run.
		Tick(chain, 0);
		Tick(chain, 0);
		Tick(chain, 0.5f);
		Assert.Equal(new[] { "a" }, log);
		// 0.6 more makes 1.1 seconds, past the delay. The two zero-second ticks after it let "b",
		// the null action and "c" run.
		Tick(chain, 0.6f);
		Tick(chain, 0);
		Tick(chain, 0);
		Assert.Equal(new[] { "a", "b", "c" }, log);
		Assert.True(chain.CheckComplete());
	}

	[Fact]
	public void LerpReachesItsEndValueAndAGroupWaitsForAllChildren()
	{
		var values = new List<float>();
		// Lerps 0 to 10 over one second through Mathf.Lerp and logs each value it hands out.
		var shortLerp = new ChainReactionLerpEvent<float>(0f, 10f, 1f, Mathf.Lerp, v => values.Add(v));
		var longDelay = new ChainReactionDelayEvent(2f);
		bool ended = false;
		var chain = NewChain();
		// The group holds a 1-second lerp, a 2-second delay and a plain event whose OnEnd marks
		// the end, so it should last as long as its longest child.
		chain.Add(new ChainReactionGroupEvent(shortLerp, longDelay, new ChainReactionEvent { OnEnd = () => ended = true }));
		bool after = false;
		chain.AddAction(() => after = true);
		Tick(chain, 0);
		// Half a second into the lerp: Mathf.Lerp(0, 10, 0.5) is 5, checked to three decimals.
		Tick(chain, 0.5f);
		Assert.Equal(5f, values[values.Count - 1], 3);
		// 1.5 seconds in, past the lerp's one second. Mathf.Lerp clamps its fraction at 1, so the
		// last value is exactly 10.
		Tick(chain, 1f);
		Assert.Equal(10f, values[values.Count - 1]);
		// 1.7 seconds is still short of the 2-second delay, so the group holds back the action
		// after it.
		Tick(chain, 0.2f);
		Assert.False(after);
		// 2.7 seconds ends the delay. The extra tick lets the chain go on to the following action.
		Tick(chain, 1f);
		Tick(chain, 0);
		Assert.True(after);
		Assert.True(ended);
	}

	/// <summary>
	/// A yielded event is waited out before the next step. A yielded null only waits for the next
	/// update.
	/// </summary>
	IEnumerator Steps(List<string> pLog)
	{
		pLog.Add("start");
		yield return new ChainReactionDelayEvent(1f);
		pLog.Add("after delay");
		yield return null;
		pLog.Add("end");
	}

	[Fact]
	public void EnumeratorWaitsForAYieldedEvent()
	{
		var log = new List<string>();
		var chain = NewChain();
		chain.AddEnumerable(Steps(log));
		// The first tick runs up to the yielded delay. Another 0.5 seconds is not enough to finish
		// it.
		Tick(chain, 0);
		Tick(chain, 0.5f);
		Assert.Equal(new[] { "start" }, log);
		// 1.1 seconds in all passes the delay, and the enumerator resumes up to its null yield.
		Tick(chain, 0.6f);
		Assert.Equal(new[] { "start", "after delay" }, log);
		// The null yield resumes on the following tick and logs "end".
		Tick(chain, 0);
		Assert.Equal(3, log.Count);
	}

	/// <summary>
	/// Counts Load calls and reports itself loaded on its second Update.
	/// </summary>
	class CountingDependency : IDependency
	{
		public int loads, updates;
		public bool isLoaded { get; set; }
		public void Load()
		{
			loads++;
		}

		public void Update()
		{
			// The pre-increment makes the first Update give 1 and the second give 2, which sets
			// isLoaded. Later Updates give 3, 4 and so on, so isLoaded stays true.
			if (++updates == 2) isLoaded = true;
		}
	}

	/// <summary>
	/// Its dependencies are whatever array the test sets. Begin only records that it ran.
	/// </summary>
	class TargetState : ApplicationDependencyState
	{
		public IDependency[] list;
		public bool begun;
		public override IDependency[] dependencies { get { return list; } }
		public override void Begin()
		{
			begun = true;
		}

		public override void Update() { }
		public override void End() { }
	}

	[Fact]
	public void MachineLoadsEachDependencyBeforeTheStateBegins()
	{
		var first = new CountingDependency();
		var second = new CountingDependency();
		var target = new TargetState { list = new IDependency[] { first, second } };
		var machine = new ApplicationStateMachine();
		// Changing to a state with dependencies is expected to go through a load state first,
		// which loads the first dependency at once.
		machine.ChangeState(target);
		Assert.IsType<ApplicationLoadState>(machine.currentState);
		Assert.Equal((1, 0), (first.loads, second.loads));
		// The first dependency needs two updates to report loaded before the second is loaded, and
		// the target must not begin yet.
		for (int i = 0; i < 3; i++) machine.Update();
		Assert.Equal(1, second.loads);
		Assert.False(target.begun);
		// Three more updates let the second dependency report loaded, and the machine then moves
		// to the target and calls Begin.
		for (int i = 0; i < 3; i++) machine.Update();
		Assert.Same(target, machine.currentState);
		Assert.True(target.begun);

		// The first dependency already reports loaded, so a state that needs it again must not
		// load it a second time.
		machine.ChangeState(new TargetState { list = new IDependency[] { first } });
		Assert.Equal(1, first.loads);
	}

	[Fact]
	public void APoolMakesInstancesFromItsPrefabAndReusesReturnedOnes()
	{
		// Launch starts the game so the resource database holds the pool.
		Play.Launch();
		var pool = RenvaTra.ProgrammableResource.PRDatabase.GetFirstAttribute<NodeGraphicsPool>();
		// With nothing returned yet, each Fetch makes a new instance from the prefab, which
		// carries a sprite in its children.
		var a = pool.Fetch();
		var b = pool.Fetch();
		Assert.NotSame(a, b);
		Assert.NotNull(a.GetComponentInChildren<tk2dSprite>());
		// A returned instance is deactivated, and the next Fetch hands it back active rather than
		// making another.
		pool.ReturnToPool(a);
		Assert.False(a.gameObject.activeSelf);
		Assert.Same(a, pool.Fetch());
		Assert.True(a.gameObject.activeSelf);
	}
}
