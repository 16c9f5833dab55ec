/*
 * Controls the scene's arena visuals. OnValidation resolves the trophy, arena and extras objects
 * by path, and Start hides the trophies and shows the first arena. The trophy and display-player
 * methods drive animators. Trophy show and hide steps go into a private chain that Update advances
 * each frame.
 */
using RenvaTra.InCommon;
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.ProgrammableValidation;

public class Arena : PVMonobehaviour
{
    private Animator[] trophies;
    private GameObject extras;
    private Transform[] arenas;

    public TeamSettings defaultTeam;

    public ArenaCamera arenaCamera { get; set; }

    private Animator _currentTrophy;

    private RenvaTra.ChainReaction.ChainReaction _chain = new RenvaTra.ChainReaction.ChainReaction();

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        this.trophies = new Animator[] { GetElement<Animator>("*/Trophies/Trophy-1"), GetElement<Animator>("*/Trophies/Trophy-2") };
        this.arenas = new Transform[] { GetElement<Transform>("*/ArenaAssets/Arena-1"), GetElement<Transform>("*/ArenaAssets/Arena-2") };
        this.extras = GetElement<Transform>("*/Extras").gameObject;
    }

    protected void Start()
    {
        // Start iterates trophies, which only OnValidation assigns.
        arenaCamera = GameObject.FindObjectOfType<ArenaCamera>();

        foreach (var trophy in trophies)
        {
            trophy.gameObject.SetActive(false);
        }
        
        ShowArena(0);
    }

    /// <summary>
    /// Activates only arenas[pIndex] and deactivates the rest; pIndex must be 0 or 1, since the
    /// array holds two entries.
    /// </summary>
    public void ShowArena(int pIndex)
    {
        foreach (var boardArena in arenas)
        {
            if(arenas[pIndex] == boardArena)
            {
                boardArena.gameObject.SetActive(true);
                continue;
            }
            boardArena.gameObject.SetActive(false);
        }
    }

    public void ShowTrophy(int pIndex)
    {
        _currentTrophy = trophies[pIndex];
        // Clearing drops any pending hide steps, so if this runs during a hide delay, the previous
        // trophy's queued deactivation never runs.
        _chain.Clear();
        _chain.AddAction(() => _currentTrophy.gameObject.SetActive(true));
        _chain.AddAction(() => _currentTrophy.SetTrigger("SHOW"));
    }

    public void HideTrophy(float pDelay = 1.5f)
    {
        // Triggers HIDE, waits pDelay seconds (1.5 by default), then deactivates the trophy and
        // forgets it. The lambdas read _currentTrophy when they run, not when they are queued.
        if(_currentTrophy != null)
        {
            _chain.Clear();
            _chain.AddAction(() => _currentTrophy.SetTrigger("HIDE"));
            _chain.AddDelay(pDelay);
            _chain.AddAction(() => _currentTrophy.gameObject.SetActive(false));
            _chain.AddAction(() => _currentTrophy = null);
        }
    }

    public void ShowDisplayPlayers()
    {
        if(defaultTeam != null)
        {
            var teamMaterials = PRDatabase.GetFirstAttribute<TeamMaterials>();
            
            teamMaterials.SetHomeTeamColors(defaultTeam);
        }

        if(extras != null)
        {
            // Extras are activated before the animators are collected, because
            // GetComponentsInChildren skips inactive objects by default.
            DisplayPlayersSetActive(true);
            var animators = extras.GetComponentsInChildren<Animator>();
            foreach(var animator in animators)
            {
                if(animator != null)
                {
                    animator.SetTrigger(AvatarEvents.IMMEDIATE_SPAWN);                    
                }
            }
        }
    }

    public void HideDisplayPlayers()
    {
        if(extras != null)
        {
            var animators = extras.GetComponentsInChildren<Animator>();
            foreach(var animator in animators)
            {
                if(animator != null)
                {
                    // Only the animators are triggered; the extras object stays active.
                    animator.SetTrigger(AvatarEvents.ABSOLVE);
                }
            }
        }
    }

    public void DisplayPlayersSetActive(bool value)
    {
        if(extras != null && extras.activeSelf != value)
        {
            extras.SetActive(value);
        }
    }
	private void Update () 
    {
        _chain.Update();
	}
}
