/*
 * Drives a room's queue panel. After Init supplies a room, FixedUpdate redraws the counter and the
 * whole queue on each physics step while GameLoopController allows updates. Each redraw empties
 * every PersonQueueItem and shows the patient in the first occupied treatment slot in a separate
 * current-patient section with a timer, an instant-treatment cost and a button. It then fills the
 * queue items from the room's queue, skipping people who are already in a slot. currentPatient
 * holds the displayed patient for the instant-treatment button, and OnHide drops the room and the
 * selection so updates stop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DoozyUI;
using TMPro;

using System.Collections.Generic;

public class RoomQueueController : MonoBehaviour
{
    public UIElement RoomQueuePanel;
    public TextMeshProUGUI RoomQueueLabel;
    public TextMeshProUGUI RoomQueueCounter;
    public TextMeshProUGUI CurrentPatientInstantCostLabel;

    public GameObject CurrentPatientPortraitPanel;
    public Image CurrentPatientPortrait;
    public Button InstantTreatmentButton;
    public LoaderBarWithIcon CurrentTreatmentTimer;

    public List<PersonQueueItem> RoomQueueItems = new List<PersonQueueItem>();

    private Room room;
    private Patient currentPatient;

    #region Init methods

    public void Init(Room room)
    {
        this.room = room;
    }

    #endregion

    #region Unity methods

    private void FixedUpdate()
    {

        // Skips redrawing whenever GameLoopController.ShouldRunUpdate returns false, and also
        // until Init has supplied a room.
        if (GameLoopController.ShouldRunUpdate() == false)
        {
            return;
        }

        if (room == null)
        {
            return;
        }

        RefreshQueueCounter();
        RefreshRoomQueue();
    }

    #endregion

    private void RefreshQueueCounter()
    {
        // Update the max peeps at once
        RoomQueueLabel.text = LocalizationManager.GetText("UI_ROOMSELECT_QUEUE_TEXT");

        if (RoomQueueCounter != null)
        {
            RoomQueueCounter.text = room.PersonQueue.Count.ToString();
        }
    }

    /// <summary>
    /// Public so PersonQueueItem can ask for a redraw right after moving a person; each call
    /// rebuilds every slot from the room's current state.
    /// </summary>
    public void RefreshRoomQueue()
    {
        ClearQueueSlots();

        if (room == null
            || room.TreatmentSlots == null
            || room.TreatmentSlots.IsEmpty())
        {
            ClearCurrentPatientDisplay();

            return;
        }

        // Draw current patient on treatment slots
        RoomTreatmentSlot occupiedSlot = room.TreatmentSlots.Find(
            slot => slot.IsAvailable == false
            );

        // Only the first slot with IsAvailable false is shown. If its occupant isn't a Patient,
        // currentPatient becomes null and UpdateCurrentPatientDisplay returns without drawing
        // anything.
        if (occupiedSlot != null)
        {
            Person currentPerson = occupiedSlot.CurrentPerson;
            if (currentPerson != null)
            {
                currentPatient = currentPerson as Patient;
                UpdateCurrentPatientDisplay(currentPatient);
            }
            else
            {
                ClearCurrentPatientDisplay();
            }
        }
        else
        {
            ClearCurrentPatientDisplay();
        }

        // Init each of the patients in this room
        int patientQueueItemIndex = 0;
        Person queuedPerson = null;
        // The loop runs until every queue item has been assigned, not until the queue ends, so
        // positions past the end of the queue give null and empty the remaining items. For
        // example, a queue of [A in a slot, B, C] with four items skips A, puts B in item 0 and C
        // in item 1, and gives null to items 2 and 3.
        for (int i = 0; patientQueueItemIndex < RoomQueueItems.Count; i++)
        {
            // Null coalesce this iteration if greater than count
            if (i < room.PersonQueue.Count)
            {
                queuedPerson = room.PersonQueue[i];
            }
            else
            {
                queuedPerson = null;
            }

            // Skip over if the person is occupying a treatment slot as
            // they are already accounted for in the current person section
            // in the previous code block
            bool isInCurrentSlotSection = queuedPerson != null
                                           && queuedPerson.CurrentRoomSlot != null;
            if (isInCurrentSlotSection)
            {
                continue;
            }

            PersonQueueItem queueItem = RoomQueueItems[patientQueueItemIndex];
            if (queueItem == null)
            {
                // Skip the missing slot and retry this person on the next one
                patientQueueItemIndex++;
                i--;
                continue;
            }

            queueItem.Init(queuedPerson);
            patientQueueItemIndex++;
        }
    }

    private void ClearQueueSlots()
    {
        for (int i = 0; i < RoomQueueItems.Count; i++)
        {
            PersonQueueItem queueItem = RoomQueueItems[i];
            if (queueItem == null)
            {
                continue;
            }

            queueItem.Init(null);
        }
    }

    /// <summary>
    /// Finds the item that currently displays the person and makes it the selected item. If no item
    /// shows that person, the previous selection stays as it is.
    /// </summary>
    public void SelectPersonInQueue(Person person)
    {
        if (person == null)
        {
            return;
        }

        for (int i = 0; i < RoomQueueItems.Count; i++)
        {
            PersonQueueItem queueItem = RoomQueueItems[i];
            if (queueItem == null)
            {
                continue;
            }

            if (queueItem.IsDisplayingPerson(person))
            {
                PersonQueueItem.SelectedItem = queueItem;
                return;
            }
        }
    }

    #region Current patient methods

    private void UpdateCurrentPatientDisplay(Patient patient)
    {
        if (patient == null)
        {
            return;
        }

        if (patient.CurrentRoomSlot == null)
        {
            return;
        }

        // Timer refresh
        float remainingTreatmentTime = patient.CurrentRoomSlot.GetRemainingTime();
        if (CurrentTreatmentTimer != null)
        {
            string timerText = string.Empty;

            // An active slot shows the remaining time and fills the bar by remaining over total
            // time, so 30 of 120 seconds fills a quarter of it. Otherwise the timer shows the full
            // treatment time with an empty bar.
            if (patient.CurrentRoomSlot.IsActive)
            {
                timerText = StringUtil.GetTimeString(remainingTreatmentTime, /*trimZeroHours=*/true);

                float maxTreatmentTime = patient.CurrentTargetRoom.GetTotalTreatmentTime();
                CurrentTreatmentTimer.ChangeBarFill(remainingTreatmentTime, maxTreatmentTime, /*hideBar=*/true);
            }
            else
            {
                // Patient has not been seen by a doctor yet, show max treatment time
                remainingTreatmentTime = patient.CurrentTargetRoom.GetTotalTreatmentTime();
                timerText = StringUtil.GetTimeString(remainingTreatmentTime, /*trimZeroHours=*/false);
                CurrentTreatmentTimer.ChangeBarFill(0f);
            }

            
            CurrentTreatmentTimer.ChangeText(timerText);
        }

        // Instant treatment cost refresh
        if (CurrentPatientInstantCostLabel != null)
        {
            // In the inactive case remainingTreatmentTime was replaced by the total treatment
            // time, so the cost is priced for the whole treatment.
            int instantTreatmentCost = PersonManager.GetInstantTreatmentCost(remainingTreatmentTime);

            string costString = StringUtil.GetPremiumCostString(instantTreatmentCost);

            CurrentPatientInstantCostLabel.text = costString;
        }

        // Profile image refresh
        if (CurrentPatientPortrait != null)
        {
            CurrentPatientPortraitPanel.gameObject.SetActive(true);

            Sprite patientPortrait = PersonManager.GetPatientPortrait(patient.PatientSubClass, patient.Illness.IllnessType);
            CurrentPatientPortrait.sprite = patientPortrait;
        }

        // Instant treatment button refresh
        if (InstantTreatmentButton != null)
        {
            bool showInstantButton = room.CanTreatmentBeInstant();
            InstantTreatmentButton.gameObject.SetActive(showInstantButton);
        }
    }

    /// <summary>
    /// Also clears currentPatient, so the instant-treatment button does nothing until a patient is
    /// shown again.
    /// </summary>
    private void ClearCurrentPatientDisplay()
    {
        currentPatient = null;

        // Instant treatment button refresh
        if (InstantTreatmentButton != null)
        {
            InstantTreatmentButton.gameObject.SetActive(false);
        }

        if (CurrentPatientPortrait != null)
        {
            CurrentPatientPortraitPanel.gameObject.SetActive(false);
        }
    }

    public void InstantTreatmentButtonClicked()
    {
        if (currentPatient == null)
        {
            return;
        }

        // Redraws only when the treatment succeeded, so the freed slot and the updated queue
        // appear without waiting for the next physics step.
        bool instantTreatSuccess = PatientUIHelpers.InstantTreatPerson(currentPatient);
        if (instantTreatSuccess)
        {
            RefreshRoomQueue();
        }
    }

    #endregion

    #region Visibility methods

    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(RoomQueuePanel, flag);
    }

    /// <summary>
    /// Redraws once right away instead of waiting for FixedUpdate, and hides the main left and
    /// right buttons.
    /// </summary>
    public void OnShow()
    {
        RefreshRoomQueue();

        UIController.Instance.ToggleMainLeftRightButtons(false);
    }

    /// <summary>
    /// Clearing room makes FixedUpdate return early, and clearing SelectedItem removes the
    /// highlight and the move buttons from the item that was last selected.
    /// </summary>
    public void OnHide()
    {
        room = null;
        currentPatient = null;

        PersonQueueItem.SelectedItem = null;
    }

    #endregion
}
