/*
 * Names of animation events handed to an appearance's TriggerEvent, which passes them on as
 * Animator trigger names. Each string must therefore match a trigger parameter in the animator
 * controllers.
 */
using UnityEngine;

public class AvatarEvents
{
	public const string MOVE = "Move";
	public const string SHOOT = "Shoot";
	
	public const string PASS_SHORT = "PassShort";
	public const string PASS_LONG = "PassLong";
	
	public const string GOALIE_THROW_LEFT = "GoalieThrowLeft";
	public const string GOALIE_THROW_RIGHT = "GoalieThrowRight";
	
	public const string CHEERING_GOAL = "CheeringGoal";
	
	public const string CHEERING_TEAM = "CheeringTeam";
	public const string CHEERING_VOLT = "CheeringVolt";
	public const string CHEERING_JUMP = "CheeringJump";
	public const string CHEERING_TWIST = "CheeringTwist";
	
	public const string MOVE_TACKLE = "MoveTackle";
	/// <summary>
	/// Fall and CryBaby are the pair that Player.RecieveTackle picks between at random.
	/// </summary>
	public const string FALL = "Fall";
	public const string CRY_BABY = "CryBaby";
	
	public const string CHEERING_WINNER = "CheeringWinner";
	
	/// <summary>
	/// Spawn is the event Player.Show fires right after it activates its appearance.
	/// </summary>
	public const string SPAWN = "Spawn";
	public const string IMMEDIATE_SPAWN = "ImmediateSpawn";
	
	public const string GOALIE_IDLE = "GoalieIdle";
	
	public const string ABSOLVE = "Absolve";
	
	public const string DRIBBLE = "Dribble";
	
	public const string BLOCKER_REACT = "BlockerReact";
	
	public const string MOVE_BLOCKED = "MoveBlocked";
}
