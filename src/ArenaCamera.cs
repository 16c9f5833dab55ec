/*
 * Moves the match camera along the x axis only. All scripted motion is queued on a ChainReaction
 * that Update ticks each frame. Each transition clears the queue first, so only the latest
 * sequence runs. The state picks the per-frame behaviour: ANIMATION forwards updates to the
 * animation handler, INTERACT lets a drag pan the camera, and the other states idle. Camera x
 * stays within -30 to 0, and every position change also sets pitch and yaw from that x.
 */
using UnityEngine;
using RenvaTra.ChainReaction;

public class ArenaCamera : MonoBehaviour
{
	private const float OFFSET_MAX = 10;
	private const float MIN = 0;
	private const float MAX = 30;

	public enum ArenaCameraTransition
	{
		PresentedByToHome,
		HomeToOverview,
		OverviewToGame,
		GameToEnd,
		CamEndToChampion
	}

	private Vector3 _poi;

	public enum State
	{
		NONE,
		ANIMATION,
		ALIGN,
		INTERACT
	}

	public State state;
	private ArenaCameraAnimationHandler animation;

	private bool isPaused;
	private ChainReaction chain = new ChainReaction();

	public float touchResistance = 0.5f;

	public Ball ball
	{
		get; set;
	}
	
	private Vector3 ballPosition
	{
		get
		{
			return new Vector3(ApplyOffset(ball.controller.node.position.x), transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// Shifts x toward negative by up to OFFSET_MAX, and the shift shrinks as |x| nears MAX. For
	/// example, 0 gives -10, -15 gives -15 - 0.5 × 10 = -20, and -30 stays -30.
	/// </summary>
	private float ApplyOffset(float pX)
	{
		return pX - (1 - Mathf.Abs(pX) / MAX) * OFFSET_MAX;
	}

	public bool LockCamera
	{
		get; set;
	}

	public ArenaInteraction arenaInteraction
	{
		get; set;
	}

	/// <summary>
	/// The sweep ends in INTERACT, so dragging works once it finishes.
	/// </summary>
	public void StartGame()
	{
		Sweep(ballPosition, 0.5f);
		ResumeGame();
	}

	public void PauseGame()
	{
		isPaused = true;
	}

	public void ResumeGame()
	{
		isPaused = false;
	}

	/// <summary>
	/// The first three transitions use Play and the last two use AnimateToClipEnd. The chain then
	/// waits until the clip stops, sets NONE and runs pOnComplete.
	/// </summary>
	public void TransitionToState(ArenaCameraTransition pTransition, System.Action pOnComplete)
	{
		chain.Clear();

		chain.AddAction(() => {
			state = State.ANIMATION;
		});

		chain.AddAction(() => {
			switch(pTransition)
			{
				case ArenaCameraTransition.PresentedByToHome: animation.Play("CamToHome");break;
				case ArenaCameraTransition.HomeToOverview: animation.Play("CamHomeToOverview");break;
				case ArenaCameraTransition.OverviewToGame: animation.Play("CamOverviewToGame");break;
				case ArenaCameraTransition.GameToEnd: animation.AnimateToClipEnd("CamGameToEnd");break;
				case ArenaCameraTransition.CamEndToChampion: animation.AnimateToClipEnd("CamEndToChampion");break;
				default:break;
			}
		});

		chain.WaitUntil(() => !animation.isPlaying);

		chain.AddAction(() => {
			state = State.NONE;
		});

		chain.AddAction(pOnComplete);
	}

	/// <summary>
	/// Same sequence as TransitionToState, but each clip goes through ImmidiateTransition.
	/// </summary>
	public void ImmidiateToState(ArenaCameraTransition pTransition, System.Action pOnComplete = null)
	{
		chain.Clear();
		
		chain.AddAction(() => {
			state = State.ANIMATION;
		});
		
		chain.AddAction(() => {
			switch(pTransition)
			{
				case ArenaCameraTransition.PresentedByToHome: animation.ImmidiateTransition("CamToHome");break;
				case ArenaCameraTransition.HomeToOverview: animation.ImmidiateTransition("CamHomeToOverview");break;
				case ArenaCameraTransition.OverviewToGame: animation.ImmidiateTransition("CamOverviewToGame");break;
				case ArenaCameraTransition.GameToEnd: animation.ImmidiateTransition("CamGameToEnd");break;
				case ArenaCameraTransition.CamEndToChampion: animation.ImmidiateTransition("CamEndToChampion");break;
				default:break;
			}
		});
		
		chain.WaitUntil(() => !animation.isPlaying);
		
		chain.AddAction(() => {
			state = State.NONE;
		});

		chain.AddAction(pOnComplete);
	}

	/// <summary>
	/// The state stays ALIGN while the lerp runs, so drag input is ignored until the state becomes
	/// INTERACT.
	/// </summary>
	private void Sweep(Vector3 pPosition, float pTime)
	{
		chain.Clear();

		chain.AddAction(() => {
			state = State.ALIGN;
		});

		chain.Add(new ChainReactionLerpEvent<float>(transform.position.x, ClampPosition(pPosition.x), pTime, Mathfx.Hermite, 
		                                            (pValue) => {
															UpdateCameraByPositionFloat(pValue);											
													 }));

		chain.AddAction(() => {
			state = State.INTERACT;
		});

	}

	/// <summary>
	/// The state is INTERACT during the lerp, so a drag clears the chain in Update. That cancels
	/// the lerp, the final NONE and pOnComplete.
	/// </summary>
	private void Align(Vector3 pPosition, float pTime, System.Action pOnComplete = null)
	{
		chain.Clear();

		chain.AddAction(() => {
			state = State.INTERACT;
		});

		chain.Add(new ChainReactionLerpEvent<float>(transform.position.x, ClampPosition(pPosition.x), pTime, Mathfx.Hermite, 
		                                            (pValue) => {
															UpdateCameraByPositionFloat(pValue);
													 }));
													
		chain.AddAction(() => {
															state = State.NONE;
													  });

													 
		chain.AddAction(pOnComplete);
	}

	/// <summary>
	/// Clamps to the range -MAX to MIN, which is -30 to 0.
	/// </summary>
	private float ClampPosition(float pPosition)
	{
		pPosition = Mathf.Clamp(pPosition, -MAX, MIN);

		return pPosition;
	}

	private Vector3 ClampPosition(Vector3 pPosition)
	{
		pPosition.x = Mathf.Clamp(pPosition.x, -MAX, MIN);

		return pPosition;
	}

	private void UpdateCameraByPositionFloat(float pValue)
	{
		UpdateCameraByPosition(new Vector3(pValue, transform.position.y, transform.position.z));
	}

	/// <summary>
	/// The position's x sets yaw and pitch. For example, x = -30 gives yaw 15 and pitch 41.5, and
	/// x = 0 gives yaw 25 and pitch 40.
	/// </summary>
	private void UpdateCameraByPosition(Vector3 pPosition)
	{
		transform.position = _poi = pPosition;

		var yaw = 25f + _poi.x / 3.0f;
		var pitch = 40f - _poi.x / 20.0f;

		transform.eulerAngles = new Vector3(pitch, yaw, transform.eulerAngles.z);
	}

	public void AlignToBall()
	{
		// Align ends in NONE, and this callback restores INTERACT so dragging resumes.
		Align(ballPosition, .6f, () => {
			state = State.INTERACT;
		});
	}

	void Awake()
	{
		animation = new ArenaCameraAnimationHandler(gameObject.GetComponent<Animation>(), camera);

		// In the editor a mouse drag uses touchResistance 4 instead of 0.5.
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			touchResistance = 4f;
		}
	}

	void Update()
	{
		// The chain ticks before the lock check, so queued transitions still run while LockCamera
		// is set. Only animation updates and dragging stop.
		chain.Update();

		if(LockCamera)
			return;
		
		switch(state)
		{
		case State.NONE:
			break;
		case State.ANIMATION:
			animation.Update();
			break;
		case State.ALIGN:
			break;
		case State.INTERACT:
			if(!isPaused)
			{
				if(arenaInteraction.MouseDown)
				{
					// Clearing the chain lets a drag override any running align.
					chain.Clear();

					var position = transform.position;
					// The pan per frame is the drag delta × deltaTime × touchResistance.
					position.x += arenaInteraction.MouseDelta.x * Time.deltaTime * touchResistance;

					UpdateCameraByPosition(ClampPosition(position));
				}
			}
			break;
		}
	}
}
