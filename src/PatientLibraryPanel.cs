/*
 * Builds and drives the patient library screen, which has one card per ordinary illness type, a
 * detail view for the selected illness, and localized cure-rate stats. Init creates the cards
 * once, sorted by required reputation, and caches the health-loss speed labels in static strings
 * that GetHealthIntervalSpeedDescription reads. ToggleVisibility shows or hides the named UI
 * elements, then calls OnShow or OnHide. OnShow re-reads every localized label, selects the common
 * cold card, refreshes each card and the stats list, and switches to the stats tab. The detail
 * view always reflects the selectedCard field, which PatientCardClicked sets before it refreshes.
 */
using DoozyUI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PatientLibraryPanel : UISingleton<PatientLibraryPanel>
{
    public UIElement IllnessBookPanel;
    public UIElement IllnessStatsPanel;
    public GameObject PatientCardsList;
    /// <summary>
    /// Filled once by CreatePatientCards. After sorting, its order matches the sibling order under
    /// PatientCardsList.
    /// </summary>
    private List<PatientLibraryCardItem> patientCards;

    /// <summary>
    /// The illness shown in the detail view. Only PatientCardClicked sets it.
    /// </summary>
    private IllnessType selectedCard;
    public UIElement SelectedCardElement;
    public Image SelectedCardImage;
    public TextMeshProUGUI SelectedCardName;
    public TextMeshProUGUI SelectedCardStats;
    public TextMeshProUGUI RequiredText;
    public List<SimpleItemDisplayCard> CardRequiredRooms;
    public IllnessStatsListController IllnessStatsList;

    //Localized labels
    public TextMeshProUGUI LibraryHeadline;
    public TextMeshProUGUI TabStatsName;
    public TextMeshProUGUI TabLibraryName;
    public TextMeshProUGUI OverallCureHeadline;
    public TextMeshProUGUI IllnessText;
    public TextMeshProUGUI AdmittedText;
    public TextMeshProUGUI CuredText;
    public TextMeshProUGUI DiedText;
    public TextMeshProUGUI CureRateText;
    public TextMeshProUGUI OverallCureRateText;

    /// <summary>
    /// These are static so that GetHealthIntervalSpeedDescription can be static. They stay null
    /// until Init calls LoadHealthLossDescriptions, and Refresh does not reload them.
    /// </summary>
    public static string FastestHealthLoss;
    public static string FastHealthLoss;
    public static string ModerateHealthLoss;
    public static string SlowHealthLoss;
    public static string SlowestHealthLoss;

    protected override void Init()
    {
        // Cards must exist before any Refresh, because RefreshPatientCards walks patientCards.
        CreatePatientCards();
        LoadHealthLossDescriptions();
    }

    private void CreatePatientCards()
    {
        patientCards = new List<PatientLibraryCardItem>();
        IEnumerable<IllnessType> enumValues = EnumUtil.GetValues<IllnessType>();
        foreach (IllnessType illnessType in enumValues)
        {
            if (IllnessManager.IsIllnessTypeSpecial(illnessType) // don't show special illnesses in library
                || illnessType == IllnessType.None)
            {
                continue;
            }
            CreatePatientCard(illnessType);
        }
        // Sorts ascending by RequiredReputation, so illnesses needing less reputation come first.
        // If either illness lookup returns null, the pair compares as equal. List.Sort is not
        // stable, so cards with equal reputation can end up in any order.
        patientCards.Sort((c1, c2) =>
        {
            Illness i1 = IllnessManager.GetIllnessByType(c1.IllnessType);
            Illness i2 = IllnessManager.GetIllnessByType(c2.IllnessType);

            if (i1 == null || i2 == null)
            {
                return 0;
            }
            else
            {
                return i1.RequiredReputation.CompareTo(i2.RequiredReputation);
            }
        });
        // Sorting only reorders the list. Setting each sibling index makes the on-screen layout
        // follow the same order.
        for (int i = 0; i < patientCards.Count; i++)
        {
            patientCards[i].transform.SetSiblingIndex(i); // sets each item to its sorted position
        }
    }

    private PatientLibraryCardItem CreatePatientCard(IllnessType illnessType)
    {
        GameObject go = Instantiate(ResourcesManager.Instance.PatientLibraryListItemPrefab);
        // Passing false for worldPositionStays keeps the prefab's local layout values under the
        // list parent.
        go.transform.SetParent(PatientCardsList.transform, false);

        PatientLibraryCardItem illnessCard = go.GetComponent<PatientLibraryCardItem>();
        illnessCard.Init(illnessType);

        patientCards.Add(illnessCard);
        return illnessCard;
    }

    private void Refresh()
    {
        RefreshLibraryHeadlineAndTabs();
        RefreshPatientCards();
        RefreshOverallCureRate();
        IllnessStatsList.Refresh();
    }

    public void RefreshLibraryHeadlineAndTabs()
    {
        LibraryHeadline.text = LocalizationManager.GetText("UI_LIBRARY_LIBRARY_HEADLINE");
        TabStatsName.text = LocalizationManager.GetText("UI_LIBRARY_TAB_STATS_NAME");
        TabLibraryName.text = LocalizationManager.GetText("UI_LIBRARY_TAB_LIBRARY_NAME");
    }

    public void RefreshPatientCards()
    {
        // Every refresh resets the selection to the common cold, so the detail view is never empty
        // when the panel opens, but the previous selection is lost.
        PatientCardClicked(IllnessType.CommonCold);
        for (int i = 0; i < patientCards.Count; i++)
        {
            if (patientCards[i] != null)
            {
                patientCards[i].Refresh();
            }
        }
    }
    public void RefreshSelectedCard()
    {
        // If the type has no Illness definition, the detail view keeps whatever it showed before.
        Illness illness = IllnessManager.GetIllnessByType(selectedCard);
        if (illness == null)
        {
            return;
        }
        
        if (SelectedCardImage != null)
        {
            PatientSubClass subClass = IllnessManager.GetPatientSubClassForIllness(selectedCard);
            Sprite portrait = PersonManager.GetPatientPortrait(subClass, illness.IllnessType);
            SelectedCardImage.sprite = portrait;
        }
        if (SelectedCardName != null)
        {
            SelectedCardName.text = illness.Name;
        }

        RefreshSelectedCardIllnessStats(illness);
        RefreshSelectedCardRequiredRooms(illness);
    }
    private void RefreshSelectedCardIllnessStats(Illness illness)
    {
        string displayString = string.Empty;
        if (illness != null)
        {
            //Starting health
            string s1 = string.Format(LocalizationManager.GetText("LIBRARY_UI_STARTHP_TEXT"), illness.AverageStartingHealth);

            //Health loss interval
            float interval = illness.HealthLossInterval;
            float amount = illness.HealthLossAmount;
            // The speed label comes from amount divided by interval (see
            // GetHealthIntervalSpeedDescription).
            string s2 = string.Format(LocalizationManager.GetText("LIBRARY_UI_HPLOSSTIME_TEXT"), GetHealthIntervalSpeedDescription(interval, amount));

            //Description
            string s3 = illness.Description;

            // Layout is the starting-HP line, then the loss-speed line, then a blank line, then
            // the description.
            displayString = s1 + "\n" + s2 + "\n\n" + s3;
        }
        // When illness is null, the stats text is cleared to an empty string.
        SelectedCardStats.text = displayString;
    }
    private void RefreshSelectedCardRequiredRooms(Illness illness)
    {
        // Cards beyond the illness's rooms are hidden, and the first loop shows each card it fills.
        // Rooms beyond CardRequiredRooms.Count are dropped.
        RequiredText.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_ILLNESSFOUND_REQUIRES_HEADLINE"));

        // The empty list stands in for a null illness, so the first loop does nothing and the
        // second hides every card.
        List<RoomType> roomsToVisit = new List<RoomType>();
        if (illness != null)
        {
            roomsToVisit = illness.RoomsToVisit;
        }
        int i = 0;
        for (; i < roomsToVisit.Count && i < CardRequiredRooms.Count; i++)
        {
            RoomType roomType = roomsToVisit[i];
            Sprite icon = RoomDefinition.GetRoomIcon(roomType);
            string roomName = RoomDefinition.GetRoomName(roomType);
            CardRequiredRooms[i].gameObject.SetActive(true);
            CardRequiredRooms[i].Init(icon, roomName, false, false);

            bool hasRoom = RoomManager.GetPlacedRoomsCount(roomType) > 0;
            // Rooms the player has not placed yet are shown with the grayscale material. A null
            // material restores the card's default look.
            Material mat = hasRoom ? null : ResourcesManager.Instance.GrayscaleMat;
            CardRequiredRooms[i].SetMaterial(mat);
        }

        //Disable cards we're not using
        for (; i < CardRequiredRooms.Count; i++)
        {
            CardRequiredRooms[i].gameObject.SetActive(false);
        }
    }

    public void PatientCardClicked(IllnessType illnessType)
    {
        selectedCard = illnessType;
        RefreshSelectedCard();
        // The detail element is shown even when RefreshSelectedCard returned early without
        // updating it.
        UIUtil.ShowHideUiElement(SelectedCardElement, true);
    }

    public void RefreshOverallCureRate()
    {
        OverallCureHeadline.text = LocalizationManager.GetText("UI_LIBRARY_OVERALLCURE_HEADLINE");
        IllnessText.text = LocalizationManager.GetText("UI_LIBRARY_ILLNESS_TEXT");
        AdmittedText.text = LocalizationManager.GetText("UI_LIBRARY_ADMITTED_TEXT");
        CuredText.text = LocalizationManager.GetText("UI_LIBRARY_CURED_TEXT");
        DiedText.text = LocalizationManager.GetText("UI_LIBRARY_DIED_TEXT");
        CureRateText.text = LocalizationManager.GetText("UI_LIBRARY_CURERATE_TEXT");

        float overallCureRate = PlayerStatsManager.GetOverallCureRate();
        RefreshOveralCureRateText(overallCureRate);
    }
    private void RefreshOveralCureRateText(float cureRate)
    {
        string colorString = Constants.HexColorGreen;
        // Thresholds: below 0.3 is red, below 0.5 is yellow, below 0.7 is white, and anything
        // higher is green. For example, 0.45 is yellow and 0.7 exactly is green.
        if (cureRate < 0.3f)
        {
            colorString = Constants.HexColorRed;
        }
        else if (cureRate < 0.5f)
        {
            colorString = Constants.HexColorYellow;
        }
        else if (cureRate < 0.7f)
        {
            colorString = Constants.HexColorWhite;
        }

        if (OverallCureRateText != null)
        {
            // cureRate is a fraction, so "P0" shows 0.45 as about 45 % with no decimals.
            string displayText = UIUtil.GetColoredText(colorString, cureRate.ToString("P0"));
            OverallCureRateText.text = displayText;
        }
    }

    public void OnShow()
    {
        Refresh();
        // After refreshing, the stats tab is shown and the book tab hidden, so the panel always
        // opens on stats.
        UIUtil.ShowHideUiElement(IllnessStatsPanel, true);
        UIUtil.ShowHideUiElement(IllnessBookPanel, false);
    }
    public void OnHide()
    {
        // Clears the static card selection held by PatientLibraryCardItem.
        PatientLibraryCardItem.SetSelectedCard(null);
    }

    private static void LoadHealthLossDescriptions()
    {
        FastestHealthLoss = LocalizationManager.GetText("LIBRARY_UI_VERYFAST_TEXT");
        FastHealthLoss = LocalizationManager.GetText("LIBRARY_UI_FAST_TEXT");
        ModerateHealthLoss = LocalizationManager.GetText("LIBRARY_UI_MODERATE_TEXT");
        SlowHealthLoss = LocalizationManager.GetText("LIBRARY_UI_SLOW_TEXT");
        SlowestHealthLoss = LocalizationManager.GetText("LIBRARY_UI_VERYSLOW_TEXT");
    }
    public static string GetHealthIntervalSpeedDescription(float interval, float ammount)
    {
        // val is the health lost per time unit. Example: amount 3 every 10 gives 0.3, which reads
        // as slow, and each boundary is inclusive, so 0.2 reads as slowest. A zero interval with a
        // positive amount gives infinity, and 0/0 gives NaN, which fails every comparison; both
        // fall through to fastest.
        float val = ammount / interval;
        if (val <= 0.2f) return SlowestHealthLoss;
        if (val <= 0.4f) return SlowHealthLoss;
        if (val <= 0.6f) return ModerateHealthLoss;
        if (val <= 0.8f) return FastHealthLoss;
        return FastestHealthLoss;
    }

    //This is the method being called from the UI Button
    public void ToggleVisibility(bool visible)
    {
        // The elements are toggled by name before OnShow runs, so the refresh happens while the
        // panel is appearing.
        for (int i = 0; i < DoozyUIElements.Length; i++)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], visible);
        }
        if (visible)
        {
            OnShow();
        }
        else
        {
            OnHide();
        }
    }
    /// <summary>
    /// Names of the UIElements that ToggleVisibility shows and hides together.
    /// </summary>
    private static readonly string[] DoozyUIElements =
    {
        "patient_library",
        "patient_library_mask",
        "patient_library_selected_card"
    };
}
