// Replacement for the Lean Touch input library (Lean.Touch), which is not served: the LeanTouch
// component turns the engine's touches (Input.touchCount/GetTouch, fed by the start program) into
// finger events, and a finger keeps snapshots of its positions for GetSnapshotScreenDelta.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        readonly List<(float time, Vector2 position)> snapshots = new List<(float, Vector2)>();
        public Vector2 ScreenPosition { get; private set; }

        internal void Record(Vector2 position)
        {
            ScreenPosition = position;
            snapshots.Add((Time.realtimeSinceStartup, position));
        }

        /// <summary>How far the finger moved on screen over the last deltaTime seconds.</summary>
        public Vector2 GetSnapshotScreenDelta(float deltaTime)
        {
            float since = Time.realtimeSinceStartup - deltaTime;
            Vector2 from = ScreenPosition;
            for (int i = snapshots.Count - 1; i >= 0 && snapshots[i].time >= since; i--) from = snapshots[i].position;
            return ScreenPosition - from;
        }
    }

    public class LeanTouch : MonoBehaviour
    {
        public static LeanTouch Instance { get; private set; }
        public static event Action<LeanFinger> OnFingerDown, OnFingerSet, OnFingerUp;

        /// <summary>Pixels a finger must move within TapThreshold seconds to count as a swipe.</summary>
        public float SwipeThreshold = 50f;
        public float TapThreshold = 0.2f;

        LeanFinger finger;

        void OnEnable() => Instance = this;

        void Update()
        {
            if (Input.touchCount == 0) return;
            UnityEngine.Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began || finger == null)
            {
                finger = new LeanFinger();
                finger.Record(touch.position);
                OnFingerDown?.Invoke(finger);
            }
            else finger.Record(touch.position);
            OnFingerSet?.Invoke(finger);
            if (touch.phase == TouchPhase.Ended)
            {
                var up = finger;
                finger = null;
                OnFingerUp?.Invoke(up);
            }
        }
    }
}
