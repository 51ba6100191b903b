/*
 * Lazily created singleton that points out patients with a given thought. It places pooled thought
 * bubbles and moves the camera from one to the next. Init must run before ShowThoughtBubbles,
 * because the pool and the active list are created there. Showing the same type again only moves
 * the camera to the next bubble, while a different type first returns the current bubbles to the
 * pool. Init, ShowThoughtBubbles, HideThoughtBubbles and ClearThoughtBubbles return at once in
 * testing mode.
 */
using System;
using System.Collections.Generic;
using WorldUI;

public class PatientThoughtDisplayManager
{

    private static PatientThoughtDisplayManager instance;
    public static PatientThoughtDisplayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PatientThoughtDisplayManager();
            }
            return instance;
        }
    }

    private List<ThoughtBubble> activeBubbles;
    /// <summary>
    /// Index into activeBubbles of the bubble the camera is over. It is reset to 0 on hide.
    /// </summary>
    private int centeredBubble;
    private ThoughtType selectedThoughtType;
    private MonoPoolWrapper<ThoughtBubble> ThoughtBubbles;

    public void Init()
    {
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }

        // The two pool callbacks both move the bubble under the shared bubbles parent and differ
        // only in the active state they set.
        Action<ThoughtBubble> fetchActionExit = (target) =>
        {
            target.gameObject.SetActive(false);
            target.transform.SetParent(GameController.Instance.ThoughtBubblesParent.transform);
        };
        Action<ThoughtBubble> fetchActionEnter = (target) =>
        {
            target.gameObject.SetActive(true);
            target.transform.SetParent(GameController.Instance.ThoughtBubblesParent.transform);
        };
        ThoughtBubbles = new MonoPoolWrapper<ThoughtBubble>(ResourcesManager.Instance.ThoughtBubblePrefab, 15, fetchActionExit, fetchActionEnter, null);

        activeBubbles = new List<ThoughtBubble>();
    }

    public void ShowThoughtBubbles(ThoughtType thoughtType)
    {
        if (thoughtType == ThoughtType.None)
        {
            return;
        }
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }
        // Choosing the same thought type again cycles between the bubbles without rebuilding them.
        if (thoughtType == selectedThoughtType)
        {
            GoToNextThoughtBubble();
            return;
        }

        HideThoughtBubbles();

        List<PatientThought> thoughtList = PatientThoughtManager.Instance.GetPatientThoughtsOfType(thoughtType);
        if (thoughtList == null)
        {
            // Because the old bubbles were already hidden, a null list leaves nothing shown and
            // selectedThoughtType at None.
            return;
        }
        for (int i = 0; i < thoughtList.Count; i++)
        {
            // Only thoughts whose ShouldShowAlert returns true get a bubble.
            if (thoughtList[i].ShouldShowAlert())
            {
                ThoughtBubble bubble = ThoughtBubbles.GetObjectFromPool();
                bubble.Refresh(thoughtList[i]);
                activeBubbles.Add(bubble);
            }
        }
        selectedThoughtType = thoughtType;

        // centeredBubble is 0 after a hide and is incremented before use, so with three bubbles
        // the camera visits index 1, then 2, 0, 1 and so on. With a single bubble it wraps
        // straight to 0.
        GoToNextThoughtBubble();
    }
    public void HideThoughtBubbles()
    {
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }
        if (activeBubbles == null)
        {
            return;
        }

        for (int i = 0; i < activeBubbles.Count; i++)
        {
            activeBubbles[i].ReturnToPool();
        }
        activeBubbles.Clear();
        // Resetting the type makes the next ShowThoughtBubbles call rebuild bubbles even for the
        // same type.
        selectedThoughtType = ThoughtType.None;
        centeredBubble = 0;
    }
    public void ClearThoughtBubbles()
    {
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }
        ThoughtBubbles.ClearPool();
    }

    public void GoToNextThoughtBubble()
    {
        if (activeBubbles == null || activeBubbles.Count == 0)
        {
            return;
        }
        centeredBubble++;
        if (centeredBubble >= activeBubbles.Count)
        {
            centeredBubble = 0;
        }
        WorldUI.ThoughtBubble target = activeBubbles[centeredBubble];
        CameraManager.Instance.AnimateCameraOverTarget(target.transform.position, false);
        CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.MinZoomLevel + 1, 0.5f);
    }
}
