/*
 * Fills and shows a popup for a newly unlocked illness, with its name, description, patient
 * portrait and the rooms it needs, marking which rooms are already placed. Refresh stores the
 * illness for the later button click. The button label and ZoomToPatient both look up the current
 * patients with that illness, and ZoomToPatient moves the camera to the first one.
 */
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
using TMPro;

public class PatientUnlockedPopupUI : MonoBehaviour
{
    public TextMeshProUGUI IllnessNameText;
    public TextMeshProUGUI IllnessDescText;
    public TextMeshProUGUI GoToButtonText;
    public TextMeshProUGUI NewDiseaseFoundHeadline;
    public TextMeshProUGUI RequiresHeadline;
    public Image Portrait;

    public RoomIconsList RequiredRooms;

    /// <summary>
    /// Set by Refresh and read later by RefreshButtonText and ZoomToPatient, so Refresh must run
    /// first for the popup to target the right illness.
    /// </summary>
    private IllnessType illnessType;

    /// <summary>
    /// Names of the DoozyUI elements that make up the popup, shown or hidden together.
    /// </summary>
    private static readonly string[] DoozyUIElements = new string[] { "patient_popup_panel", "patient_popup_mask" };

    public void Refresh(IllnessType unlockedIllness)
    {
        // During testing or a guided tutorial the popup is neither filled nor shown, and
        // illnessType keeps its earlier value.
        if (GalvoviaSettings.IsTesting || TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return;
        }

        illnessType = unlockedIllness;

        RefreshLocalizedLabels();
        RefreshIllnessName(unlockedIllness);
        RefreshPortrait(unlockedIllness);
        RefreshIllnessDesc(unlockedIllness);
        RefreshRequiredRooms(unlockedIllness);
        RefreshButtonText();

        ToggleVisibility(true);
    }

    private void RefreshLocalizedLabels()
    {
        NewDiseaseFoundHeadline.text = LocalizationManager.GetText("UI_ILLNESSFOUND_NEWCONDITION_HEADLINE");
        RequiresHeadline.text = LocalizationManager.GetText("UI_ILLNESSFOUND_REQUIRES_HEADLINE");
    }

    private void RefreshIllnessName(IllnessType unlockedIllness)
    {
        if (IllnessNameText != null)
        {
            Illness ill = IllnessManager.GetIllnessByType(unlockedIllness);

            if (ill != null)
            {
                string name = ill.Name;
                IllnessNameText.text = name;
            }
        }
    }

    private void RefreshIllnessDesc(IllnessType unlockedIllness)
    {
        if (IllnessDescText != null)
        {
            Illness ill = IllnessManager.GetIllnessByType(unlockedIllness);

            if (ill != null)
            {
                string desc = ill.Description;
                IllnessDescText.text = desc;
            }
        }
    }

    private void RefreshPortrait(IllnessType unlockedIllness)
    {
        if (Portrait != null)
        {
            PatientSubClass subClass = IllnessManager.GetPatientSubClassForIllness(unlockedIllness);

            Sprite sprite = PersonManager.GetPatientPortrait(subClass, unlockedIllness);

            Portrait.sprite = sprite;
        }
    }

    private void RefreshRequiredRooms(IllnessType unlockedIllness)
    {
        Illness ill = IllnessManager.GetIllnessByType(unlockedIllness);

        if (ill != null)
        {
            List<RoomType> requiredRooms = ill.RoomsToVisit;

            // Kept parallel to requiredRooms: 1 where at least one room of that type is placed, -1
            // where none is. With GP and Pharmacy required, two GPs placed and no pharmacy, the
            // list is [1, -1].
            List<int> statusList = new List<int>();

            for (int i = 0; i < requiredRooms.Count; i++)
            {
                int numberPlacedRooms = RoomManager.GetPlacedRoomsCount(requiredRooms[i]);
                if (numberPlacedRooms > 0)
                {
                    statusList.Add(1);
                }
                else
                {
                    statusList.Add(-1);
                }
            }

            RequiredRooms.RefreshList(requiredRooms, statusList);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        for (int i = 0; i < DoozyUIElements.Length; i++)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
        }
    }

    public void ZoomToPatient()
    {
        List<Patient> patients = PersonManager.GetPatientsWithIllness(illnessType);
        // With no matching patient it returns before the popup is hidden.
        if (patients == null || patients.IsEmpty())
        {
            return;
        }

        // If the first entry is null the camera stays where it is, but the popup still closes.
        if (patients[0] != null)
        {
            CameraManager.Instance.AnimateCameraOverTarget(patients[0].Position);
            // Zooms to half a unit above GalvoviaSettings.MinZoomLevel, then returns the game to
            // idle and hides all other UI.
            CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.MinZoomLevel + 0.5f, 2.0f);
            GameController.Instance.RevertToIdle();
            UIController.Instance.HideAllUIElements();
        }

        ToggleVisibility(false);
    }

    public void RefreshButtonText()
    {
        List<Patient> patients = PersonManager.GetPatientsWithIllness(illnessType);
        string goToText = string.Empty;

        // The label reflects the patients present when this runs. A null or empty list picks the
        // GENERIC_GREAT_TEXT label, and otherwise the show-me label is used.
        if (patients == null || patients.IsEmpty())
        {
            goToText = LocalizationManager.GetText("GENERIC_GREAT_TEXT");
        }
        else
        {
            goToText = LocalizationManager.GetText("ILLNESS_NEW_SHOWME_TEXT");
        }

        if (GoToButtonText != null)
        {
            GoToButtonText.text = goToText;
        }
    }
}
