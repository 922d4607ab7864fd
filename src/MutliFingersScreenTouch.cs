/*
 * Spawns a touchGameObject copy for each touch that begins without a picked object. The copy is
 * placed at the touch converted to a world point with depth 5, and its FingerTouch component gets
 * the finger index.
 */
using UnityEngine; 
using HedgehogTeam.EasyTouch;

public class MutliFingersScreenTouch : MonoBehaviour {
    public GameObject touchGameObject;

    void OnEnable() {
        EasyTouch.On_TouchStart -= On_TouchStartHandler;
        EasyTouch.On_TouchStart += On_TouchStartHandler;
    }

    void OnDestroy() {
        EasyTouch.On_TouchStart -= On_TouchStartHandler;
    }

    void On_TouchStartHandler(Gesture gesture) {
        // Touches that land on a pickable object spawn nothing.
        if (gesture.pickedObject == null) {
            Vector3 position = gesture.GetTouchToWorldPoint(5f);
            Instantiate<GameObject>(this.touchGameObject, position, Quaternion.identity).GetComponent<FingerTouch>().InitTouch(gesture.fingerIndex);
        }
    }
}
