/*
 * Pairs an illness type with a list cell. IllnessListData carries the type and reports it as
 * visible only once it is discovered. IllnessListItem stores that data on Refresh and then fills
 * the name and portrait from the illness and resource managers, and subclasses extend Refresh and
 * read the protected data field.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IllnessListData
{
    public IllnessType IllnessType;

    public IllnessListData(IllnessType illnessType)
    {
        this.IllnessType = illnessType;
    }

    public bool IsVisible()
    {
        bool isDiscovered = IllnessManager.IsIllnessDiscovered(IllnessType);
        return isDiscovered;
    }
}

/// <summary>
/// Base list item for a regular illness. Inherited for specific use cases like illness stats or min-game diagnosis.
/// </summary>
public class IllnessListItem : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    public TextMeshProUGUI IllnessNameText;
    public Image IllnessImage;

    /// <summary>
    /// Kept after Refresh so subclasses can read it; when it is null, the name and image are left
    /// unchanged.
    /// </summary>
    protected IllnessListData data;



    public virtual void Refresh(IllnessListData data)
    {
        this.data = data;
        RefreshIllnessName();
        RefreshIllnessImage();
    }

    void RefreshIllnessName()
    {
        if (data == null)
        {
            return;
        }

        if (IllnessNameText != null)
        {
            IllnessNameText.text = IllnessManager.GetIllnessByType(data.IllnessType).Name;
        }
    }

    void RefreshIllnessImage()
    {
        if (data == null)
        {
            return;
        }

        if (IllnessImage != null)
        {
            Sprite sprite = ResourcesManager.Instance.GetIllnessPortrait(data.IllnessType);
            IllnessImage.sprite = sprite;
        }
    }

    public void ToggleVisibility(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
