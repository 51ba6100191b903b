/*
 * Shows one event card in the event calendar: its time text, title and splash art, and, for the
 * current event, the player's rank, score and registration state read from CityEventManager.
 * Either Refresh overload fills the card, but only the CityEvent overload also writes the entry
 * fee. The isCurrent flag it stores decides whether a click on the card opens the active event's
 * details. ShowActiveEventRankDetails switches the card to its registration and rank view. The
 * start button takes the entry fee in regular currency before asking the manager to register the
 * player.
 */
using System;
using TMPro;
using UnityEngine;

public class CityEventCalendarItem : MonoBehaviour {

    [SerializeField] TextMeshProUGUI EventTimeLabel;
    [SerializeField] TextMeshProUGUI EventNameLabel;
    [SerializeField] UnityEngine.UI.Image EventSplashImage;
    [SerializeField] TextMeshProUGUI YourScoreLabel;
    [SerializeField] TextMeshProUGUI PlayerScoreLabel;
    [SerializeField] TextMeshProUGUI YourRankLabel;
    [SerializeField] TextMeshProUGUI PlayerRankLabel;
    [SerializeField] GameObject StartEventPanel;
    [SerializeField] GameObject StartEventButton;
    [SerializeField] TextMeshProUGUI RegistrationClosedInfoLabel;
    [SerializeField] TextMeshProUGUI StartEventButtonLabel;
    [SerializeField] TextMeshProUGUI StartEventInfoLabel;
    [SerializeField] TextMeshProUGUI StartEventCostLabel;
    [SerializeField] GameObject EventTrophyImage;
    [SerializeField] TextMeshProUGUI EventStartsInLabel;

    /// <summary>
    /// Holds the flag from the most recent Refresh call; OnWholeCardClick ignores clicks while it
    /// is false.
    /// </summary>
    bool isCurrent;

    /// <summary>
    /// The fixed localized captions are written once here; neither Refresh overload rewrites them.
    /// </summary>
    void Start() {
        RefreshLocalizedLabels();
    }

    void RefreshLocalizedLabels() {
        if(YourRankLabel != null) {
            string yourRankLabelText = LocalizationManager.GetText("UI_EVENTS_YOUR_RANK_TEXT");
            YourRankLabel.text = yourRankLabelText;
        }
        if(YourScoreLabel != null) {
            string yourScoreLabelText = LocalizationManager.GetText("UI_EVENTS_YOUR_SCORE_TEXT");
            YourScoreLabel.text = yourScoreLabelText;
        }
        if(StartEventInfoLabel != null) {
            string participationInfoText = LocalizationManager.GetText("UI_EVENTS_PARTICIPATION_INFO_TEXT");
            StartEventInfoLabel.text = participationInfoText;
        }
        if(StartEventButtonLabel != null) {
            string participationButtonLabelText = LocalizationManager.GetText("UI_EVENTS_PARTICIPATE_BUTTON_TEXT");
            StartEventButtonLabel.text = participationButtonLabelText;
        }

    }

    /// <summary>
    /// Used for upcoming calendar entries; unlike the CityEvent overload it leaves the entry fee
    /// label untouched.
    /// </summary>
    public void Refresh(CityEventContainer anEvent, bool isCurrent) {
        this.isCurrent = isCurrent;
        RefreshEventTimeLabels(anEvent.StartDate, anEvent.EndDate);
        RefreshRankDisplay(isCurrent);
        RefreshName(anEvent.Name);
        RefreshImage(anEvent.EventArtType, anEvent.Id, isCurrent);
    }
    public void Refresh(CityEvent anEvent, bool isCurrent) {
        this.isCurrent = isCurrent;
        RefreshEventTimeLabels(anEvent.EventTimer.StartTime, anEvent.EventTimer.EndTime);
        RefreshRankDisplay(isCurrent);
        RefreshName(anEvent.Title);
        RefreshImage(anEvent.EventArtType, anEvent.Id, isCurrent);

        RefreshEventCost();
    }

    void RefreshName(string name) {
        if(EventNameLabel != null) {
            EventNameLabel.text = name;
        }
    }

    /// <summary>
    /// The sprite is looked up by art type plus the index the callers pass, which is the event's
    /// Id.
    /// </summary>
    void RefreshImage(CityEventArtType artType, int artIndex, bool isCurrent) {
        if(EventSplashImage != null) {
            Sprite imageSprite = ResourcesManager.Instance.GetCityEventSplashImage(artType, artIndex);
            EventSplashImage.sprite = imageSprite;
        }
    }

