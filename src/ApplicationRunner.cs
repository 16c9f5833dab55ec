/*
 * Creates the session and state machine once and keeps them across scene loads, then updates the
 * machine and the store each frame.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;

public class ApplicationRunner : MonoBehaviour {
	ApplicationSession _session;
	ApplicationStateMachine _statemachine;
	
	#region Unity Scripts
	void Start(){
		// Passing the component keeps its whole GameObject across loads.
		DontDestroyOnLoad(this);
		
		_session = new ApplicationSession();
		//load configurations
		_session.Load();

		_session.store = new UnibillStore();
		// Read through a delegate, so the store sees whichever view manager the session holds at
		// call time.
		_session.store.FindViewManager = () =>{
			return _session.viewmanager;
		};

		_session.store.GetText = ApplicationGlobalizer.GetString;
		
		_statemachine = new ApplicationStateMachine();
		_statemachine.OnVerify = (IApplicationState pState) => {
			// Every state the machine receives must derive from ApplicationBaseState or this cast
			// throws, and each one is given this session.
			ApplicationBaseState state = (ApplicationBaseState)pState;
			state.session = _session;
			return state;
		};
		
		_statemachine.CreateLoadState = (IApplicationDependencyState pState) => {
			return new ApplicationLoadingState(pState)
			{
				session = _session
			};
		};
		_statemachine.ChangeState(new ApplicationBootState());
	}
	
	void Update(){
		if(_statemachine != null){
			_statemachine.Update();
		}
		
		if(_session.store != null){
			_session.store.Update();
		}
       
		if(Input.GetKeyDown(KeyCode.E)){
			_session.ChangeLanguage(ApplicationLanguages.Languages.ENGLISH);
		}
		
		if(Input.GetKeyDown(KeyCode.C)){
			_session.ChangeLanguage(ApplicationLanguages.Languages.CHINESE);
		}
	}
	#endregion
}
