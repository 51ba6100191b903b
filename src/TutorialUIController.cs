using TMPro;
using UnityEngine;

/// <summary>
/// Overlay of the guided tutorial: the pointer arrow over the current frame's target with the frame's
/// text, and the notices for a new tutorial quest and for the end of the tutorial quests.
/// </summary>
public class TutorialUIController : MonoBehaviour
{
    public GameObject PointerArrow;
    public TextMeshProUGUI TutorialText;

    private const string TutorialQuestsCompletedKey = "TUTORIAL_QUESTS_COMPLETED_TEXT";

    /// <summary>
    /// The arrow follows the frame's target object when it has one, otherwise the world position the
    /// tutorial asks for; it is hidden while no guided tutorial runs.
    /// </summary>
    public void UpdateTutorialPointerArrow()
    {
        TutorialManager tutorial = TutorialManager.Instance;
        bool active = tutorial.IsGuidedTutorialActive;
        PointerArrow.SetActive(active);
        if (!active)
        {
            return;
        }

        GameObject target = tutorial.GetCurrentTutorialTarget();
        PointerArrow.transform.position = target != null ? target.transform.position : tutorial.GetWorldPointerPosition();
        TutorialText.text = tutorial.GetCurrentTutorialText();
    }

    public void NewTutorialQuest(Quest quest)
    {
        UIController.Instance.QuestUIController.NewTutorialQuest();
        UIController.Instance.ShowInfoMessage(quest.GetName());
    }

    public void TutorialCompleted()
    {
        UIController.Instance.ShowInfoMessage(LocalizationManager.GetText(TutorialQuestsCompletedKey));
    }
}
