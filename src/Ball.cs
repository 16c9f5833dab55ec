using System;
using UnityEngine;
using RenvaTra.ChainReaction;

/// <summary>
/// The ball lies at its holder's feet and follows it. Step carries out a pass or a shot over time
/// and then reports.
/// </summary>
public class Ball : MonoBehaviour, IStepAgent
{
	public enum State
	{
		WAIT,
		PASS,
		SHOOT
	}

	public State action = State.WAIT;

	public PlayerBase controller { get; private set; }
	public Vector3 ShootTarget { get; private set; }
	public bool BallMovedLastTurn { get; set; }
	public bool isTackled { get; private set; }

	private PlayerBase _reciever;
	private bool _inFlight;
	private ChainReaction _motion = new ChainReaction();

	public bool hasController { get { return controller != null; } }

	public GridNode node { get { return controller != null ? controller.node : null; } }

	public bool IsControlledBy(PlayerBase pPlayer)
	{
		return pPlayer != null && controller == pPlayer;
	}

	/// <summary>
	/// Back to rest: no action, no holder, nothing in flight.
	/// </summary>
	public void Prepare()
	{
		action = State.WAIT;
		controller = null;
		_reciever = null;
		isTackled = false;
		_inFlight = false;
		_motion.Clear();
	}

	public void SetController(PlayerBase pPlayer)
	{
		if (controller != null)
		{
			controller.BallStatus(false);
		}
		controller = pPlayer;
		if (controller != null)
		{
			controller.BallStatus(true);
			transform.position = controller.ballPosition;
		}
	}

	public void SetReciever(PlayerBase pPlayer)
	{
		_reciever = pPlayer;
	}

	/// <summary>
	/// A pass needs a holder and somewhere else to go.
	/// </summary>
	public bool ValidatePass(Vector3 pTarget)
	{
		return hasController && !isTackled && Vector3.Distance(controller.position, pTarget) > 0.01f;
	}

	/// <summary>
	/// A shot needs a holder and no shot already under way.
	/// </summary>
	public bool ValidateShot(Vector3 pGoal)
	{
		return hasController && !isTackled && action != State.SHOOT;
	}

	public void Shoot(Vector3 pTarget, Goalkeeper pGoalkeeper)
	{
		action = State.SHOOT;
		ShootTarget = pTarget;
	}

	/// <summary>
	/// Places the ball, at once or over a short time.
	/// </summary>
	public void Move(Vector3 pPosition, bool pAnimate)
	{
		_motion.Clear();
		if (pAnimate)
		{
			_motion.Add(Flight(pPosition, GameSettings.playerMoveTime));
		}
		else
		{
			transform.position = pPosition;
		}
	}

	/// <summary>
	/// A pass flies to the receiver, who then holds the ball; a shot flies to its target and leaves
	/// its holder. Waiting reports at once.
	/// </summary>
	public void Step(Action pOnComplete)
	{
		_motion.Clear();
		_inFlight = true;
		switch (action)
		{
			case State.PASS:
				bool isLong = controller != null && controller.action == PlayerBase.State.PASS_LONG;
				if (isLong) GameAudio.LongPass(); else GameAudio.ShortPass();
				PlayerBase reciever = _reciever;
				_motion.Add(Flight(reciever.ballPosition, isLong ? GameSettings.passLongTime : GameSettings.passShortTime));
				_motion.AddAction(() => {
					SetController(reciever);
					_reciever = null;
				});
				break;
			case State.SHOOT:
				GameAudio.Shoot();
				_motion.Add(Flight(ShootTarget, GameSettings.shootTime));
				_motion.AddAction(() => SetController(null));
				break;
		}
		_motion.AddAction(() => {
			_inFlight = false;
			action = State.WAIT;
			if (pOnComplete != null) pOnComplete();
		});
	}

	/// <summary>
	/// The ball is knocked loose: it rolls a little way from its holder, who keeps the last touch.
	/// </summary>
	public void Tackled()
	{
		isTackled = true;
		_motion.Clear();
		_motion.Add(Flight(transform.position + Vector3.right * GameSettings.ballOffset * 2f, GameSettings.playerMoveTime));
	}

	public void Show()
	{
		gameObject.SetActive(true);
		if (renderer != null) renderer.enabled = true;
	}

	public void Dispose()
	{
		Prepare();
		if (renderer != null) renderer.enabled = false;
	}

	private IChainReactionEvent Flight(Vector3 pTarget, float pTime)
	{
		return new ChainReactionLerpEvent<Vector3>(transform.position, pTarget, pTime, Vector3.Lerp, (pValue) => {
			transform.position = pValue;
		});
	}

	private void Update()
	{
		_motion.Update();
		if (controller != null && !_inFlight && !isTackled && _motion.Count == 0)
		{
			transform.position = controller.ballPosition;
		}
	}
}
