using UnityEngine;

namespace RenvaTra.ChainReaction
{
	/// <summary>
	/// Plays one clip on each of a view's animations and completes when none of them plays.
	/// </summary>
	public class ViewTransitionChainEvent : ChainReactionEvent
	{
		public ViewTransitionChainEvent(Animation[] pComponents, string pClip)
		{
			OnBegin = () => {
				foreach(Animation a in pComponents) a.Play(pClip);
			};
			OnCheckComplete = () => System.Array.TrueForAll(pComponents, a => !a.isPlaying);
		}
	}
}
