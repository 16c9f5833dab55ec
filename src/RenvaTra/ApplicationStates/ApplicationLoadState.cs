/*
 * Loads the dependencies of a target state one at a time and then switches to that state. Begin
 * loads the first, Update polls until it reports loaded, and when none remain Complete calls
 * ChangeState.
 */
using UnityEngine;

namespace RenvaTra.ApplicationStates{
	public class ApplicationLoadState : ApplicationState {
		protected IApplicationDependencyState _nextState;
		protected DependencyIterator _dependencies;
		
		public ApplicationLoadState(IApplicationDependencyState pState){
			_nextState = pState;
			_dependencies = new DependencyIterator(pState.dependencies);
		}
		
		public override void Begin () {
			Next();
		}
		
		public override void End () {
			_dependencies = null;
			_nextState = null;
		}
		
		public override void Update () {
			if(_dependencies.current != null){
				if(_dependencies.current.isLoaded){
					Next ();
				}
				else{
					_dependencies.current.Update();
				}
			}
		}
		
		/// <summary>
		/// Advances the iterator before reading current, so Begin's call reaches the first
		/// dependency, and an empty list completes at once.
		/// </summary>
		void Next(){
			_dependencies.Next();
			if(_dependencies.current != null){
				_dependencies.current.Load();
			}
			else{
				Complete();
			}
		}
		
		protected virtual void Complete(){
			ChangeState(_nextState);
		}
	}
}
