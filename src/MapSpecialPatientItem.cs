/*
 * One special or VIP patient slot on the city map. UpdateStep, called by CityUIController while
 * the map is shown, asks the generator for the patient at Index: a new patient refreshes the name,
 * portraits, timer and rewards, while the same patient only updates the timer, and the pin shows
 * whenever there is a patient. Selection is shared through the static SelectedItem, which keeps
 * one item's pin and card open at a time. Opening a card scrolls the map to a target derived from
 * the item's anchored position. A request click sends a vehicle, clears the selection and shows a
 * localized message built from the last timer string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapSpecialPatientItem : MonoBehaviour
{
    //Real patient details.
    public int Index;                   //Index of this item, used for map consistency. Assumed in sequence starting at zero.
    public PatientClass GeneratorType;  //Generator this item belongs to.
    public PatientContainer Patient;    //Relevant patient.

    //UI component links.
    public Image PatientPortrait;
    public TextMeshProUGUI PatientName;
    public TextMeshProUGUI TimeToCollect;
    public TextMeshProUGUI TimeToCollectTitle;
    public RewardsPanel Rewards;
    public TextMeshProUGUI RewardsTitle;
    public TextMeshProUGUI SendButtonText;

    //UI objects.
    public GameObject DisplayCard;
    public GameObject MapAmbulanceCar;
    public GameObject MapPatientPin;
    public Image MapPatientPortrait;

    //Animation control.
    public RuntimeAnimatorController controllerScaleUp;
    public RuntimeAnimatorController controllerScaleDown;
    public RuntimeAnimatorController controllerCardOpen;
    public RuntimeAnimatorController controllerCardClose;
    /// <summary>
    /// Static and shared by all items, so at most one item is selected; selectedOpened records
    /// whether its card is open.
    /// </summary>
    private static MapSpecialPatientItem selectedItem;
    private static bool selectedOpened;

    /// <summary>
    /// The last timer string shown, reused in the vehicle sent message.
    /// </summary>
    private string timeToCollect;

    private SpecialPatientGenerator patientGenerator
    {
        get{ return SpecialPatientGenerator.GetGenerator(GeneratorType); }
    }

    public static MapSpecialPatientItem SelectedItem
    {
        get { return selectedItem; }
        // A null value closes and clears the current item, a first selection opens, selecting the
        // current item again flips it between open and closed, and selecting another item closes
        // the old one before opening the new one.
        set
        {
            if (value == null)
            {
                if (selectedItem != null)
                {
                    selectedItem.ToggleSelected(false);
                }

                selectedItem = value;
            }
            else if (selectedItem == null)
            {
                selectedItem = value;
                selectedItem.ToggleSelected(true);
            }
            else if (selectedItem == value)
            {
                selectedItem.ToggleSelected(!selectedOpened);
            }
            else
            {
                selectedItem.ToggleSelected(false);
                selectedItem = value;
                selectedItem.ToggleSelected(true);
            }
        }
    }

    // =========================================
    // Setup & Refresh Methods.
    // =========================================

    //Setup.
    private void Awake()
    {
        // Overwrites any Index set in the inspector with the item's position among its siblings.
        Index = transform.GetSiblingIndex();
    }

    private void Start()
    {
        UpdateBasicInfoLabels();
    }

    //Note: only basic labels, not patient specific.
    private void UpdateBasicInfoLabels()
    {
        if (TimeToCollectTitle != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_SPECIAL_PATIENT_TIMER_TITLE_TEXT");
            // A colon is appended to the localized title; the rewards title below gets the same
            // treatment.
            text += ':';
            TimeToCollectTitle.text = text;
        }

        if (SendButtonText != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_SPECIAL_PATIENT_SEND_BUTTON_TEXT");
            SendButtonText.text = text;
        }

        if (RewardsTitle != null)
        {
            string text = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
            text += ':';
            RewardsTitle.text = text;
        }
    }

    //Refresh.
    public void UpdateStep()
    {
        // Skipped entirely when the game loop says updates should not run, so the pin and timer
        // freeze.
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        bool ambulanceFlag = false;
        bool patientPinFlag;

        PatientContainer container = patientGenerator.GetSpecialPatient(Index);
        // Any change in the returned container triggers a full refresh. When it becomes null,
        // Patient is cleared and the pin hidden, but the object stays active and the card keeps
        // its old text.
        if (container != this.Patient)
        {
            this.Patient = container;
            if (this.Patient != null)
            {
                //This is a *new* patient - init the whole thing.
                InitialRefresh(this.Patient);
                this.gameObject.SetActive(true);
            }
        }
        else if (this.Patient != null)
        {
            RefreshTimeRemaining(this.Patient);
        }

        // The pin follows whether this slot currently has a patient.
        patientPinFlag = (Patient != null);

        if (MapAmbulanceCar != null)
        {
            MapAmbulanceCar.SetActive(ambulanceFlag);
        }

        if (MapPatientPin != null)
        {
            MapPatientPin.SetActive(patientPinFlag);
        }
    }

    private void InitialRefresh(PatientContainer container)
    {
        if (container == null)
        {
            return;
        }

        // The random dialog is picked once per new patient, so the shown rewards stay fixed until
        // the patient changes.
        PatientDialogBlocker dialog = PatientDialogBlocker.GetRandomDialog(container);

        RefreshPatientDetails(container);
        RefreshTimeRemaining(container);
        RefreshRewards(dialog);
    }

    private void RefreshPatientDetails(PatientContainer container)
    {
        if (PatientName != null)
        {
            PatientName.text = container.Name;
        }

        Sprite patientImage = PersonManager.GetPatientPortrait(container.PatientSubClass, container.IllnessType);

        if (PatientPortrait != null)
        {
            PatientPortrait.sprite = patientImage;
        }

        if (MapPatientPortrait != null)
        {
            MapPatientPortrait.sprite = patientImage;
        }
    }

    private void RefreshTimeRemaining(PatientContainer container)
    {
        if (TimeToCollect != null)
        {
            // The collection time is turned into text by StringUtil and also kept for the sent
            // message.
            int t = SpecialPatientGenerator.GetPatientCollectionTime(container);
            string sMinutes = StringUtil.GetTimeString(t, false);
            timeToCollect = sMinutes;
            TimeToCollect.text = sMinutes;
        }
    }

    private void RefreshRewards(PatientDialogBlocker dialog)
    {
        // Nothing is shown without a rewards panel or a dialog.
        if (Rewards == null || dialog == null)
        {
            return;
        }

        RewardItem reward = dialog.Rewards;
        Rewards.RefreshRewardDisplay(reward);
    }

    // =========================================
    // User Inputs.
    // =========================================

    public void OnRequestClick()
    {
        if (patientGenerator.CanSendSpecialRequest())
        {
            patientGenerator.SendSpecialRequest(Index);
            // Clearing the selection closes this item's card through the setter.
            SelectedItem = null;

            string template = GetVehicleSentText(GeneratorType);
            // The localized template is formatted with the stored timer string as its first
            // argument.
            string content = string.Format(template, timeToCollect);

            UIController.Instance.ShowInfoMessage(content);
        }
        else
        {
            string content = GetNoVehicleAvailableText(GeneratorType);
            UIController.Instance.ShowInfoMessage(content);
        }
    }

    private string GetVehicleSentText(PatientClass generatorType)
    {
        if (generatorType == PatientClass.Vip)
        {
            return LocalizationManager.GetText("UI_CITY_VIP_PATIENT_HELICOPTER_SENT");
        }
        else
        {
            return LocalizationManager.GetText("UI_CITY_SPECIAL_PATIENT_AMBULANCE_SENT");
        }
    }

    private string GetNoVehicleAvailableText(PatientClass generatorType)
    {
        if (generatorType == PatientClass.Vip)
        {
            return LocalizationManager.GetText("UI_CITY_VIP_PATIENT_NO_HELICOPTERS");
        }
        else
        {
            return LocalizationManager.GetText("UI_CITY_SPECIAL_PATIENT_NO_AMBULANCES");
        }
    }

    private AmbulanceSlot FindSlotForThisItem()
    {
        // Returns the first slot that has a target container and whose map index matches this
        // item, or null if none does.
        for (int i = 0; i < patientGenerator.GetAmbulanceSlotsCount(); i++)
        {
            AmbulanceSlot slot = patientGenerator.GetAmbulanceSlot(i);

            bool slotIsiteThis = (slot != null && slot.TargetContainer != null && slot.PatientMapIndex == Index);
            if (slotIsiteThis)
            {
                return slot;
            }
        }

        return null;
    }

    public void OnMapPinClick()
    {
        SelectedItem = this;   
    }

    // =========================================
    // Animation/Scrolling.
    // =========================================

    private void AutoScrollMapOnPin()
    {
        // The pin's anchored position is mapped, per axis, to normalized scroll coordinates for
        // CityUIController.
        Vector2 v = gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector2 scrollTarget = new Vector2(targetX(v.x), targetY(v.y));
        UIController.Instance.CityUIController.ScrollMapToTargetPin(scrollTarget);
    }

    private float targetX(float input) 
    { 
        // Piecewise: below -25 gives 0, -25 to 0 maps to 0 to 0.66, 0 to 25 maps to 0.66 to 1, and
        // above that gives 1. For example, -12.5 gives 0.33 and 10 gives 0.66 + 0.34 × 0.4 =
        // 0.796.
        if (input < -25)
        {
            return 0;
        }
        else if (input < 0)
        {
            return Mathf.Lerp(0f, 0.66f, (input + 25f) / 25f);
        }
        else if (input < 25)
        {
            return Mathf.Lerp(0.66f, 1f, input / 25f);
        }
        else
        {
            return 1;
        }
    }

    private float targetY(float input) 
    { 
        // Same shape with bounds of -38 and 30 and a midpoint of 0.6. For example, -19 gives 0.3
        // and 15 gives 0.6 + 0.4 × 0.5 = 0.8.
        if (input < -38)
        {
            return 0;
        }
        else if (input < 0)
        {
            return Mathf.Lerp(0f, 0.6f, (input + 38f) / 38f);
        }
        else if (input < 30)
        {
            return Mathf.Lerp(0.6f, 1f, input / 30f);
        }
        else
        {
            return 1;
        }
    }

    private void ToggleSelected(bool flag)
    {
        ToggleButton(flag);
        ToggleCard(flag);
        // Only the SelectedItem setter calls this, so the static flag follows the selected item's
        // state.
        selectedOpened = flag;
    }

    private void ToggleButton(bool open)
    {
        Animator anim = MapPatientPin.GetComponent<Animator>();
        // Without an Animator on the pin or card, the animation change is skipped.
        if (anim != null)
        {
            if (open)
            {
                anim.runtimeAnimatorController = controllerScaleUp;
            }
            else
            {
                anim.runtimeAnimatorController = controllerScaleDown;
            }
        }
    }

    private void ToggleCard(bool open)
    {
        Animator anim = DisplayCard.GetComponent<Animator>();
        if (anim != null)
        {
            if (open)
            {
                anim.runtimeAnimatorController = controllerCardOpen;
                // Auto scrolling happens only when a card opens and it has an Animator.
                AutoScrollMapOnPin();
            }
            else
            {
                anim.runtimeAnimatorController = controllerCardClose;
            }
        }
    }
}
