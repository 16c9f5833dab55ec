/// <summary>
/// Clears the session's game on Begin and then immediately hands over to the state passed into the
/// constructor.
/// </summary>
public class ApplicationMatchCleanupState : ApplicationBaseState
{
    ApplicationBaseState _nextState;

    public ApplicationMatchCleanupState(ApplicationBaseState pState)
    {
        _nextState = pState;
    }

    public override void Begin()
    {
        session.ClearGame();

        ChangeState(_nextState);
    }
}
