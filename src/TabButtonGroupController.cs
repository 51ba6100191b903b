using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Controls the UI of a group of buttons in row or column that act as tabs
/// </summary>
public class TabButtonGroupController : MonoBehaviour {
    #region Variables, Properties and Emitters

    /// <summary>
    /// The list of buttons to act as tabs with nothing in between.
    /// </summary>
    private List<Button> Buttons;

    /// <summary>
    /// The bg images for the respective buttons.  Used to change the bg image of a tab button when selected/deselected.
    /// </summary>
    private List<Image> ButtonBgImages;

    /// <summary>
    /// The top level texture for a selected button.
    /// </summary>
    public Sprite TabSelectedSprite;

    /// <summary>
    /// The bottom level texture for all buttons.
    /// </summary>
    public Sprite TabDeselectedSprite;

    private Button currentTabButton;

    /// <summary>
    /// The default selected tab when shown.  Normally index 0.
    /// </summary>
    [SerializeField]
    int DefaultSelectedTab;

    #endregion

    #region Lifecycle

    /// <summary>
    /// Set up references and events
    /// </summary>
    private void Start()
    {
        // Only direct children with a Button become tabs, in sibling order.
        Buttons = new List<Button>();

        var childObjCount = transform.childCount;
        for (int i = 0; i < childObjCount; i++)
        {
            var childObj = transform.GetChild(i);
            var button = childObj.GetComponent<Button>();

            if (button != null)
            {
                Buttons.Add(button);
            }
        }

        // With no buttons, ButtonBgImages stays null and clicks are ignored by the range check.
        if(Buttons.IsEmpty())
        {
            return;
        }

        // Images are skipped when missing, so their indices can drift from Buttons; lookups only
        // check bounds.
        ButtonBgImages = new List<Image>(Buttons.Count);
        for(int i = 0; i < Buttons.Count; i++)
        {
            var button = Buttons[i];
            if (button == null)
            {
                continue;
            }

            // Copied so each listener captures its own index rather than the loop variable.
            int index = i;
            button.onClick.AddListener(() => TabButtonClicked(index));

            var curImageBg = button.GetComponentInChildren<Image>();
            if (curImageBg != null)
            {
                ButtonBgImages.Add(curImageBg);
            }
        }
    }

    /// <summary>
    /// Override OnEnable so when the panel is reopened, default selected tab can be selected. 
    /// </summary>
    private void OnEnable()
    {
        // OnEnable runs before Start on first enable, so Buttons is null then and the default tab
        // waits for the next enable.
        if (Buttons != null && !Buttons.IsEmpty() && 
            DefaultSelectedTab >= 0 && DefaultSelectedTab < Buttons.Count)
        {
            TabButtonClicked(DefaultSelectedTab);
        }
    }

    #endregion

    #region Tab Listners

    /// <summary>
    /// Select the clicked tab and deselect the previous tab
    /// </summary>
    /// <param name="index">Index.</param>
    public void TabButtonClicked(int index)
    {
        if (index < 0 || index >= Buttons.Count)
        {
            return;
        }

        // IndexOf gives -1 when no tab was selected, so nothing is deselected.
        int currentButtonIndex = Buttons.IndexOf(currentTabButton);
        if (currentButtonIndex >= 0 && currentButtonIndex < ButtonBgImages.Count)
        {
            DeselectButton(ButtonBgImages[currentButtonIndex]);
        }

        currentTabButton = Buttons[index];
        if (index >= 0 && index < ButtonBgImages.Count)
        {
            SelectButton(ButtonBgImages[index]);
        }

        ReorderButtons();
    }

    #endregion // Tab listeners
    #region Button Sprite Activation

    /// <summary>
    /// Reorders the buttons so that the current tab is on top and the rest
    /// are in the original order.
    /// </summary>
    private void ReorderButtons()
    {
        // Resets original order first, then puts the selected tab last so it draws on top of its
        // neighbours.
        for (int i = 0; i < Buttons.Count; i++)
        {
            if (Buttons[i] == null)
                continue;

            Buttons[i].transform.SetSiblingIndex(i);
        }

        if (currentTabButton == null)
        {
            return;
        }

        currentTabButton.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Set the sprite of the bgImage passed in to use the SelectedTabSprite
    /// </summary>
    /// <param name="bgImage">Background image of a button</param>
    private void SelectButton(Image bgImage)
    {
        if (bgImage != null)
        {
            bgImage.sprite = TabSelectedSprite;
        }
    }

    /// <summary>
    /// Sets the sprite of the bgImage passed in to use the DeselectedTabSprite
    /// </summary>
    /// <param name="bgImage">Background image of a button</param>
    private void DeselectButton(Image bgImage)
    {
        if (bgImage != null)
        {
            bgImage.sprite = TabDeselectedSprite;
        }
    }

    #endregion
}
