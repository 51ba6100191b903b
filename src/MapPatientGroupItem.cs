/*
 * Map card for one city patient group, chosen by the item's sibling index. On each fixed step that
 * the game loop allows, it looks the group up in CityPatientGroupManager, hides the card when
 * there is none, and fills the illnesses and price once when a group exists and the card is
 * hidden. The send button checks for a free ambulance slot, charges the price, fetches the group
 * again with the flag set to true, restarts the group timer and sends the request.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MapPatientGroupItem : MonoBehaviour
{
    //Components.
    [SerializeField] private GameObject DisplayObject;
    [SerializeField] private TextMeshProUGUI PriceText;
    [SerializeField] private List<IllnessListItem> groupIllnesses;

    //Links.
    private int groupIndex;

    // Accessors.
    private CityPatientGroup patientGroup
    {
        // Looked up again on every access, so it always reflects the manager's current group at
        // this index.
        get { return CityPatientGroupManager.Instance.GetPatientGroup(groupIndex, false); }
    }
    private SpecialPatientGenerator patientGenerator
    {
        get { return SpecialPatientGenerator.GetGenerator(PatientClass.Special); }
    }

    //Initial setup.
    public void Awake()
    {
        // The position among siblings decides which group this card shows.
        groupIndex = transform.GetSiblingIndex();
        ToggleVisibility(false);
    }

    //Step.
    private void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        Refresh();
    }

    public void Refresh()
    {
        //If no group, hide item.
        if(patientGroup == null)
        {
            ToggleVisibility(false);
            return;
        }

        //Otherwise, refresh item info.
        if (!IsVisible())
        {
            RefreshIllnesses();
            ToggleVisibility(true);
            PriceText.text = patientGroup.GetPrice().ToString();
        }
    }

    private void RefreshIllnesses()
    {
        //Update as many illnesses as there are.
        int i = 0;
        // i walks the UI slots and j the illness types together, stopping at the shorter list. For
        // example, two illnesses and four slots fill slots 0 and 1, and the second loop hides
        // slots 2 and 3. A null slot is passed over but still uses up an index.
        for (int j = 0; j < patientGroup.IllnessTypes.Count && i < groupIllnesses.Count; i++, j++)
        {
            if (groupIllnesses[i] != null)
            {
                IllnessListData container = new IllnessListData(patientGroup.IllnessTypes[j]);
                groupIllnesses[i].Refresh(container);
            }
        }

        //Disable rest.
        for (; i < groupIllnesses.Count; i++)
        {
            groupIllnesses[i].ToggleVisibility(false);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        if (DisplayObject != null && DisplayObject.activeSelf != flag)
        {
            DisplayObject.SetActive(flag);
        }
    }

    public bool IsVisible()
    {
        return DisplayObject != null && DisplayObject.activeSelf;
    }

    public void OnSendButtonClick()
    {
        if (!patientGenerator.AvailableSlots())
        {
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("UI_CITY_SPECIAL_PATIENT_NO_AMBULANCES"));
            return;
        }

        // The price is cast to long; if payment fails, the method ends here without a message of
        // its own.
        bool success = PlayerProfile.CurrentPlayer.Pay((long)patientGroup.GetPrice(), Currency.Regular);
        if (!success)
        {
            return;
        }

        // Fetched again with the second argument true; the timer and request go ahead only when a
        // group comes back.
        CityPatientGroup group = CityPatientGroupManager.Instance.GetPatientGroup(groupIndex, true);
        if (group != null)
        {
            CityPatientGroupManager.Instance.InitNewPatientGroupTimer();
            patientGenerator.SendGroupRequest(group);
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("UI_EVENTS_AMBULANCE_SENT_FOR_GROUP"));
        }
    }
}
