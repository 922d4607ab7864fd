// Stand-in for the EasyTouch package: the EasyTouch events and settings that the samples use (the host
// raises a touch with RaiseSimpleTap/RaiseTouchStart), the ETCJoystick that moves a transform while its
// host-set stick is off centre, and the samples' FingerTouch marker.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickedObject;
        public int fingerIndex;
        public Vector2 position;

        /// <summary>The touch's screen point at the given depth from Camera.main.</summary>
        public Vector3 GetTouchToWorldPoint(float z) => Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    public static class EasyTouch
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void TouchStartHandler(Gesture gesture);
        public static event SimpleTapHandler On_SimpleTap;
        public static event TouchStartHandler On_TouchStart;

        public static readonly List<Camera> touchCameras = new List<Camera>();
        static bool autoSelect = true, autoUpdate;
        static LayerMask pickable3D = 1;

        public static void AddCamera(Camera cam, bool guiCam = false)
        {
            if (!touchCameras.Contains(cam)) touchCameras.Add(cam);
        }
        public static void RemoveCamera(Camera cam) => touchCameras.Remove(cam);
        public static void SetEnableAutoSelect(bool enable) => autoSelect = enable;
        public static bool GetEnableAutoSelect() => autoSelect;
        public static void SetAutoUpdatePickedObject(bool value) => autoUpdate = value;
        public static bool GetAutoUpdatePickedObject() => autoUpdate;
        public static void Set3DPickableLayer(LayerMask mask) => pickable3D = mask;
        public static LayerMask Get3DPickableLayer() => pickable3D;

        public static void RaiseSimpleTap(Gesture gesture) => On_SimpleTap?.Invoke(gesture);
        public static void RaiseTouchStart(Gesture gesture) => On_TouchStart?.Invoke(gesture);

        internal static void ResetAll()
        {
            On_SimpleTap = null; On_TouchStart = null;
            touchCameras.Clear();
            autoSelect = true; autoUpdate = false; pickable3D = 1;
        }
    }
}

/// <summary>While activated and its stick (set by the host) is off centre, moves and turns directTransform
/// on the ground plane at tmSpeed units a second; onMoveStart/onMoveEnd fire when moving starts and stops.</summary>
public class ETCJoystick : MonoBehaviour
{
    public float tmSpeed = 4;
    public bool activated = true;
    public Transform directTransform;
    public Vector2 stick;
    public UnityEvent onMoveStart = new UnityEvent(), onMoveEnd = new UnityEvent();
    bool moving;

    void Update()
    {
        bool move = activated && stick != Vector2.zero;
        if (move != moving)
        {
            moving = move;
            (move ? onMoveStart : onMoveEnd).Invoke();
        }
        if (!move || directTransform == null) return;
        Vector3 dir = new Vector3(stick.x, 0, stick.y).normalized;
        directTransform.position += dir * tmSpeed * Time.deltaTime;
        directTransform.LookAt(directTransform.position + dir);
    }
}

/// <summary>The samples' finger marker: keeps the index of the finger that spawned it.</summary>
public class FingerTouch : MonoBehaviour
{
    public int fingerId = -1;
    public void InitTouch(int ind) => fingerId = ind;
}
