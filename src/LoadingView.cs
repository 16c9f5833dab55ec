/*
 * Turns a spinner child at 45 degrees per second about the z axis, and View.Update calls this only
 * while the view is not hidden.
 */
using UnityEngine;
using Hello;
using Hello.Validation;
using RenvaTra.ChainReaction;

public class LoadingView : View {
	
	Transform _spinner;
	
	protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler){
		_spinner = GetElement<Transform>("*/Spinner");
	}
	
	protected override void OnViewEnabled(){
	}
	
	protected override void OnViewDisabled(){
	}
	
	protected override void UpdateView(){
		_spinner.Rotate(Vector3.forward, -45 * Time.deltaTime);
	}
	
	public void Dispose(){
		Destroy(gameObject);
	}
}
