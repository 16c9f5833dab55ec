/*
 * The contracts of the application state machine: a state begins, is updated every frame and ends,
 * and asks for its successor through ChangeState, which the machine hands it. A dependency state
 * lists what must be loaded before it begins.
 */
using System;

namespace RenvaTra.ApplicationStates{
	public interface IApplicationState {
		Action<IApplicationState> ChangeState { get; set; }
		void Begin();
		void Update();
		void End();
	}

	public interface IApplicationDependencyState : IApplicationState {
		IDependency[] dependencies { get; }
		bool isDependenciesLoaded { get; }
	}

	/// <summary>
	/// Something a state needs loaded first. Load starts it, Update is called every frame until
	/// isLoaded reports true.
	/// </summary>
	public interface IDependency {
		void Load();
		void Update();
		bool isLoaded { get; }
	}

	public abstract class ApplicationState : IApplicationState {
		public Action<IApplicationState> ChangeState { get; set; }

		public abstract void Begin();
		public abstract void Update();
		public abstract void End();
	}

	public abstract class ApplicationDependencyState : ApplicationState, IApplicationDependencyState {
		public abstract IDependency[] dependencies { get; }

		/// <summary>
		/// True when every listed dependency reports loaded; a state with none is always loaded.
		/// </summary>
		public bool isDependenciesLoaded {
			get {
				foreach(IDependency dependency in dependencies){
					if(!dependency.isLoaded) return false;
				}
				return true;
			}
		}
	}

	/// <summary>
	/// Walks a dependency list: current is null before the first Next and after the last.
	/// </summary>
	public class DependencyIterator {
		IDependency[] _dependencies;
		int _index = -1;

		public DependencyIterator(IDependency[] pDependencies){
			_dependencies = pDependencies;
		}

		public IDependency current {
			get { return _index >= 0 && _index < _dependencies.Length ? _dependencies[_index] : null; }
		}

		public void Next(){
			if(_index < _dependencies.Length) _index++;
		}
	}
}
