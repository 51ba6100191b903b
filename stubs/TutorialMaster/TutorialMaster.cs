// Stand-in for Tutorial Master (TutorialMasterScript and the HardCodeLab.TutorialMaster tutorial/frame/data API): tutorials of frames, played one at a time, with completion kept in PlayerPrefs.
#pragma warning disable CS8981 // Tutorial Master names its API classes in lower case
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TutorialMasterScript : MonoBehaviour
{
    [Serializable]
    public class frameClass
    {
        public string name = "";
        public GameObject targetObject;
        public bool detectClicksFromChildren = true;
    }

    [Serializable]
    public class tutorialClass
    {
        public string name = "";
        public List<frameClass> myFrames = new List<frameClass>();
        public bool isComplete;
        public bool inProgress;
    }

    public List<tutorialClass> myTutorials = new List<tutorialClass>();

    // The frame being shown (null when no tutorial plays).
    [NonSerialized] public frameClass frame_data;

    // Raised when a tutorial starts, when it ends (stopped or past its last frame) and when a frame starts.
    public UnityEvent OnTutorialStart = new UnityEvent();
    public UnityEvent OnTutorialEnd = new UnityEvent();
    public UnityEvent OnFrameStart = new UnityEvent();

    // Takes over as the scene's script and loads the completion it saved in PlayerPrefs.
    protected virtual void Awake()
    {
        HardCodeLab.TutorialMaster.tutorial.Attach(this);
        HardCodeLab.TutorialMaster.data.AssignData();
    }
}

namespace HardCodeLab.TutorialMaster
{
    public static class tutorial
    {
        static TutorialMasterScript script;

        // The scene's TutorialMasterScript (found among live objects when not set).
        public static TutorialMasterScript tmObject
        {
            get { if (script == null) script = UnityEngine.Object.FindObjectOfType<TutorialMasterScript>(true); return script; }
            set { script = value; }
        }

        public static int id { get; private set; }
        public static bool isPlaying { get; private set; }

        // A scene's script takes over from the one of an unloaded scene: what that one played is gone with it.
        internal static void Attach(TutorialMasterScript tm)
        {
            if (ReferenceEquals(script, tm)) return;
            script = tm;
            isPlaying = false;
            id = 0;
            frame.SetFrame(-1);
        }

        public static void Start(int tutorialId) { Start(tutorialId, false); }
        public static void Start(int tutorialId, bool fromSavedFrame)
        {
            var tm = tmObject;
            if (tm == null || tutorialId < 0 || tutorialId >= tm.myTutorials.Count) return;
            if (isPlaying) Stop();
            id = tutorialId;
            isPlaying = true;
            var t = tm.myTutorials[id];
            t.inProgress = true;
            frame.SetFrame(0);
            tm.OnTutorialStart.Invoke();
            tm.OnFrameStart.Invoke();
        }

        // Leaves the tutorial being played without recording anything.
        internal static void Abort()
        {
            if (!isPlaying) return;
            isPlaying = false;
            frame.SetFrame(-1);
            var tm = tmObject;
            if (tm != null && id < tm.myTutorials.Count) tm.myTutorials[id].inProgress = false;
        }

        // Ends the tutorial being played and records it as complete.
        public static void Stop()
        {
            if (!isPlaying) return;
            var tm = tmObject;
            isPlaying = false;
            frame.SetFrame(-1);
            if (tm == null) return;
            if (id < tm.myTutorials.Count)
            {
                tm.myTutorials[id].inProgress = false;
                tm.myTutorials[id].isComplete = true;
            }
            data.UpdatePlayerPrefs();
            tm.OnTutorialEnd.Invoke();
        }
    }

    public static class frame
    {
        public static int id { get; private set; }

        internal static void SetFrame(int frameId)
        {
            id = Math.Max(frameId, 0);
            var tm = tutorial.tmObject;
            if (tm == null) return;
            var frames = frameId < 0 || !tutorial.isPlaying ? null : tm.myTutorials[tutorial.id].myFrames;
            tm.frame_data = frames != null && frameId < frames.Count ? frames[frameId] : null;
        }

        public static void Next() { Goto(id + 1); }
        public static void Prev() { if (id > 0) Goto(id - 1); }

        // Shows the given frame; going past the last frame ends the tutorial.
        public static void Goto(int frameId)
        {
            if (!tutorial.isPlaying || frameId < 0) return;
            var frames = tutorial.tmObject.myTutorials[tutorial.id].myFrames;
            if (frameId >= frames.Count) { tutorial.Stop(); return; }
            SetFrame(frameId);
            tutorial.tmObject.OnFrameStart.Invoke();
        }
    }

    public static class data
    {
        const string KeyPrefix = "TM_Tutorial_";

        // Number of completed tutorials.
        public static int tutorialsCompleted
        {
            get
            {
                var tm = tutorial.tmObject;
                if (tm == null) return 0;
                int n = 0;
                foreach (var t in tm.myTutorials) if (t.isComplete) n++;
                return n;
            }
        }

        public static void UpdatePlayerPrefs()
        {
            var tm = tutorial.tmObject;
            if (tm == null) return;
            for (int i = 0; i < tm.myTutorials.Count; i++) PlayerPrefs.SetInt(KeyPrefix + i, tm.myTutorials[i].isComplete ? 1 : 0);
        }

        public static void AssignData()
        {
            var tm = tutorial.tmObject;
            if (tm == null) return;
            for (int i = 0; i < tm.myTutorials.Count; i++) tm.myTutorials[i].isComplete = PlayerPrefs.GetInt(KeyPrefix + i, 0) == 1;
        }

        public static void Reset()
        {
            tutorial.Abort();
            var tm = tutorial.tmObject;
            if (tm == null) return;
            for (int i = 0; i < tm.myTutorials.Count; i++)
            {
                tm.myTutorials[i].isComplete = false;
                tm.myTutorials[i].inProgress = false;
                PlayerPrefs.DeleteKey(KeyPrefix + i);
            }
        }
    }
}
