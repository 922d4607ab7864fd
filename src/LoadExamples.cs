/*
 * Loads the named scene in place of the current one, for UI callbacks.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;
using UnityEngine.SceneManagement;

public class LoadExamples : MonoBehaviour {

	public void LoadExample( string level){
		SceneManager.LoadScene( level);
	}
}
