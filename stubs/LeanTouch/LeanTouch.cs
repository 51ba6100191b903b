// Stand-in for Lean Touch (namespace Lean): the LeanTouch component with its settings; no touch input ever arrives, so there are never fingers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        public int Index;
        public float Age;
        public bool Set, LastSet, Tap, Swipe, Held;
        public int TapCount;
        public Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;
        public bool IsActive { get { return Set || LastSet; } }
        public Vector2 ScreenDelta { get { return ScreenPosition - LastScreenPosition; } }
    }

    public class LeanTouch : MonoBehaviour
    {
        static LeanTouch instance;
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerDown, OnFingerSet, OnFingerUp, OnFingerTap, OnFingerSwipe, OnFingerHeldDown, OnFingerHeldSet, OnFingerHeldUp;
        public static event Action<List<LeanFinger>> OnGesture;

        public float TapThreshold = 0.2f;
        public float SwipeThreshold = 50f;
        public float HeldThreshold = 0.5f;
        public int ReferenceDpi = 200;

        // The live LeanTouch; one is made (kept across scene loads) when none exists.
        public static LeanTouch Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<LeanTouch>(true);
                if (instance == null)
                {
                    var go = new GameObject("LeanTouch");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LeanTouch>();
                }
                return instance;
            }
        }

        protected virtual void OnEnable() { if (instance == null) instance = this; }
        protected virtual void OnDisable() { if (instance == this) instance = null; }
    }
}
