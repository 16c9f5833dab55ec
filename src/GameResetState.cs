/*
 * A game state whose Begin does nothing, so entering it changes nothing.
 */
using RenvaTra.ApplicationStates;

public class GameResetState : GameBaseState 
{
	public GameResetState() {}

	public override void Begin()
	{
		
	}
}
