/*
 * Base for game states: it holds the shared GameSession and gives empty Begin, End, Update and
 * gizmo hooks to override.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ApplicationStates;

public class GameBaseState : ApplicationState 
{
	public GameSession session { get; set; }
	
	public override void Begin () {}
	public override void End() {}
	public override void Update() {}
	
	public virtual void OnDrawGizmos() {}
}
