/*
 * Base for screens shown through a camera and animated with an in and an out sequence player. Hide
 * and Show jump straight to the hidden or shown pose. TransitionIn and TransitionOut play a
 * sequence, report a transitioning state meanwhile, and settle in SHOWING or HIDING when it ends.
 * Validation must run first, because it finds the sequence players.
 */
using System;
using Hello;
using Hello.Validation;
using UnityEngine;
using CalmefenSequences;
using RenvaTra.ChainReaction;

public abstract class View : ValidatableGUIElement {
	
	public AudioClip music;
	public bool stopMusic;
	
	public float musicVolume = 1.0f;
	
	public enum State{
		TRANSITIONING_IN,TRANSITIONING_OUT,SHOWING,HIDING
	}
	
	[HideInInspector]
	public State state;
	
	tk2dUICamera _cameraInstance;
	
	protected bool inited;

	[HideInInspector][SerializeField]
	public CalmefenSequencePlayer inSequencePlayer{
		get;
		private set;
	}
	
	[HideInInspector][SerializeField]
	public CalmefenSequencePlayer outSequencePlayer{
		get;
		private set;
	}
	
	ChainReaction _chainReaction = new ChainReaction();
	
	#region Abstract members
	protected abstract void OnValidateGUIElement(ValidationResultHandler pResultHandler);
	protected abstract void OnViewEnabled ();
	protected abstract void OnViewDisabled ();
	#endregion
	
	protected override void OnValidateComponent (ValidationResultHandler pResultHandler){
		inSequencePlayer = ValidateCalmefenSequencePlayer("In");
		outSequencePlayer = ValidateCalmefenSequencePlayer("Out");
		
		OnValidateGUIElement(pResultHandler);
	}
	
	protected void Init(){
		inited = true;
	}
	
	public tk2dUICamera uiCamera{
		get{
			if(_cameraInstance == null){
				_cameraInstance = GetComponent<tk2dUICamera>();
			}
			return _cameraInstance;
		}
	}
	
	public string viewName {
		get {
			return GetType().Name;
		}
	}
	
	protected bool visible{
		get{
			return camera.enabled;
		}
		// OnViewEnabled and OnViewDisabled fire only when the camera state actually changes.
		set{
			bool prev = camera.enabled;
			camera.enabled = value;
			
			if(value != prev){
				if(value)
					OnViewEnabled();
				else
					OnViewDisabled();
			}
		}
	}
	
	protected bool inputEnabled{
		get{
			// Without a tk2dUICamera, input counts as off and setting it does nothing.
			return uiCamera != null ? uiCamera.enabled : false;
		}
		set{
			if(uiCamera != null)
				uiCamera.enabled = value;
		}
	}
	
	protected ViewTransitionChainEvent CreateInTransition(Animation[] pComponents){
		return null;
	}
	
	protected ViewTransitionChainEvent CreateOutTransition(Animation[] pComponents){
		return null;
	}
	

	public void Hide (){
		if(!inited) Init();
		
		state = State.HIDING;

		// Sampling the in sequence at its start and the out sequence at its end leaves both at
		// their hidden pose.
		inSequencePlayer.SampleStart();
		outSequencePlayer.SampleEnd();
		visible = false;
		inputEnabled = false;

		gameObject.SetActive(false);
	}
	
	public virtual void TransitionOut (Action pOnComplete = null){
		if(!inited) Init();
		
		inputEnabled = false;
		// Input is cut first and the camera stays on while the out sequence plays, so the view is
		// seen leaving but can't be used; the callback runs before the object is deactivated.
		visible = true;
		state = State.TRANSITIONING_OUT;
		
		inSequencePlayer.Stop();
		outSequencePlayer.Play(() => {
			visible = false;
			state = State.HIDING;

			if(pOnComplete != null)
				pOnComplete();

			gameObject.SetActive(false);
		});
	}

	void PlayMusic(){
	}

	public void Show (){
		if(!inited) Init();

		gameObject.SetActive(true);

		state = State.SHOWING;
		outSequencePlayer.SampleStart();
		inSequencePlayer.SampleEnd();
		visible = true;
		inputEnabled = true;

		PlayMusic();
	}
	
	public virtual void TransitionIn (Action pOnComplete = null){
		// A view that is already shown returns here without calling pOnComplete.
		if(state == State.SHOWING) return;
		
		if(!inited) Init();

		gameObject.SetActive(true);

		state = State.TRANSITIONING_IN;
		// Input is enabled as the sequence starts, not when it finishes.
		inputEnabled = true;
		visible = true;
		outSequencePlayer.Stop();
		inSequencePlayer.SampleStart();
		inSequencePlayer.Play(() => {
				state = State.SHOWING;

				if(pOnComplete != null)
					pOnComplete();
		});

		PlayMusic();
	}
	
	protected virtual void Update(){
		_chainReaction.Update();
		
		if(state != State.HIDING){
			UpdateView();
		}
	}
	
	protected virtual void UpdateView(){
	}
}
