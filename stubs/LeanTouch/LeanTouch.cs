// Stand-in for Lean Touch (namespace Lean): the LeanTouch component with the setting the game reads; no touch input ever arrives.
using UnityEngine;

namespace Lean
{
    public class LeanTouch : MonoBehaviour
    {
        static LeanTouch instance;

        public float HeldThreshold = 0.5f;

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
