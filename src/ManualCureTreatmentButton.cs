/*
 * Displays one treatment choice on the manual diagnosis screen and forwards the player's pick to
 * the owning ManualCureDiagnosisPanel. InitButton sets the treatment and parent; Refresh then
 * rebuilds each part from the patient: name and room icon, status text, room level and doctor, the
 * send button, effect text, cost and time from the highest-level room of that type, and the
 * symptom the treatment examines. Availability is asked of TreatmentManager on every read and
 * again on click, so a button refreshed while available does nothing if the treatment has since
 * become impossible.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManualCureTreatmentButton : MonoBehaviour
{
    public TextMeshProUGUI TreatmentNameText;
    public Image TreatmentRoomIcon;

    public TextMeshProUGUI TreatmentCostText;
    public TextMeshProUGUI TreatmentTimeText;

    public Image BgImageUnavailable;
    public TextMeshProUGUI TreatmentEffectsText;

    public TextMeshProUGUI BottomText;

    public GameObject ButtonUIElement;
    public TextMeshProUGUI ButtonSendText;

    public SpecialSymptomNode SymptomNode;

    /// <summary>
    /// Set by InitButton; every refresh step and the click handler query TreatmentManager with it.
    /// </summary>
    public TreatmentType TreatmentType;
    public Image RoomImage;
    public TextMeshProUGUI RoomLevelText;
    public Image RoomDoctorPortraitImage;
    public TextMeshProUGUI RoomDoctorNameText;

    private ManualCureDiagnosisPanel parent;

    /// <summary>
    /// Not cached: each read asks TreatmentManager, so two reads within one Refresh can differ.
    /// </summary>
    public bool IsTreatmentPossible
    {
        get
        {
            return TreatmentManager.IsTreatmentPossible(TreatmentType);
        }
    }

    private void Start()
    {

    }

    /// <summary>
    /// Without this call parent stays null and OnButtonClick forwards nothing.
    /// </summary>
    public void InitButton(TreatmentType type, ManualCureDiagnosisPanel parent)
    {
        this.parent = parent;
        TreatmentType = type;
    }

    public void Refresh(Patient patient)
    {
        if (patient == null)
        {
            return;
        }
        // received means the patient already had this treatment; effective is TreatmentManager's
        // verdict against the symptoms found so far.
        bool received = patient.TreatmentsReceived.Contains(TreatmentType);
        bool effective = TreatmentManager.WasTreatmentEffective(TreatmentType, patient.SpecialSymptoms);
        RoomType roomType = TreatmentManager.GetTreatmentRoomType(TreatmentType);


        RefreshTreatmentNameAndIcon(roomType);
        RefreshBottomText(roomType, IsTreatmentPossible, received);
        RefreshTreatmentRoomInfo(patient);
        RefreshTreatmentDisplay(IsTreatmentPossible, received);
        RefreshTreatmentEffectsText(received, effective);

        Room maxRoom = RoomManager.GetMaxLeveledRoom(roomType);
        RefreshTreatmentCostText(maxRoom);
        RefreshTreatmentTimeText(maxRoom);

        RefreshDiscoverableSymptom();
    }

    private void RefreshTreatmentNameAndIcon(RoomType roomType)
    {
        if (TreatmentNameText != null)
        {
            string text = UIUtil.GetColoredText(Constants.HexColorYellow, TreatmentManager.GetTreatmentName(TreatmentType));
            TreatmentNameText.text = text;
        }
        if (TreatmentRoomIcon != null)
        {
            Sprite roomIcon = RoomDefinition.GetRoomIcon(roomType);
            TreatmentRoomIcon.sprite = roomIcon;
        }
    }

    private void RefreshBottomText(RoomType roomType, bool available, bool received)
    {
        string text = string.Empty;
        // At most one message, by priority: a missing room wins over an already-received
        // treatment; an available, unreceived treatment shows no text and the label is hidden.
        if (!available)
        {
            text = string.Format(LocalizationManager.GetText("MANUALCURE_UI_REQUIRES_TEXT"), UIUtil.GetColoredText(Constants.HexColorRed, RoomDefinition.GetRoomName(roomType)));
        } else if (received)
        {
            text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("MANUALCURE_UI_DIAGNOSISINCONCLUSIVE_TEXT"));
        } else
        {
            text = string.Empty;
        }

        if (BottomText != null)
        {
            BottomText.text = text;

            BottomText.gameObject.SetActive(text.Length > 0);
        }
    }

    private void RefreshTreatmentRoomInfo(Patient patient)
    {
        // The best room for this patient supplies the doctor and level shown here, while cost and
        // time below use the highest-level room, which can be a different room.
        Room bestRoom = TreatmentManager.GetBestRoomForTreatment(TreatmentType, patient);
        RoomType roomType = TreatmentManager.GetTreatmentRoomType(TreatmentType);
        if (RoomImage != null)
        {
            RoomImage.sprite = RoomDefinition.GetRoomIcon(roomType);
        }
        string doctorName = string.Empty;
        string levelText = string.Empty;
        Sprite doctorPortrait = null;
        
        if (bestRoom != null)
        {
            if (bestRoom.CurrentDoctor != null)
            {
                doctorName = bestRoom.CurrentDoctor.GetName();
                doctorPortrait = bestRoom.CurrentDoctor.GetPortrait();
            }
            // Level is shown one-based: Level 0 displays as 1.
            levelText = (bestRoom.Level + 1).ToString();
        }
        
        if (RoomDoctorNameText != null)
        {
            RoomDoctorNameText.text = doctorName;
        }
        if (RoomLevelText != null)
        {
            RoomLevelText.text = levelText;
            // The level's parent container is hidden when there is no best room, since levelText
            // is then empty.
            RoomLevelText.transform.parent.gameObject.SetActive(levelText.Length > 0);
        }
        if (RoomDoctorPortraitImage != null)
        {
            RoomDoctorPortraitImage.sprite = doctorPortrait;
            // The portrait is hidden when there is no room or the room has no doctor.
            RoomDoctorPortraitImage.gameObject.SetActive(doctorPortrait != null);
        }
    }

    public void RefreshTreatmentDisplay(bool available, bool received)
    {
        if (BgImageUnavailable != null)
        {
            // This background marks treatments already received, whether or not they are
            // available.
            BgImageUnavailable.gameObject.SetActive(received);
        }
        
        // The send button appears only when the treatment can be done and has not been received
        // yet.
        if (available && !received)
        {
            ButtonUIElement.gameObject.SetActive(true);
            ButtonSendText.text = LocalizationManager.GetText("UI_CITY_SPECIAL_PATIENT_SEND_BUTTON_TEXT");
        }
        else
        {
            ButtonUIElement.gameObject.SetActive(false);
        }
    }

    private void RefreshTreatmentEffectsText(bool received, bool effective)
    {
        if (TreatmentEffectsText != null)
        {
            // The effects text appears only after the treatment was received; it then reads
            // symptom found if effective, otherwise inconclusive.
            TreatmentEffectsText.gameObject.SetActive(received);
        }
        if (!received)
        {
            return;
        }

        string text = string.Empty;
        if (effective)
        {
            text = LocalizationManager.GetText("MANUALCURE_UI_SYMPTOMFOUND_TEXT");
        } else
        {
            text = LocalizationManager.GetText("MANUALCURE_UI_INCONCLUSIVE_TEXT");
        }

        if (TreatmentEffectsText != null)
        {
            TreatmentEffectsText.text = text;
        }
    }

    private void RefreshTreatmentCostText(Room room)
    {
        // A null room, meaning no room of that type was found, leaves the label unchanged.
        if (room == null)
        {
            return;
        }

        if (TreatmentCostText != null)
        {
            string text = room.GetTotalIncomePerTreatment().ToString();
            TreatmentCostText.text = text;
            TreatmentCostText.gameObject.SetActive(false);
        }
    }

    private void RefreshTreatmentTimeText(Room room)
    {
        if (room == null)
        {
            return;
        }

        if (TreatmentTimeText != null)
        {
            string text = StringUtil.GetTimeString(room.GetTotalTreatmentTime(), false);
            TreatmentTimeText.text = text;
            TreatmentTimeText.gameObject.SetActive(false);
        }
    }

    private void RefreshDiscoverableSymptom()
    {
        // Only the first examined symptom is shown; a null or empty list leaves the node as it
        // was.
        List<SpecialSymptomType> discoverableSymptoms = TreatmentManager.GetTreatmentExaminedSymptoms(this.TreatmentType);
        if (discoverableSymptoms == null || discoverableSymptoms.IsEmpty())
        {
            return;
        }

        SpecialSymptomType symptom = discoverableSymptoms[0];
        Sprite icon = SpecialSymptomManager.GetSymptomSprite(symptom);
        SymptomNode.ChangeIcon(icon);
    }

    public void OnButtonClick()
    {
        RoomType roomType = TreatmentManager.GetTreatmentRoomType(TreatmentType);
        bool available = TreatmentManager.IsTreatmentPossible(TreatmentType);
        // Checked again at click time so a stale button cannot send a treatment that is no longer
        // possible.
        if (!available)
        {
            return;
        }
        if (parent != null)
        {
            parent.TreatmentButtonClicked(this.TreatmentType);
        }
    }
}
