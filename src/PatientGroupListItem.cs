/*
 * A scroller cell showing a patient group with a title, the group count and one illness item per
 * illness type in the group; items are filled in list order and slots beyond the group's illness
 * count are hidden.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PatientGroupListItem : EnhancedScrollerCellView
{
    [SerializeField]
    private TextMeshProUGUI groupTitleLabel;
    [SerializeField]
    private TextMeshProUGUI groupCountLabel;
    [SerializeField]
    private List<IllnessListItem> groupIllnessList;



    public void Refresh(CityPatientGroup group)
    {
        RefreshGroupTitle(group);
        RefreshGroupCount(group);
        RefreshGroupIllnesses(group);
    }

    private void RefreshGroupTitle(CityPatientGroup group)
    {
        if (groupTitleLabel != null)
        {
            groupTitleLabel.text = "Group";
        }
    }

    private void RefreshGroupCount(CityPatientGroup group)
    {
        if (groupCountLabel != null)
        {
            groupCountLabel.text = group.GroupCount.ToString();
        }
    }

    private void RefreshGroupIllnesses(CityPatientGroup group)
    {
        int i = 0;
        // i indexes slots and j illness types; both advance together, and i ends at the first
        // unused slot for the hiding loop. Example: 2 illnesses and 4 slots fill slots 0 and 1 and
        // hide 2 and 3. A null slot still uses up its illness.
        for (int j = 0; j < group.IllnessTypes.Count && i < groupIllnessList.Count; ++i, ++j)
        {
            if (groupIllnessList[i] != null)
            {
                IllnessListData illnessData = new IllnessListData(group.IllnessTypes[j]);
                groupIllnessList[i].Refresh(illnessData);
            }
        }
        for (; i < groupIllnessList.Count; i++)
        {
            if (groupIllnessList[i] != null)
            {
                groupIllnessList[i].ToggleVisibility(false);
            }
        }
    }

    public void ToggleVisibility(bool flag)
    {
        this.gameObject.SetActive(flag);
    }
}
