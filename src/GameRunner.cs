/*
 * Runs one match. Setup fills the shared GameSession and creates a state machine that hands that
 * session to each state. Play stores the result callbacks and enters GameSetupState, and Update
 * advances the machine unless paused. Setup must come before Play, which uses the machine Setup
 * creates. Clear disposes the session's actors and destroys this object.
 */
using System;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.ApplicationStates;

[RequireComponent(typeof (ValidationComponent))]
public class GameRunner : PVMonobehaviour
{
    public Arena arena { get; set; }
    public ArenaCamera arenaCamera { get; set; }
    public GameSettings settings;

    private GameSession _session = new GameSession();

    private ApplicationStateMachine _statemachine;

    private bool _isPaused = false;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        this.GetElement<Ball>("*/Level/Ball");
    }
	
	private void Start ()
	{
	    
	}

    public void Clear()
    {
        // Disposes players, interaction, ball, opponents and goalkeeper, so all of them must be
        // filled in by the time Clear runs.
        foreach (var player in _session.players)
        {
            player.Dispose();
        }
        _session.interaction.Destroy();
        _session.ball.Dispose();
        foreach (var opponent in _session.opponents)
        {
            opponent.Dispose();
        }
        _session.goalkeeper.Dispose();
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public GameSession Setup()
    {
        _session.root = this.gameObject;
        _session.arena = this.arena;

        _session.camera = GameObject.FindObjectOfType<ArenaCamera>();

        _session.interaction = new GameInteraction();

        _statemachine = new ApplicationStateMachine();
        // Each state entering the machine is cast to GameBaseState and given the session; any
        // other state type throws InvalidCastException here.
        _statemachine.OnVerify = pState =>
        {
            var state = (GameBaseState)pState;
            state.session = _session;
            return pState;
        };

        return _session;
    }

    public void Play(System.Action pOnSuccess, System.Action pOnFail, System.Action<int> pOnStep, System.Action pOnScore, System.Action<bool> pOnChangeInteraction)
    {
        _session.OnGameSuccess  = pOnSuccess;
        _session.OnGameFail = pOnFail;
        _session.OnGameStep = pOnStep;
        _session.OnGameScore = pOnScore;
        _session.OnGameChangeInteraction = pOnChangeInteraction;
        _statemachine.ChangeState(new GameSetupState());
    }

    public void UseSuperShot()
    {
        _session.isExecutingSuperShot = true;
    }

    private void Update()
    {
        // While paused, the state machine gets no Update calls; Pause and Resume only flip this
        // flag.
        if(_isPaused)
        {
            return;
        }

        if(_statemachine != null)
        {
            _statemachine.Update();
        }
    }

    private System.Action StateDrawGizmos;
    
    void OnDrawGizmos()
    {
        if (_session != null)
        {
            _session.DrawGizmos();
        }

        if (_statemachine != null)
        {
            // Also lets the current state draw its own gizmos.
            var state = (GameBaseState) _statemachine.currentState;
            if (state != null)
            {
                state.OnDrawGizmos();
            }
        }
    }

    public void Pause()
    {
        _isPaused = true;
    }

    public void Resume()
    {
        _isPaused = false;
    }
}
