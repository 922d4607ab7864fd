/*
 * Tints the last tapped object named "Cube" red. Each tap first paints the previously selected
 * cube back to a fixed blue, then stores the new one. The tap handler is added on enable and
 * removed only on destroy.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {

	GameObject cube;

	void OnEnable(){
		// Removing before adding keeps a single subscription when the component is enabled again.
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void Start(){
		cube = null;
	}

	void On_SimpleTap(Gesture gesture){
		if ( gesture.pickedObject != null && gesture.pickedObject.name == "Cube"){
			ResteColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}

	void ResteColor(){
		if ( cube != null){
			cube.GetComponent<Renderer>().material.color = new Color( 0.23529412f, 0.56078434f, 0.7882353f);
		}
	}

}
