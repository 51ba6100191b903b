using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list item in the local or global leaderboards.
/// </summary>
public class PlayerLeaderboardListItem : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    // List item / leaderboard data fields
    public TextMeshProUGUI IndexText;
    public TextMeshProUGUI PlayerNameText;
    public TextMeshProUGUI ReputationText;
    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI BeautyText;

    // Visit button, only shown for neighbours to visit their city
    public GameObject VisitButton;
    public TextMeshProUGUI VisitButtonLabel;

    // Data not shown in list
    string playerId;
    string playerName;

    // Background highlight images
    public Image GreenBgImage;      //player highlight
    public Image DarkBlueBgImage; //darker background alternating between rows
    public Image BlueBgImage;       //lighter background alternating between rows

    /// <summary>
    /// index is zero based; a negative one shows as Unranked, otherwise e.g. 0 shows as 1.
    /// </summary>
    public void RefreshListItem(int index, string playerId, string playerName, long reputation, int level, int beauty, bool isOwnPlayer)
    {
        if (IndexText != null)
        {
            if (index < 0)
            {
                IndexText.text = "Unranked";
            }
            else
            {
                IndexText.text = (index + 1) + ".";
            }   
        }

        if (PlayerNameText != null)
        {
            // playerName must not be null, Trim would throw.
            PlayerNameText.text = playerName.Trim();
        }

        if (ReputationText != null)
        {
            ReputationText.text = reputation.ToString();
        }

        if (LevelText != null)
        {
            int playerLevel = PlayerProfile.GetUserDisplayLevel(level);
            LevelText.text = playerLevel.ToString();
        }

        if (BeautyText != null)
        {
            BeautyText.text = beauty.ToString();

            // Show/hide the beauty rank on the player depending on beauty tutorial completion
            bool hasBeauty = beauty > 0 && TutorialManager.Instance.IsBeautyTutorialCompleted();
            BeautyText.transform.parent.gameObject.SetActive(hasBeauty);
        }

        ToggleVisitButton(!isOwnPlayer);
        UpdateVisitButtonLabel();

        SetBgHighlight(index, isOwnPlayer);

        this.playerId = playerId;
        this.playerName = playerName;
    }

    void UpdateVisitButtonLabel()
    {
        if (VisitButtonLabel != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_VISIT_TEXT");
            VisitButtonLabel.text = text;
        }
    }

    /// <summary>
    /// Highlights the player's own position with a transparent green background, and changes bg color every row.
    /// </summary>
    /// <param name="index"></param>
    public void SetBgHighlight(int index, bool isPlayer)
    {
        // Even indices (0, 2, ...) get the blue image, odd the dark blue; the own player always
        // gets only green.
        bool oddRow = index % 2 == 0;
        if (BlueBgImage != null)
        {
            BlueBgImage.gameObject.SetActive(isPlayer ? false : oddRow);
        }

        if (DarkBlueBgImage != null)
        {
            DarkBlueBgImage.gameObject.SetActive(!isPlayer && !oddRow);
        }

        if (GreenBgImage != null)
        {
            GreenBgImage.gameObject.SetActive(isPlayer);
        }
    }

    /// <summary>
    /// Hides and shows the visit neighbour button.
    /// </summary>
    /// <param name="shown"></param>
    public void ToggleVisitButton(bool shown)
    {
        if (VisitButton != null)
        {
            VisitButton.gameObject.SetActive(shown);
        }
    }

    /// <summary>
    /// Callback from the button that brings you to the neighbour's city.
    /// </summary>
    public void VisitButtonClicked()
    {
        // use null as connect callback, we're not in facebook connected state
        NeighbourRequestManager.Instance.RequestFetchNeighbour(playerId, null, playerName);
    }
}
