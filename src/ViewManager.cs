/*
 * Keeps the set of views that should be visible and turns changes to that set into transitions.
 * Add and remove calls only edit ActiveViews and raise flags, and Update then starts hiding every
 * inactive view at once. It starts showing the active ones only when no view is transitioning, so
 * old screens finish leaving before new ones enter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Hello;
using Hello.Validation;
using CalmefenSequences;

public class ViewManager : MonoBehaviour {
	
	public View[] views;
	public HashSet<View> ActiveViews = new HashSet<View>();
	bool hasViewsToShow,hasViewsToHide;
	public bool enabled = true;
	
	/// <summary>
	/// Matches the exact runtime type, whereas GetView&lt;T&gt; also accepts subclasses; both
	/// return the first match, which is why InitViews reports duplicate types.
	/// </summary>
	public View GetView(Type type){
		return views.Find(p => p.GetType() == type);
	}
	
	public T GetView<T>() where T : View{
		return (T)views.Find(p => p is T);
	}
	
	[ContextMenu("Spread out Views")]
	void SpreadViews(){
		View[] childViews = GetComponentsInChildren<View>();
		
		if(childViews.Length == 0) return;
		
		View v = childViews[0];
		
		if(v == null) return;
		
		tk2dCamera cam = v.GetComponent<tk2dCamera>();
		
		// Lays the views on a near-square grid spaced three screen sizes apart: 5 views give width
		// 3, so they fill columns 0-2 of row 0, then columns 0-1 of row 1.
		int width = Mathf.CeilToInt(Mathf.Sqrt(childViews.Length));
		int c = 0, r = 0;
		
		for(int i = 0; i < childViews.Length; i++){
			Vector3 p = new Vector3(c * cam.nativeResolutionWidth * 3, - r * cam.nativeResolutionHeight * 3,0);
			Debug.Log("Placing " + childViews[i].name + " at " + p + "(c: " + c + " r:" + r + ")");
			childViews[i].transform.position = p;

			c++;
			if(c >= width){
				c = 0;
				r++;
			}
		}
	}
	
	public void RemoveAllActiveViews(){
		ActiveViews.Clear();
		BeginTransitionActiveViews();
	}
	
	public T AddToActiveViews<T>() where T : View{
		T view = this.GetView<T>();
		ActiveViews.Add(view);
		BeginTransitionActiveViews();
		return view;
	}
	
	public T RemoveFromActiveViews<T>() where T : View{
		T view = this.GetView<T>();
		ActiveViews.Remove(view);
		BeginTransitionActiveViews();
		return view;
	}
	
	/// <summary>
	/// Only flags the work for Update, and the loop stops early once both flags are set.
	/// </summary>
	public void BeginTransitionActiveViews(){
		for(int i = 0; i < views.Length; i++){
			if(hasViewsToHide && hasViewsToShow){
				return;
			}
			
			if(ActiveViews.Contains(views[i])){
				hasViewsToShow = true;
			}
			else
			{
				hasViewsToHide = true;
			}
		}
	}
	
	void Update(){
		
		if(hasViewsToHide){
			hasViewsToHide = false;
			
			for(int i = 0; i < views.Length; i++){
				View v = views[i];
				
				if(!ActiveViews.Contains(v)){
					TransitionOut(v);
				}
			}
		}
		
		if(hasViewsToShow && !IsInTransition()){
			hasViewsToShow = false;
			
			foreach(View v in ActiveViews){
				TransitionIn(v);
			}
		}
	}
	
	public void TransitionIn(View v){
		if(v.state == View.State.HIDING || v.state == View.State.TRANSITIONING_OUT){
			v.TransitionIn();
		}
	}
	
	public void TransitionOut(View v){
		if(v.state == View.State.SHOWING || v.state == View.State.TRANSITIONING_IN){
			v.TransitionOut();
		}
	}
	
	/// <summary>
	/// True while any view is in either transitioning state; ApplicationLoader and Update both wait
	/// on this before showing views.
	/// </summary>
	public bool IsInTransition(){
		for(int i = 0; i < views.Length; i++){
			View v = views[i];
			
			if(v.state == View.State.TRANSITIONING_IN ||
			   v.state == View.State.TRANSITIONING_OUT){
				return true;
			}
		}
		
		return false;
	}
	
	protected void InitViews(){
		views = GetComponentsInChildren<View>();
		
		HashSet<Type> viewTypes = new HashSet<Type>();
		for(int i = 0; i < views.Length; i++){
			Type viewType = views[i].GetType();
			if(viewTypes.Contains(viewType)) 
				Debug.LogError("Duplicate view types." + viewType + " " + views[i]);
			else
				viewTypes.Add(viewType);
							
			// Validation runs before Hide because Hide uses the sequence players that validation
			// assigns.
			views[i].Validate();
			views[i].Hide();
		}
		
		tk2dUIManager.Instance.enabled = enabled;
	}
	
	internal virtual void Start () {
		InitViews();
	}
}
