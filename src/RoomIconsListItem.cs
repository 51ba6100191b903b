/*
 * Draws one slot in a row of room icons. Both refresh methods set the room's icon and short name,
 * then choose the marks and background tint for the slot's state and make the slot visible, so a
 * hidden slot reappears whenever it is refreshed. The neutral state hides both marks on a white
 * background; a status shows either the checkmark or the X mark with the matching tint. The arrow
 * indicator is set on its own and neither refresh touches it.
 */
using UnityEngine;

using TMPro;

using UnityEngine.UI;

public class RoomIconsListItem : MonoBehaviour
{

    public static readonly Color SuccessColor = UIUtil.HexToColor("B4FC36FF");
    public static readonly Color FailureColor = UIUtil.HexToColor("FC3636FF");

    public Image BgImage;
    public Image RoomIcon;
    public Image CheckmarkIcon;
    public Image XMarkIcon;
    public GameObject ArrowIndicator;
    public TextMeshProUGUI RoomShortName;

    /// <summary>
    /// Used for a room whose goal has not been started, which the owning list signals with a status
    /// of 0.
    /// </summary>
    public void RefreshNeutral(RoomType roomType)
    {
        RefreshBaseDetails(roomType);

        // Hide marks
        ToggleXMark(false);
        ToggleCheckMark(false);

        // Use a neutral colored bg hug
        SetBgImageColor(Color.white);

        Show();
    }

    /// <summary>
    /// This method and the helpers below each check their reference for null, so an item with some
    /// references unassigned still updates the others.
    /// </summary>
    private void RefreshBaseDetails(RoomType roomType)
    {
        // Room icon
        if (RoomIcon != null)
        {
            Sprite roomIcon = RoomDefinition.GetRoomIcon(roomType);
            RoomIcon.sprite = roomIcon;
        }

        // Room short name
        if (RoomShortName != null)
        {
            string shortName = RoomDefinition.GetRoomShortName(roomType);
            RoomShortName.text = shortName;
        }
    }

    public void RefreshWithStatus(RoomType roomType, bool success)
    {
        RefreshBaseDetails(roomType);

        if (success)
        {
            ToggleXMark(false);
            ToggleCheckMark(true);

            // Color approval green
            SetBgImageColor(SuccessColor);
        }
        else
        {
            ToggleXMark(true);
            ToggleCheckMark(false);

            // Color alert red
            SetBgImageColor(FailureColor);
        }

        Show();
    }

    public void ToggleArrowIndicator(bool show)
    {
        if (ArrowIndicator != null)
        {
            ArrowIndicator.SetActive(show);
        }
    }

    #region State flag methods

    private void ToggleXMark(bool flag)
    {
        if (XMarkIcon != null)
        {
            XMarkIcon.gameObject.SetActive(flag);
        }
    }

    private void ToggleCheckMark(bool flag)
    {
        if (CheckmarkIcon != null)
        {
            CheckmarkIcon.gameObject.SetActive(flag);
        }
    }

    private void SetBgImageColor(Color color)
    {
        if (BgImage != null)
        {
            BgImage.color = color;
        }
    }

    #endregion

    #region Show/hide parent methods

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    #endregion

    #region Button methods

    public void OnClick()
    {

    }

    #endregion

}
