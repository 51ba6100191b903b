/*
 * Shows the reputation level-up dialog. Awake creates a pool of PatientNeedCard objects under
 * UnlockedItemsList once. Refresh fills in the localized headlines and texts, the level name and
 * the reputation line, and sets up one card for each new patient expectation while hiding the
 * rest. It then shows the dialog's Doozy mask and panel elements, and showing them closes the
 * reputation level dialog. OnShow and OnHide hide and restore the main left and right buttons, and
 * OnHide can also open the gifts info dialog.
 */
using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class ReputationLevelUpUIController : MonoBehaviour 
{
    public GameObject UnlockedItemsList;
    private List<PatientNeedCard> unlockedItems;


    public TextMeshProUGUI RepLevelLabel;
    public TextMeshProUGUI RepScoreLabel;

    // Headlines
    public TextMeshProUGUI RankupHeadline;
    public TextMeshProUGUI PatientsExpectHeadline;

    // Congrats text
    public TextMeshProUGUI CongratsText;

    // High exp text
    public TextMeshProUGUI HigherExpectationsText;

    // Button text
    public TextMeshProUGUI ButtonGreatText;

    #region Doozy UI

    private const string RepUpMaskElement = "repup_mask";
    private const string RepUpPanelElement = "repup_panel";

    private static string[] doozyElements = new string[]
    {
        RepUpMaskElement,
        RepUpPanelElement
    };

    #endregion

    #region Unity methods

    private void Awake()
    {
        unlockedItems = new List<PatientNeedCard>();

        // Builds one card for each PatientNeedType ahead of time. Refresh reuses these cards
        // rather than creating new ones, so it has a card available for each need type.
        int needTypesLength = EnumUtil.GetLength<PatientNeedType>();
        for(int i = 0; i < needTypesLength; i++)
        {
            GameObject patientNeedCard = Instantiate(ResourcesManager.Instance.PatientNeedCard) as GameObject;
            patientNeedCard.transform.SetParent(UnlockedItemsList.transform, false);

            PatientNeedCard patientCard = patientNeedCard.GetComponent<PatientNeedCard>();
            unlockedItems.Add(patientCard);
        }
    }

    #endregion

    /// <summary>
    /// The level label comes from the player's current reputation, looked up through
    /// PlayerReputationManager. Cards are filled in the dictionary's enumeration order, one card
    /// per key with that key's value, and every card after the last key is hidden; for example, two
    /// new expectations fill cards 0 and 1 and hide all the others.
    /// </summary>
    public void Refresh(PlayerReputationLevel level, Dictionary<PatientNeedType, int> newExpectations )
    {
        RefreshLocalizedLabels();

        // Rep level label
        int reputation = PlayerProfile.CurrentPlayer.Reputation;
        PlayerReputationLevel playerLevel = PlayerReputationManager.GetPlayerReputationLevel(reputation);
        if (RepLevelLabel != null)
        {
            RepLevelLabel.text = playerLevel.Name;
        }

        RefreshRepScore();

        // Without the list object there are no cards to lay out, and this early return also means
        // the dialog is not shown.
        if (UnlockedItemsList == null)
        {
            return;
        }

        // Init a card for each of the new expectations
        int index = 0;
        if (newExpectations != null)
        {
            foreach (PatientNeedType needType in newExpectations.Keys)
            {
                if (unlockedItems[index] != null)
                {
                    unlockedItems[index].Init(needType, newExpectations[needType]);
                }

                index++;
            }
        }

        // Hide all the remaining ones not initialized
        for (; index < unlockedItems.Count; index++)
        {
            if (unlockedItems[index] != null)
            {
                unlockedItems[index].gameObject.SetActive(false);
            }
        }

        ToggleVisibility(true);
    }

    private void RefreshRepScore()
    {
        // For example, a reputation of 150 gives "150 " followed by the heart inline icon, and
        // this string is inserted into the localized congrats format string.
        string repString = PlayerProfile.CurrentPlayer.Reputation.ToString() + " " + UIUtil.GetInlineIcon(UIUtil.IconType.Heart);

        #region Congrats text

        {
            string congratsFormatString = LocalizationManager.GetText("UI_REPLEVEL_CONGRATS_TEXT");
            CongratsText.text = string.Format(congratsFormatString, repString);
        }

        #endregion
    }

    public void RefreshLocalizedLabels()
    {
        // Headlines
        RankupHeadline.text = LocalizationManager.GetText("UI_REPLEVEL_RANKUP_HEADLINE");
        PatientsExpectHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_PLAYERREP_PATIENTSEXPECT_HEADLINE"));

        // Text bodies
        HigherExpectationsText.text = LocalizationManager.GetText("UI_REPLEVEL_HIGHEREXPECT_TEXT");

        // Button labels
        ButtonGreatText.text = LocalizationManager.GetText("GENERIC_GREAT_TEXT");
    }

    #region Visibilie methods

    public void ToggleVisibility(bool flag)
    {
        for (int i = 0; i < doozyElements.Length; i++)
        {
            UIUtil.ShowHideUiElement(doozyElements[i], flag);
        }

        // Showing this dialog also hides the reputation level dialog, while hiding this one leaves
        // that dialog as it is.
        if (flag)
        {
            UIController.Instance.ReputationLevelDialog.ToggleVisibility(false);
        }
    }

    public void OnShow()
    {
        UIController.Instance.ToggleMainLeftRightButtons(false);
    }

    public void OnHide()
    {
        UIController.Instance.ToggleMainLeftRightButtons(true);

        // The gifts info dialog appears only if its shown flag hasn't been stored yet and no
        // guided tutorial is running. Storing the flag right afterwards stops later closes from
        // showing it again.
        if (!PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.GiftInfoDialogShownKey)
            && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            GenericAdvisorDialog.Instance.ShowGiftsInfoDialog();
            PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.GiftInfoDialogShownKey, true);
        }
    }

    #endregion

}
