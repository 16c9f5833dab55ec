/*
 * Routes a launch that has no ApplicationRunner through the boot scene, leaving in the static
 * scene field either the name of the launching scene or null. It always destroys its own object
 * afterwards.
 */
using UnityEngine;

public class ApplicationPortal : MonoBehaviour {
	public Behaviour behaviour;
	
	public enum Behaviour{
		NORMAL,DIRECT,NONE
	}
	
	public static string scene = "Boot Scene";
	
	ApplicationRunner runner{
		get{
			return FindObjectOfType<ApplicationRunner>();
		}
	}
	
	void Start(){
		if(runner == null){
			switch(behaviour){
			case Behaviour.NONE:{
				scene = null;
				break;
			}
			case Behaviour.DIRECT:{
				scene = Application.loadedLevelName;
				Application.LoadLevel("Boot Scene");
				break;
			}
			case Behaviour.NORMAL:{
				scene = null;
				Application.LoadLevel("Boot Scene");
				break;
			}
			}
		}
		
		Dispose ();
	}
	
	void Dispose(){
		Destroy (gameObject);
	}
}
