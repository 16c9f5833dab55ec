namespace RenvaTra.ChainReaction
{
	/// <summary>
	/// A view's in or out transition as a chain event; the views create none.
	/// </summary>
	public class ViewTransitionChainEvent : ChainReactionEvent
	{
	}
}
