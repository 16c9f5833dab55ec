/*
 * Shows the loading view while build scene 1 loads in the background, and activates that scene
 * only after the view has faded back out. Start queues the steps on a ChainReaction that Update
 * advances each frame, while Update also counts down the minimum display time and raises _booting
 * at Unity's 0.9 ready mark.
 */
using UnityEngine;
using System.Collections;
using RenvaTra.ChainReaction;

public class ApplicationLoader : MonoBehaviour {
	AsyncOperation _async;
	ViewManager _viewManager;
	bool _booting;
	ChainReaction _chain = new ChainReaction();

	float _delay = 1.6f;// seconds

	void Start(){
		_viewManager = GetComponent<ViewManager>();

		_chain.AddAction(() => _viewManager.AddToActiveViews<LoadingView>());
		_chain.AddAction(() => StartCoroutine(LoadBootAsync()));
		_chain.WaitUntil(() => !_viewManager.IsInTransition());
		_chain.WaitUntil(() => isLoaded);
		_chain.AddAction(() => _viewManager.RemoveAllActiveViews() );
		_chain.WaitUntil(() => !_viewManager.IsInTransition());
		_chain.AddAction(() => _async.allowSceneActivation = true);
	}
	
	/// <summary>
	/// Both conditions must hold: a load that is ready after 0.4 s still waits until the 1.6 s have
	/// run out.
	/// </summary>
	bool isLoaded => _delay <= 0 && _booting;
	
	IEnumerator LoadBootAsync() {
		
		_async = Application.LoadLevelAsync(1);
		_async.allowSceneActivation = false;
		yield return null;
	}
	
	void Update(){
		_chain.Update();

		_delay -= Time.deltaTime;
		
		if(_async != null && _viewManager != null){
			Debug.Log(string.Format("Loading {0}%",_async.progress));
			
			if(_async.progress >= 0.9f && !_booting){
				_booting = true;
			}
		}
	}
}