    /// <summary>
    /// The trophy is hidden on every call; only ShowActiveEventRankDetails turns it back on. The
    /// start panel is hidden in both branches. With showRank set, the rank container follows
    /// canRegister rather than participation, and the closed notice appears only when the player
    /// neither participates nor can register.
    /// </summary>
    void RefreshRankDisplay(bool showRank) {
        EventTrophyImage.gameObject.SetActive(false);

        bool participates = CityEventManager.IsParticipatingInEvent;
        bool canRegister = CityEventManager.CanRegisterForEvent;
        if(showRank) {
            string yourRank = string.Empty;
            if(participates) {
                // A participant with no leaderboard loaded gets an empty rank text.
                if(CityEventManager.CurrentEventLeaderboard != null) {
                    // PlayerRank is zero-based, so one is added for display: a PlayerRank of 0
                    // shows "1".
                    yourRank = (CityEventManager.CurrentEventLeaderboard.PlayerRank + 1).ToString();
                }
                PlayerScoreLabel.text = CityEventManager.CurrentEventScore.ToString();
                PlayerScoreLabel.transform.parent.gameObject.SetActive(true);
            }
            else {
                // Non-participants see the localized unranked text in place of a number, and their
                // score row is hidden.
                yourRank = LocalizationManager.GetText("UI_EVENTS_UNRANKED_TEXT");
                PlayerScoreLabel.transform.parent.gameObject.SetActive(false);

            }
            PlayerRankLabel.text = yourRank;

            PlayerRankLabel.transform.parent.gameObject.SetActive(canRegister);
            RegistrationClosedInfoLabel.gameObject.SetActive(!participates && !canRegister);
            StartEventPanel.SetActive(false);

        }
        else {
            StartEventPanel.SetActive(false);
            PlayerRankLabel.transform.parent.gameObject.SetActive(false);
            PlayerScoreLabel.transform.parent.gameObject.SetActive(false);
            RegistrationClosedInfoLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike RefreshRankDisplay, visibility here follows participation. Participants see rank,
    /// score and trophy. Non-participants see the start panel only while registration is open and
    /// the closed notice otherwise; for example participates=false and canRegister=true shows the
    /// start panel and hides the notice and both rows. If the leaderboard is null, the rank label
    /// keeps its earlier text.
    /// </summary>
    public void ShowActiveEventRankDetails() {
        bool participates = CityEventManager.IsParticipatingInEvent;
        bool canRegister = CityEventManager.CanRegisterForEvent;
        RegistrationClosedInfoLabel.gameObject.SetActive(!participates && !canRegister);
        StartEventPanel.SetActive(!participates ? canRegister : false);
        PlayerRankLabel.transform.parent.gameObject.SetActive(participates);
        PlayerScoreLabel.transform.parent.gameObject.SetActive(participates);
        if(participates) {
            if(CityEventManager.CurrentEventLeaderboard != null) {
                int rank = CityEventManager.CurrentEventLeaderboard.PlayerRank + 1;
                string playerRank = rank.ToString();
                PlayerRankLabel.text = playerRank;
            }
            PlayerScoreLabel.text = CityEventManager.CurrentEventScore.ToString();
        }
        EventTrophyImage.gameObject.SetActive(participates);
    }

    void RefreshEventCost() {
        if(StartEventCostLabel != null) {
            // The fee is followed by the coin inline icon; an EntryFee of 50 gives "50 " plus the
            // icon markup.
            string eventCostString = string.Format("{0} {1}", CityEventManager.EntryFee, UIUtil.GetInlineIcon(UIUtil.IconType.Coin));
            StartEventCostLabel.text = eventCostString;
        }
    }

    /// <summary>
    /// Both countdowns are computed before the label checks. While the start lies in the future,
    /// the time label shows the coming-soon text and the starts-in label shows the countdown to the
    /// start. Once the event has started, the time label shows the time left until the end, and the
    /// starts-in label is hidden and cleared.
    /// </summary>
    void RefreshEventTimeLabels(DateTime start, DateTime end) {
        float timeLeftRemaining = (float)TimeManager.GetSecondsUntil(end);
        string timeLeftString = StringUtil.GetTimeString(timeLeftRemaining, true);

        float timeUntilStart = (float)TimeManager.GetSecondsUntil(start);
        string startingString = StringUtil.GetTimeString(timeUntilStart, true);

        if(EventTimeLabel != null) {
            string eventTimeString = string.Empty;
            if(start > TimeManager.Now) {
                eventTimeString = LocalizationManager.GetText("UI_EVENTS_COMING_SOON_TEXT");
            }
            else {
                eventTimeString = timeLeftString;
            }
            EventTimeLabel.text = eventTimeString;
        }

        if(EventStartsInLabel != null) {
            bool showTimeUntilStart;
            string timeUntilStartString = string.Empty;
            if(start > TimeManager.Now) {
                showTimeUntilStart = true;
                string eventStartsInString = LocalizationManager.GetText("UI_EVENTS_STARTS_IN_TEXT");
                // The countdown is inserted at the {0} placeholder of the localized starts-in
                // text.
                timeUntilStartString = string.Format(eventStartsInString, startingString);
            }
            else {
                showTimeUntilStart = false;
                timeUntilStartString = string.Empty;
            }
            EventStartsInLabel.gameObject.SetActive(showTimeUntilStart);
            EventStartsInLabel.text = timeUntilStartString;
        }

    }
    public void ToggleDisplay(bool flag) {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Registration is requested only after Pay succeeds. The money change is reported to the UI as
    /// a negative amount. A failed payment shows the no-money message and sends no request.
    /// </summary>
    public void OnStartEventClick() {
        if(!CityEventManager.CanRegisterForEvent) {
            return;
        }
        int entryPrice = CityEventManager.EntryFee;
        if(PlayerProfile.CurrentPlayer.Pay(entryPrice, Currency.Regular)) {
            CityEventManager.RequestRegisterAsParticipant();
            UIController.Instance.PlayerReceivedMoney(-entryPrice);
        }
        else {
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("NO_MONEY_INFO_TEXT"));
        }
    }

    /// <summary>
    /// Only the current event's card responds to a click.
    /// </summary>
    public void OnWholeCardClick() {
        if(!isCurrent) {
            return;
        }
        UIController.Instance.CityEventsPanel.ShowActiveEventDetails();
    }

}
