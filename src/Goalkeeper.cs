using System;
using UnityEngine;
using RenvaTra.ChainReaction;

/// <summary>
/// Stands in the goal, looks at the ball each turn and dives to the side the shot goes.
/// </summary>
public class Goalkeeper : MonoBehaviour, IStepAgent
{
	private const float DIVE_DISTANCE = 1.5f;
	private const float DIVE_TIME = 0.3f;

	public PlayerBase.State action = PlayerBase.State.WAIT;

	public Ball ballReference { get; set; }

	private GoalkeeperAppearance _appearance;
	private Vector3 _home;
	private ChainReaction _motion = new ChainReaction();

	private GoalkeeperAppearancePool pool
	{
		get { return RenvaTra.ProgrammableResource.PRDatabase.GetFirstAttribute<GoalkeeperAppearancePool>(); }
	}

	/// <summary>
	/// Takes a look from the pool and stands on its spot.
	/// </summary>
	public void Prepare()
	{
		_home = transform.position;
		_motion.Clear();
		action = PlayerBase.State.WAIT;
		if (_appearance == null)
		{
			_appearance = pool.Fetch();
			_appearance.transform.parent = transform;
		}
		_appearance.Prepare();
	}

	public void Show()
	{
		_appearance.gameObject.SetActive(true);
		_appearance.TriggerEvent(AvatarEvents.GOALIE_IDLE);
	}

	/// <summary>
	/// On a shot it dives towards the shot's side; otherwise it faces the ball.
	/// </summary>
	public void Step(Action pOnComplete)
	{
		if (action == PlayerBase.State.SHOOT)
		{
			Vector3 target = ballReference.ShootTarget;
			Vector3 side = Vector3.Dot(target - transform.position, transform.right) >= 0 ? transform.right : transform.right * -1f;
			_appearance.TriggerEvent(side == transform.right ? AvatarEvents.GOALIE_THROW_RIGHT : AvatarEvents.GOALIE_THROW_LEFT);

			Vector3 from = transform.position;
			_motion.Clear();
			_motion.Add(new ChainReactionLerpEvent<Vector3>(from, from + side * DIVE_DISTANCE, DIVE_TIME, Vector3.Lerp, (pValue) => {
				transform.position = pValue;
			}));
			action = PlayerBase.State.WAIT;
		}
		else if (ballReference != null)
		{
			Vector3 ball = ballReference.transform.position;
			transform.LookAt(new Vector3(ball.x, transform.position.y, ball.z));
		}

		if (pOnComplete != null)
		{
			pOnComplete();
		}
	}

	public void Dispose()
	{
		if (_appearance != null)
		{
			pool.ReturnToPool(_appearance);
			_appearance = null;
		}
		_motion.Clear();
		transform.position = _home;
	}

	private void Update()
	{
		_motion.Update();
	}
}
