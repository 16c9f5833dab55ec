using UnityEngine;

/// <summary>
/// Opens the music in the store; it shows only while the device can reach it.
/// </summary>
public class ExternalMusicButton : SimpleButton
{
	public void UpdateVisability()
	{
		gameObject.SetActive(Application.internetReachability != NetworkReachability.NotReachable);
	}
}
