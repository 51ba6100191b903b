/*
 * Fills the reputation dialog from the player's current reputation. It shows the headline texts
 * and a bar for progress between the current and next reputation level. It also shows the names of
 * both levels, the next threshold, and cards for the patient needs the current level expects. Last
 * comes a bar for happily cured patients toward the next gift. Refresh runs these parts in that
 * order, and does nothing while the game loop says updates should not run. The expectation cards
 * are those already under RepExpectationsParent at Awake.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DoozyUI;

public class ReputationLevelDialog : MonoBehaviour
{
    public TextMeshProUGUI ReputationHeadline;
    public TextMeshProUGUI NextLevelText;
    public TextMeshProUGUI PatientsExpectHeadline;
    public TextMeshProUGUI HappyPatientsForRewardHeadline;

    public GameObject RepExpectationsParent;
    /// <summary>
    /// Cards gathered once in Awake; RefreshPatientExpectations fills them in enum order and hides
    /// the rest.
    /// </summary>
    List<PatientNeedCard> ReputationExpectations;

    public GameObject DailyRewardPanel;
    public TextMeshProUGUI CurrentLevelName;
    public LoaderBarWithIcon CurrentReputationBar;

    public TextMeshProUGUI NextLevelName;
    public TextMeshProUGUI NextLevelRequiredRep;
    public LoaderBarWithIcon HappyPatientsRewardBar;

    private void Awake()
    {
        ReputationExpectations = new List<PatientNeedCard>();
        ReputationExpectations.AddRange(RepExpectationsParent.GetComponentsInChildren<PatientNeedCard>());
    }

    public void Refresh()
    {
        if (GameLoopController.ShouldRunUpdate() == false)
        {
            return;
        }

        // The step order does not matter for the result, because each step looks up reputation and
        // levels on its own.
        RefreshPassiveLocalizedTexts();
        RefreshReputationBar();
        RefreshLevelNames();
        RefreshPatientExpectations();
        RefreshHappyPatientsRewardBar();
    }

    /// <summary>
    /// Sets the headline texts. This method is also in the refresh command.
    /// </summary>
    public void RefreshPassiveLocalizedTexts()
    {
        ReputationHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText(
            "UI_PLAYERREP_REPUTATION_HEADLINE"));
        NextLevelText.text = LocalizationManager.GetText("GENERIC_NEXTLEVEL_TEXT");
        PatientsExpectHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText(
            "UI_PLAYERREP_PATIENTSEXPECT_HEADLINE"));
        HappyPatientsForRewardHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText(
            "UI_PLAYERREP_HAPPYFORREWARD_HEADLINE"));
    }

    /// <summary>
    /// Refreshes the bar with player's current reputation
    /// </summary>
    public void RefreshReputationBar()
    {
        int reputation = PlayerProfile.CurrentPlayer.Reputation;

        PlayerReputationLevel currentReputationLevel = PlayerReputationManager.GetPlayerReputationLevel(reputation);
        PlayerReputationLevel nextReputationLevel = PlayerReputationManager.GetPlayerNextReputationLevel(reputation);

        // Example: the current level needs 100, the next needs 300, and reputation is 160. The
        // fill is 60 / 200 = 0.3, while the bar text shows the raw 160.
        float fill = (float)(reputation - currentReputationLevel.RequiredReputation) /
            (float)(nextReputationLevel.RequiredReputation - currentReputationLevel.RequiredReputation);

        if (CurrentReputationBar != null)
        {
            CurrentReputationBar.ChangeBarFill(fill);
            CurrentReputationBar.ChangeText(reputation.ToString());
        }
    }

    private void RefreshLevelNames()
    {
        int reputation = PlayerProfile.CurrentPlayer.Reputation;

        PlayerReputationLevel currentReputationLevel = PlayerReputationManager.GetPlayerReputationLevel(reputation);
        PlayerReputationLevel nextReputationLevel = PlayerReputationManager.GetPlayerNextReputationLevel(reputation);
        
        if (CurrentLevelName != null)
        {
            CurrentLevelName.text = currentReputationLevel.Name;
        }

        if (NextLevelName != null)
        {
            NextLevelName.text = nextReputationLevel.Name;
        }

        if (NextLevelRequiredRep != null)
        {
            int requiredReps = nextReputationLevel.RequiredReputation;
            // Shows the absolute reputation needed for the next level, not the amount still
            // missing.
            NextLevelRequiredRep.text = requiredReps.ToString();
        }
    }

    private void RefreshPatientExpectations()
    {
        if (ReputationExpectations == null)
        {
            return;
        }

        int i = 0;
        PlayerReputationLevel currentReputationLevel = PlayerReputationManager.GetPlayerReputationLevel(PlayerProfile.CurrentPlayer.Reputation);

        Sprite icon = null;
        string name = string.Empty;

        if (currentReputationLevel != null)
        {
            // Every PatientNeedType value is checked in enum order, and cards are filled in that
            // same order.
            var patientCareEnumValues = EnumUtil.GetValues<PatientNeedType>();

            foreach (PatientNeedType needType in patientCareEnumValues)
            {
                // The level gives an int quality code per need; that need's manager turns the code
                // into a level object.
                int currentNeedLevel = currentReputationLevel.GetExpectedNeedQuality(needType);

                PatientNeedManager.PatientNeedLevel currentNeed = PatientNeedManager.GetNeedManagerForNeed(needType).GetNeedLevelFromIntCode(currentNeedLevel);

                // if this level expects this need
                if(currentNeed == null)
                {
                    // A code with no matching need level is skipped without using up a card.
                    continue;
                }

                // dont show needDontCare needs
                if (!PatientNeedManager.GetNeedManagerForNeed(needType).IsNeedExpected(currentNeedLevel))
                {
                    continue;
                }

                icon = PatientNeedManager.GetNeedIcon(needType);
                name = currentNeed.GetName();

                // Needs beyond the card count are dropped; i only advances when a card is actually
                // filled.
                if (i < ReputationExpectations.Count)
                {
                    ReputationExpectations[i].Init(needType, currentNeedLevel);
                    i++;
                }
            }
        }

        // Disable leftover expectation cards that got no info this time.
        for (; i < ReputationExpectations.Count; i++)
        {
            // The null check also skips cards whose objects have been destroyed since Awake.
            if (ReputationExpectations[i] != null)
            {
                ReputationExpectations[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshHappyPatientsRewardBar()
    {
        int currentHappyPatients = GiftManager.Instance.HappilyCuredPatients;
        // The gift target depends on the player's level, not on reputation.
        int MaxHappyPatients = GiftManager.GetRequiredHappyPatientsForGift(PlayerProfile.CurrentPlayer.Level);

        string progressText = string.Format("{0} / {1}", currentHappyPatients, MaxHappyPatients);
        // Example: 3 of 12 happy patients gives the text 3 / 12 and a fill of 0.25.
        float fill = (float)currentHappyPatients / (float)MaxHappyPatients;

        if (HappyPatientsRewardBar != null)
        {
            HappyPatientsRewardBar.ChangeText(progressText);
            HappyPatientsRewardBar.ChangeBarFill(fill);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(GetComponent<UIElement>(), flag);
    }

    public void OnShow()
    {
        // Side buttons are hidden while the dialog is open and restored in OnHide.
        UIController.Instance.ToggleMainLeftRightButtons(false);

        Refresh();

        // if level tutorial was not yet shown, show it
        if (!PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.RepInfoDialogShownKey) && TutorialManager.Instance.IsGuidedTutorialActive == false)
        {
            GenericAdvisorDialog.Instance.ShowReputationInfoDialog();
            // The flag is stored right after the dialog is shown, so the info dialog appears only
            // once for as long as the stored prefs are kept.
            PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.RepInfoDialogShownKey, true);
        }
    }

    public void OnHide()
    {
        UIController.Instance.ToggleMainLeftRightButtons(true);
    }
}
