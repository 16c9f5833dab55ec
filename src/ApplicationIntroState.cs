/*
 * Declares an application state that adds nothing to the base state's behaviour.
 */
using RenvaTra.ApplicationStates;

public class ApplicationIntroState : ApplicationBaseState
{
}
