/*
 * Shows one player's name, display level and reputation in the city view, in either a small
 * collapsed form or a large expanded form. The static SelectedDetailsPanel keeps at most one panel
 * expanded: assigning it collapses the previous panel and expands the new one. Init binds a player
 * and the object is hidden while none is bound. Tapping a small panel selects it unless it belongs
 * to the own hospital, and the visit button asks to fetch that player's hospital.
 */
using UnityEngine;
using TMPro;

public class CityPlayerDetailsPanel : MonoBehaviour
{
    public bool IsOwnHospital;
    public GameObject LargeDetailsPanel;
    public TextMeshProUGUI ReputationLabel;
    public TextMeshProUGUI LevelLabel;
    public TextMeshProUGUI NameLabel;
    public TextMeshProUGUI VisitButtonLabel;
    public GameObject SmallDetailsPanel;
    public TextMeshProUGUI SmallName;
    public TextMeshProUGUI SmallLevel;

    /// <summary>
    /// Shared by every instance, so selecting one panel affects whichever panel was selected
    /// before.
    /// </summary>
    private static CityPlayerDetailsPanel selectedDetailsPanel;
    public static CityPlayerDetailsPanel SelectedDetailsPanel
    {
        get { return selectedDetailsPanel; }
        // Collapses the old panel before expanding the new one. Reassigning the same panel
        // collapses and then re-expands it, and assigning null collapses the current one.
        set
        {
            if (selectedDetailsPanel != null)
            {
                selectedDetailsPanel.ToggleSelected(false);
            }
            
            selectedDetailsPanel = value;

            if (selectedDetailsPanel != null)
            {
                selectedDetailsPanel.ToggleSelected(true);
            }
        }
    }

    private PlayerContainer player;

    private void Start()
    {
        // Every panel starts collapsed, with the small view shown.
        ToggleSelected(false);
        UpdateBasicInfoLabels();
    }

    private void UpdateBasicInfoLabels()
    {
        if (VisitButtonLabel != null)
        {
            string visitButtonText = LocalizationManager.GetText("UI_CITY_VISIT_TEXT");
            VisitButtonLabel.text = visitButtonText;
        }
    }

    public void Init(PlayerContainer player)
    {
        this.player = player;
        Refresh();
    }

    public void Refresh()
    {
        // Hides itself while no player is bound. Otherwise it fills every label.
        gameObject.SetActive(player != null);

        if (player == null) return;

        RefreshReputationText();
        RefreshLevelText();
        RefreshNameText();
    }

    private void RefreshNameText()
    {
        if (NameLabel != null)
        {
            NameLabel.text = player.PlayerName;
        }

        if (SmallName != null)
        {
            SmallName.text = player.PlayerName;
        }
    }

    private void RefreshReputationText()
    {
        // Maps the raw reputation number to a named reputation level. The lookup happens even when
        // the label is unassigned.
        PlayerReputationLevel reputationLevel = PlayerReputationManager.GetPlayerReputationLevel(player.Reputation);
        string name = reputationLevel.Name;
        if (ReputationLabel != null)
        {
            ReputationLabel.text = name;
        }
    }

    private void RefreshLevelText()
    {
        // Experience is turned into a level, and then into the displayed level number, which both
        // labels show.
        int playerLevel = PlayerProfile.GetPlayerLevelForExp(player.Exp);

        if (LevelLabel != null)
        {
            LevelLabel.text = PlayerProfile.GetUserDisplayLevel(playerLevel).ToString();
        }

        if (SmallLevel != null)
        {
            SmallLevel.text = PlayerProfile.GetUserDisplayLevel(playerLevel).ToString();
        }
    }
    
    /// <summary>
    /// Showing also refreshes the panel, which hides it again if no player is bound.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        gameObject.SetActive(flag);

        if (flag)
        {
            Refresh();
        }
    }

    public void VisitPlayerButtonClicked()
    {
        // Only acts when a player is bound.
        if (player != null)
        {
            NeighbourRequestManager.Instance.RequestFetchNeighbour(player.PlayerId, null, player.PlayerName);    
        }
    }

    public void SmallDetailsButtonTapped()
    {
        // The own hospital's panel never becomes the selected one.
        if (IsOwnHospital == false)
        {
            CityPlayerDetailsPanel.SelectedDetailsPanel = this;    
        }
    }

    /// <summary>
    /// The large and small views are always opposite: expanded shows large, collapsed shows small.
    /// </summary>
    private void ToggleSelected(bool flag)
    {
        if (LargeDetailsPanel != null)
        {
            LargeDetailsPanel.gameObject.SetActive(flag);    
        }

        if (SmallDetailsPanel != null)
        {
            SmallDetailsPanel.gameObject.SetActive(!flag);    
        }
    }
}
