/*
 * Drives the patient info panel. Refresh stores the patient and draws the name, illness, portrait,
 * status and buttons. After that, FixedUpdate reads the selected person from GameController on
 * each fixed step and redraws the status, bars, comment bubble, buttons and visited rooms. It
 * hides the panel once the selection is no longer a patient. Patients with a special illness get
 * SpecialPatientPanel in place of the regular buttons. The button handlers act on the stored
 * patient and pass the work to GameController, UIController or helper classes.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using DoozyUI;

public class PatientInfoController : MonoBehaviour
{
	/// <summary>
	/// Set by Refresh and overwritten by UpdateStep; while it is null, FixedUpdate only keeps the
	/// panel hidden.
	/// </summary>
	protected Patient patient;

	public TextMeshProUGUI PatientNameText;
	public TextMeshProUGUI PatientIllnessText;
	public Image PatientPortrait;
	public TextMeshProUGUI PatientStatusText;

	public TextMeshProUGUI SendHomeButtonLabel;
	public TextMeshProUGUI QueueButtonLabel;

	public Button SendHomeButton;
	public Button QueueButton;
	public Button GiveBoosterButton;

	private Image SendHomeButtonImage;
	private Image QueueButtonImage;
	private Image GiveBoosterButtonImage;

	public LoaderBarWithIcon HappinessBar;
	public LoaderBarWithIcon HealthBar;

	public GameObject RegularPatientPanel;

	public SpecialPatientInfoController SpecialPatientPanel;
	public DoozyUI.UIElement PatientCommentBubble;
	public TextMeshProUGUI PatientCommentText;
	public EquippableItemsListPanel BoostersPanel;
	public EquipmentSlotUIItem patientBoosterUiItem;
	/// <summary>
	/// A single slot object, created in Awake and bound again to the current patient each time the
	/// boosters panel opens.
	/// </summary>
	private PatientBoosterSlot patientBoosterSlot;

	public RoomIconsList VisitedRoomsList;
	public TextMeshProUGUI VisitedRoomsLabel;

	/// <summary>
	/// Each button's Image is cached here so the update methods can swap in the grayscale material
	/// without looking it up on every step.
	/// </summary>
	private void Awake()
	{
		patientBoosterSlot = new PatientBoosterSlot ();

		if (SendHomeButton != null)
		{
			SendHomeButtonImage = SendHomeButton.GetComponent<Image> ();
		}

		if (QueueButton != null)
		{
			QueueButtonImage = QueueButton.GetComponent<Image> ();
		}

		if (GiveBoosterButton != null)
		{
			GiveBoosterButtonImage = GiveBoosterButton.GetComponent<Image> ();
		}
	}

	private void Start()
	{
		UpdateLocalizedLabels ();
	}

	protected virtual void UpdateLocalizedLabels()
	{
		if (SendHomeButtonLabel != null)
		{
			string sendHomeText = LocalizationManager.GetText ("PATIENT_DIALOG_SENDHOME_TEXT");
			SendHomeButtonLabel.text = sendHomeText;
		}

		if (QueueButtonLabel != null)
		{
			string queueText = LocalizationManager.GetText ("UI_ROOMSELECT_QUEUE_TEXT");
			QueueButtonLabel.text = queueText;
		}

		if (VisitedRoomsLabel != null)
		{
			string visitedRoomsText = LocalizationManager.GetText ("UI_HELICOPTER_VISITEDROOMS_TEXT");
			VisitedRoomsLabel.text = visitedRoomsText;
		}
	}
		
	protected virtual void FixedUpdate()
	{
		// Once the patient is null, updates stop until Refresh supplies a patient again, even if a
		// patient is selected later.
		if (patient == null)
		{
			ToggleVisibility (false);
			return;
		}

		UpdateStep ();
	}

	protected virtual void UpdateStep()
	{
		// The panel follows the game's current selection, so selecting another patient retargets
		// it without a new Refresh.
		patient = GetCurentPatient ();

		if (patient == null)
		{
			ToggleVisibility (false);
			return;
		}

		UpdatePatientStatus ();
		UpdateHappinessBar ();
		UpdateHealthBar ();
		UpdateCommentBubble ();
		UpdateControlButtons ();
		UpdateVisitedRooms ();

		if (SpecialPatientPanel != null)
		{
			SpecialPatientPanel.Refresh (patient);
		}
	}

	public virtual void Refresh(Patient patient)
	{
		// UpdatePatientStatus and UpdateControlButtons read the field, not the argument, so the
		// patient is stored before drawing.
		this.patient = patient;

		RefreshBaseDisplay (patient);

		UpdateControlButtons ();
	}

	protected virtual void RefreshBaseDisplay(Patient patient)
	{
		if (PatientNameText != null)
		{
			PatientNameText.text = patient.GetName ();
		}

		if (PatientIllnessText != null)
		{
			PatientIllnessText.text = patient.Illness.Name;
		}
			
		UpdatePatientStatus ();

		if (PatientPortrait != null)
		{
			Sprite icon = PersonManager.GetPatientPortrait (patient.PatientSubClass, patient.Illness.IllnessType);

			// A missing portrait leaves the previous sprite in place.
			if (icon != null)
			{
				PatientPortrait.sprite = icon;
			}
		}
	}

	protected void UpdatePatientStatus()
	{
		if (patient == null)
		{
			return;
		}

		if (PatientStatusText != null)
		{
			PatientStatusText.text = patient.GetRichDescription ();
		}
	}

	private void UpdateControlButtons()
	{
		if (patient == null)
		{
			return;
		}
			
		bool isSpecial = patient.IsIllnessSpecial;

		// Special-illness patients get the special panel and regular patients the regular panel.
		// The three action buttons are updated only for regular patients.
		if (SpecialPatientPanel != null)
		{
			SpecialPatientPanel.ToggleVisibility (isSpecial);
		}

		if (RegularPatientPanel != null)
		{
			RegularPatientPanel.gameObject.SetActive (!isSpecial);
		}

		bool isVip = patient.PatientClass == PatientClass.Vip;

		if (!isSpecial)
		{
			UpdateSendHomeButton ();
			UpdateGiveBoosterButton ();
			UpdateQueueButton ();
		}
	}

	protected void UpdateSendHomeButton()
	{
		bool canSendHome = !IsPatientLeavingOrCured ();

		if (SendHomeButtonImage != null)
		{
			// A disabled button gets the grayscale material; null puts the Image back on its
			// default material.
			SendHomeButtonImage.material = (!canSendHome) ? ResourcesManager.Instance.GrayscaleMat : null;
		}

		if (SendHomeButton != null)
		{
			SendHomeButton.interactable = canSendHome;
		}
	}

	protected void UpdateQueueButton()
	{
		if (patient == null)
		{
			return;
		}

		// Queueing needs a target room, and QueueButtonClicked opens that room's queue.
		bool canQueue = patient.CurrentTargetRoom != null;

		if (QueueButtonImage != null)
		{
			QueueButtonImage.material = (!canQueue) ? ResourcesManager.Instance.GrayscaleMat : null;
		}

		if (QueueButton != null)
		{
			QueueButton.interactable = canQueue;
		}
	}

	protected void UpdateGiveBoosterButton()
	{
		// The booster button follows the send-home rule: it is usable only while the patient is
		// neither leaving nor cured.
		bool canSendHome = !IsPatientLeavingOrCured ();

		if (GiveBoosterButtonImage != null)
		{
			GiveBoosterButtonImage.material = (!canSendHome) ? ResourcesManager.Instance.GrayscaleMat : null;
		}

		if (GiveBoosterButton != null)
		{
			GiveBoosterButton.interactable = canSendHome;
		}
	}
		
	protected bool IsPatientLeavingOrCured()
	{
		// With no patient this returns false, so the buttons that depend on it stay enabled.
		if (patient == null)
		{
			return false;
		}

		bool isLeaving = (patient.CurrentPatientState == Patient.PatientState.Leaving)
			|| (patient.CurrentPatientState == Patient.PatientState.CuredIdle1) 
			|| (patient.CurrentPatientState == Patient.PatientState.CuredIdle2)
			|| patient.IsCured ();
		
		return isLeaving;
	}
		
	private void UpdateHappinessBar()
	{
		if (patient == null)
		{
			return;
		}

		if (HappinessBar != null)
		{
			float happinessValue = patient.Happiness;
			float maxHappiness = patient.MaxHappiness;
			// For example, happiness 45 of 60 gives 0.75, which is shown as a whole percent, about
			// 75%.
			float happinessPercentage = happinessValue / maxHappiness;
			HappinessBar.ChangeBarFill (happinessPercentage);
			string happinessLabel = happinessPercentage.ToString("P0");
			HappinessBar.ChangeText (happinessLabel);
		}
	}

	private void UpdateHealthBar()
	{
		if (patient == null || patient.Illness == null)
		{
			return;
		}

		if (HealthBar != null)
		{
			float maxHealth = patient.MaxHealth;
			float healthValue = patient.Health;
			float healthPercentage = healthValue / (float) maxHealth;
			HealthBar.ChangeBarFill (healthPercentage);
			string healthLabel = healthPercentage.ToString ("P0");
			HealthBar.ChangeText (healthLabel);
		}
	}

	private void UpdateCommentBubble()
	{
		if (patient == null || PatientCommentBubble == null)
		{
			return;
		}

		// Each comment is removed right after it is shown, so it appears only once. The bubble is
		// not hidden here; OnHide hides it.
		if (PatientCommentManager.Instance.PatientHasComment(patient))
		{
			string patientComment = PatientCommentManager.Instance.GetPatientComment(patient);

			if (PatientCommentText != null)
			{
				PatientCommentText.text = patientComment;
			}

			UIUtil.ShowHideUiElement (PatientCommentBubble, true, false);

			PatientCommentManager.Instance.RemovePatientComment (patient);
		}
	}

	public void UpdateVisitedRooms()
	{
		if (VisitedRoomsList == null || patient == null || patient.Illness == null)
		{
			return;
		}

		List<RoomType> roomsToVisit = new List<RoomType>(patient.Illness.RoomsToVisit);
		// Each required room gets one status, in order: 1 if visited, -1 if not visited and none
		// of that room is placed, 0 if not visited but at least one is placed. For rooms A, B and
		// C, with only A visited and no B placed, the statuses are 1, -1, 0.
		List<int> roomStatuses = new List<int> (roomsToVisit.Count);

		for (int i = 0; i < roomsToVisit.Count; i++)
		{
			if (patient.VisitedRooms.Contains (roomsToVisit[i]))
			{
				roomStatuses.Add (1);
			}
			else
			{
				// in case the user has removed that room
				if (RoomManager.GetPlacedRoomsCount (roomsToVisit[i], true) == 0)
				{
					roomStatuses.Add (-1);
				}
				else
				{
					roomStatuses.Add (0);
				}
			}
		}

		VisitedRoomsList.RefreshList (roomsToVisit, roomStatuses);
	}

	public void BoostItemsButtonClicked()
	{
		if (patient == null)
		{
			return;
		}

		// The shared slot is bound to this patient before the UI item and the panel read it.
		patientBoosterSlot.Init (patient);
		patientBoosterUiItem.Init (patientBoosterSlot);

		BoostersPanel.Refresh (patientBoosterUiItem);
	}

	public virtual void SendPatientHomeButtonClicked()
	{
		PatientUIHelpers.SendPatientHome (patient);
	}

	public void QueueButtonClicked()
	{
		if (patient == null)
		{
			return;
		}

		Room queueRoom = patient.CurrentTargetRoom;

		if (queueRoom == null)
		{
			return;
		}

		// The target room is selected and the UI state updated before the room UI's queue view
		// opens.
		GameController.Instance.DetailsTapped (queueRoom);
		UIController.Instance.UpdateUIState ();

		UIController.Instance.RoomUIController.QueueController.ToggleVisibility (true);
	}

	public virtual void OnHide()
	{
		GameController.Instance.RevertToIdle ();
		UIController.Instance.UpdateUIState ();

		// clear this manually, since comment bubble may be set to non-hide
		UIUtil.ShowHideUiElement (PatientCommentBubble, false, false);

		if (BoostersPanel != null)
		{
			BoostersPanel.ToggleVisibility (false);
		}
	}

	public void ToggleVisibility(bool flag)
	{
		// Shows or hides the UIElement on this same GameObject.
		DoozyUI.UIElement uiElement = GetComponent<UIElement> ();
		UIUtil.ShowHideUiElement(uiElement, flag, false);
	}

	private Patient GetCurentPatient()
	{
		// Null when nothing is selected or when the selection is not a patient.
		Patient p = GameController.Instance.CurrentPerson as Patient;
		return p;
	}
}
