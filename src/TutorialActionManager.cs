/*
 * Static hooks that game events (taps, frame timers, room and prop placement, treatments, patient
 * movement, warehouse actions) call to drive the guided tutorial in TutorialManager.Instance and
 * log analytics for it, plus query methods the rest of the game asks about what is allowed at the
 * current tutorial index and frame. Event hooks check CurrentTutorialIndex, CurrentTutorialFrame
 * and IsGuidedTutorialActive, then usually call LogCurrentFrameEventAction before NextFrame, so
 * the logged frame is the one being left. The only state kept here is the last analytics label
 * sent, which suppresses back-to-back duplicates until Reset clears it. The query methods change
 * nothing in this class.
 */
using UnityEngine;

/// <summary>
/// Performs actions that happen as the result of clicking on things
///.. including hard-coded advancement of game tutorials?
/// </summary>
public class TutorialActionManager
{
    /// <summary>
    /// Holds the last label sent to analytics. LogFrameEventAction compares each new combined label
    /// against it and skips the send on a match. Reset clears it.
    /// </summary>
    static string LastLoggedEventLabel = string.Empty;

    /// <summary>
    /// Clears the duplicate memory, so the next label is sent even if it equals the one logged
    /// before the reset.
    /// </summary>
    public static void Reset()
    {
        LastLoggedEventLabel = string.Empty;
    }

    /// <summary>
    /// Counts a tap as "Free" progress on the current frame. With no guided tutorial active it only
    /// logs a debug message, so nothing is logged and the frame does not change. In tutorial 1,
    /// TrackPatientTutorialTargetTapped may first jump frames through GoToFrame. Logging and
    /// NextFrame then act on the frame it leaves current. For example, a tap at frame 0 with an
    /// active Reception slot jumps to 2, logs frame 2, and advances from 2.
    /// </summary>
    public static void FrameTargetTapped()
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
        {
            Debug.Log("Tutorial isn't active!!");
            return;
        }

        if (TutorialManager.Instance.CurrentTutorialIndex == 1 /* routine visit */)
        {
            TrackPatientTutorialTargetTapped();
        }

        LogCurrentFrameEventAction(true);
        TutorialManager.Instance.NextFrame();
    }

    /// <summary>
    /// Timer path, logged as "Wait". Unlike FrameTargetTapped it does not check whether a guided
    /// tutorial is active before logging and advancing.
    /// </summary>
    public static void FrameTimerExpired()
    {
        LogCurrentFrameEventAction(false);
        TutorialManager.Instance.NextFrame();
    }

    /// <summary>
    /// Reads the index and frame at call time. Every caller runs it before NextFrame, so the event
    /// describes the frame being completed.
    /// </summary>
    static void LogCurrentFrameEventAction(bool userActed)
    {
        LogFrameEventAction(TutorialManager.Instance.CurrentTutorialIndex, TutorialManager.Instance.CurrentTutorialFrame, userActed);
    }

    /// <summary>
    /// def.Label is a composite format string filled with "Free" or "Wait". For example,
    /// "Step3_{0}" becomes "Step3_Wait" after a timer. A label with no placeholder is sent
    /// unchanged, and one using {1} or higher makes string.Format throw FormatException. Frames
    /// without a definition only produce a debug message.
    /// </summary>
    static void LogFrameEventAction(int tutorial, int frame, bool userActed)
    {
        AlleTro.Analytics.EventDefinitions.TutorialEventDefinition def = AlleTro.Analytics.EventDefinitions.GetTutorialEventDef(tutorial, frame);

        if (def == null)
        {
            Debug.Log("No event data.");
            return;
        }

        string eventLabel = def.Label;
        string actedOn = userActed ? "Free" : "Wait";
        string combinedLabel = string.Format(eventLabel, actedOn);
        // Only consecutive repeats are dropped. A sequence of labels A, B, A sends all three.
        if (LastLoggedEventLabel != combinedLabel)
        {
            LastLoggedEventLabel = combinedLabel;

            AnalyticsManager.SendAlleTroTutorialEvent(def.Action,
                                                      combinedLabel,
                                                      def.Tutorial.ToString()
                                                      );
        }
    }

    /// <summary>
    /// Outside that tutorial-4 case, a list tap counts as a frame target tap and goes through
    /// FrameTargetTapped's guided check.
    /// </summary>
    public static void ListItemTapped()
    {
        if (TutorialManager.Instance.CurrentTutorialIndex == 4 &&
            TutorialManager.Instance.CurrentTutorialFrame > 2)
        {
            // Skip tutorial count in the middle of booster pack description.
        }
        else
        {
            FrameTargetTapped();
        }
    }

    public static void PersonSelected(Person person)
    {
        if (person == null)
        {
            return;
        }
    }

    /// <summary>
    /// Advances only at tutorial 0 frame 7 on a Pharmacy. This is the one room CanSelectRoom allows
    /// selecting in tutorial 0, so the details can only be opened there.
    /// </summary>
    public static void RoomDetailsSelected(Room room)
    {
        if (room == null)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex == 0 &&
            TutorialManager.Instance.CurrentTutorialFrame == 7 &&
            room.RoomType == RoomType.Pharmacy)
        {
            FrameTargetTapped();
        }
    }

    /// <summary>
    /// During guided tutorial 3 the HandymanCloset being placed is set to rotation DOWN, then moved
    /// to grid cell (7, 29). The camera is animated after the move, so it targets the room's
    /// updated Position. The placement start itself then counts as a tap.
    /// </summary>
    public static void RoomPlacementStarted(Room room)
    {
        if (room == null)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex == 3 &&
            room.RoomType == RoomType.HandymanCloset &&
            TutorialManager.Instance.IsGuidedTutorialActive)
        {
            Vector2 desiredCellIndex = new Vector2(7, 29);
            room.SetRoomRotation(ItemRotation.DOWN);
            room.MoveToCell(GridManager.Instance.GetGridCell(desiredCellIndex), true);
            CameraManager.Instance.AnimateCameraOverTarget(room.Position, false);
            FrameTargetTapped();
        }
    }

    /// <summary>
    /// Each info dialog is shown at most once per PlayerPrefs flag, and only outside guided
    /// tutorials. The flag is set right after showing, so later placements skip it. A prop that is
    /// both a Plant and a bin passes both checks and gets both dialogs in one call.
    /// </summary>
    public static void PropPlacementStarted(Prop prop)
    {
        if (prop == null)
            return;

        if (prop.PropType == PropType.Plant &&
            !PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.DecorPropsInfoDialogShownKey) && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            GenericAdvisorDialog.Instance.ShowDecorPropsInfoDialog();
            PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.DecorPropsInfoDialogShownKey, true);
        }

        if (prop.IsBin &&
            !PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.BinPropsInfoDialogShownKey) && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            GenericAdvisorDialog.Instance.ShowBinPropsInfoDialog();
            PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.BinPropsInfoDialogShownKey, true);
        }
    }

    /// <summary>
    /// Placing, and later constructing, the HandymanCloset in guided tutorial 3 each log, select
    /// the room with the camera, and call NextFrame. The two events therefore advance the tutorial
    /// twice.
    /// </summary>
    public static void RoomPlaced(Room room)
    {
        if (room == null)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex == 3 &&
            room.RoomType == RoomType.HandymanCloset &&
            TutorialManager.Instance.IsGuidedTutorialActive)
        {
            LogCurrentFrameEventAction(true);
            TutorialManager.Instance.SelectRoomAnimateCamera(room, true, true);
            TutorialManager.Instance.NextFrame();
        }
    }

    /// <summary>
    /// Same sequence as RoomPlaced, run when construction of that room completes.
    /// </summary>
    public static void RoomConstructed(Room room)
    {
        if (room == null)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex == 3 &&
            room.RoomType == RoomType.HandymanCloset &&
            TutorialManager.Instance.IsGuidedTutorialActive)
        {
            LogCurrentFrameEventAction(true);
            TutorialManager.Instance.SelectRoomAnimateCamera(room, true, true);
            TutorialManager.Instance.NextFrame();
        }
    }

    /// <summary>
    /// Tutorials 0 and 3 run identical steps, regardless of the guided flag and without advancing.
    /// UpdateUIState runs after RevertToIdle, so the refresh sees the idle state before the staff
    /// panel is hidden.
    /// </summary>
    public static void StaffAssigned()
    {
        if (TutorialManager.Instance.CurrentTutorialIndex == 0)
        {
            GameController.Instance.RevertToIdle();
            UIController.Instance.UpdateUIState();
            UIController.Instance.RoomStaffUIController.ToggleVisibility(false);
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 3)
        {
            GameController.Instance.RevertToIdle();
            UIController.Instance.UpdateUIState();
            UIController.Instance.RoomStaffUIController.ToggleVisibility(false);
        }
    }

    /// <summary>
    /// In tutorial 1, any treatment start advances a frame, whatever the room type or guided flag.
    /// In tutorial 3 a Reception start puts HighCellFilth on its exit; 3 is the first index where
    /// IsCellFilthEnabled returns true.
    /// </summary>
    public static void RoomTreatmentStarted(Room room)
    {
        if (room == null)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            TutorialManager.Instance.NextFrame();
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 3 &&
            room.RoomType == RoomType.Reception)
        {
            room.RoomExit.Filth = GalvoviaSettings.HighCellFilth;
        }
    }

    /// <summary>
    /// In tutorial 1 every finished treatment is logged, as "Free" when timeSkipped &gt; 0 and
    /// "Wait" otherwise, but only frames 4, 8 and 11 advance. In tutorial 5 only a special-illness
    /// patient finishing at frame 10 advances, and nothing is logged.
    /// </summary>
    public static void TreatmentFinished(Room room, Person person, float timeSkipped)
    {
        if (room == null || person == null)
            return; 

        if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            bool isTimerSkip = timeSkipped > 0 ? true : false;
            LogCurrentFrameEventAction(isTimerSkip);

            // Patients only!
            if (TutorialManager.Instance.CurrentTutorialFrame == 4 ||
                TutorialManager.Instance.CurrentTutorialFrame == 8 ||
                TutorialManager.Instance.CurrentTutorialFrame == 11)
            {
                TutorialManager.Instance.NextFrame();
            }
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 5)
        {
            Patient p = person as Patient;
            if (p != null && p.IsIllnessSpecial)
            {
                if (TutorialManager.Instance.CurrentTutorialFrame == 10)
                {
                    TutorialManager.Instance.NextFrame();
                }
            }
        }
    }

    /// <summary>
    /// Chains tutorial 1 into tutorial 2. If no guided tutorial is active, tutorial 1 is started
    /// first, so the stop-then-start sequence runs on a running tutorial 1 in every case.
    /// </summary>
    public static void PatientCured(Patient patient)
    {
        if (patient == null)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            if(!TutorialManager.Instance.IsGuidedTutorialActive)
                TutorialManager.Instance.StartTutorial(1);
            TutorialManager.Instance.StopTutorial();
            TutorialManager.Instance.StartTutorial(2);
        }
    }

    public static void QuestCompleted(Quest quest)
    {
        if (quest == null)
            return;

        // Debug Hack
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }
    }

    /// <summary>
    /// Multiplies speed once per call. For example, 2 becomes 3, and a second call for the same
    /// patient would give 4.5.
    /// </summary>
    public static void PatientEnteredHospital(Patient patient)
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return;

        if (TutorialManager.Instance.CurrentTutorialIndex != 1)
            return;

        // Debug - make times faster for tutorial
        patient.MovementSpeed *= 1.5f;
    }

    /// <summary>
    /// In tutorial 1 the camera follows every moving patient; in tutorial 5 it follows only
    /// special-illness patients. At other indices the camera does not move.
    /// </summary>
    public static void PatientMoved(Patient patient, Vector3 position)
    {
        if (patient == null || !TutorialManager.Instance.IsGuidedTutorialActive)
            return;

        bool shouldCameraFollowPatient = false;

        if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            shouldCameraFollowPatient = true;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 5)
        {
            shouldCameraFollowPatient = patient.IsIllnessSpecial;
        }

        if (shouldCameraFollowPatient)
        {
            CameraManager.Instance.AnimateCameraOverTarget(position, true);
        }
    }

    public static void PatientWalkedOverFilth(Patient patient)
    {
        if (patient == null)
            return;
    }

    /// <summary>
    /// Continues only once the tutorial blocker's RequiredItemsCheck passes and at least one
    /// patient is blocked; until then claims change nothing. It then logs, closes the shop, and
    /// opens details for the first blocked patient whose blocker is an items dialog.
    /// </summary>
    public static void WarehouseItemClaimed(WarehouseItemType itemType)
    {
        if (TutorialManager.Instance.CurrentTutorialIndex == 4 &&
            TutorialManager.Instance.IsGuidedTutorialActive)
        {
            // Logs both the right items and the Instant button being active...

                PatientItemsDialogBlocker dialog = PatientDialogBlocker.GetDialogForType(BlockerType.TutorialDialog) as PatientItemsDialogBlocker;
            if (dialog != null && dialog.RequiredItemsCheck() && PatientBlockerManager.Instance.BlockedPatientCount > 0)
            {
                LogCurrentFrameEventAction(true);

                UIController.Instance.WarehouseShopController.ToggleVisibility(false);

                // Go to the patient that wants the item resolved?
                Patient patient = PatientBlockerManager.Instance.BlockedPatients.Find(p => p.CurrentBlocker is PatientItemsDialogBlocker);
                GameController.Instance.DetailsTapped(patient);

                UIController.Instance.UpdateUIState();

                // If Find found no such patient, the tutorial is stopped with an error instead of
                // advancing.
                if (patient != null)
                {
                    CameraManager.Instance.AnimateCameraOverTarget(patient.Position, false);

                    TutorialManager.Instance.NextFrame();
                }
                else
                {
                    Debug.LogError("Couldn't continue with Give cures tutorial: no patient with items dialog blocker found!");
                    TutorialManager.Instance.StopTutorial();
                }
            }
        }
    }

    /// <summary>
    /// Production advances tutorial 4 at frame 8 or 9. Only frame 9 is logged, so an advance from
    /// frame 8 sends no analytics.
    /// </summary>
    public static void WarehouseItemProductionBegun(WarehouseItemType itemType)
    {
        if (TutorialManager.Instance.CurrentTutorialIndex == 4 && TutorialManager.Instance.IsGuidedTutorialActive)
        {
            int frameIndex = TutorialManager.Instance.CurrentTutorialFrame;

            if (frameIndex == 8 || frameIndex == 9)
            {
                if (frameIndex == 9)
                {
                    // Was already guided to produce??
                    LogCurrentFrameEventAction(true);
                }

                TutorialManager.Instance.NextFrame();
            }
        }
    }

    /// <summary>
    /// Starts research tutorial 6 and returns true only if it is not completed, the player is at
    /// least level 12, and no guided tutorial runs. At level 11 it returns false.
    /// </summary>
    public static bool CheckResearchTutorialStart()
    {
        if (TutorialManager.Instance.IsResearchTutorialCompleted() || PlayerProfile.CurrentPlayer.Level < 12 || TutorialManager.Instance.IsGuidedTutorialActive)
            return false;

        TutorialManager.Instance.StartTutorial(6);
        return true;
    }

    /// <summary>
    /// Starts no tutorial itself. It reports the helicopter unlock to SpecialPatientGenerator once
    /// the level reaches HelicopterUnlockLevel, and unlike the other checks ignores whether a
    /// guided tutorial is active.
    /// </summary>
    public static bool CheckVIPTutorialStart()
    {
        if (TutorialManager.Instance.IsVipTutorialCompleted() || PlayerProfile.CurrentPlayer.Level < GalvoviaSettings.HelicopterUnlockLevel)
            return false;

        SpecialPatientGenerator.HelicopterBecameUnlocked();
        return true;
    }

    /// <summary>
    /// Beauty tutorial 8 has no level requirement.
    /// </summary>
    public static bool CheckBeautyTutorialStart()
    {
        if (TutorialManager.Instance.IsBeautyTutorialCompleted() || TutorialManager.Instance.IsGuidedTutorialActive)
            return false;
        
        TutorialManager.Instance.StartTutorial(8);
        return true;
    }

    /// <summary>
    /// Splits tutorial 1 into three stages by room: frames 0 to 3 Reception, 4 to 7 GP, 8 to 10
    /// Pharmacy. Frame 11 and above do nothing. A successful timer reset before the stage's jump
    /// frame (2, 6 or 10) moves there. For example, frame 5 with an active GP slot goes to 6, while
    /// frame 7 only resets the timer.
    /// </summary>
    public static void TrackPatientTutorialTargetTapped()
    {
        if (TutorialManager.Instance.CurrentTutorialIndex != 1)
            return;

        int frame = TutorialManager.Instance.CurrentTutorialFrame;

        if (frame < 4)
        {
            bool timerReset = ResetTreatmentTimerOfRoom(RoomType.Reception);
            if (timerReset && frame < 2)
            {
                // Tapping to reset the Reception Treatment timer will skip them ahead?
                TutorialManager.Instance.GoToFrame(2);
            }
        }
        else if (frame < 8)
        {
            bool timerReset = ResetTreatmentTimerOfRoom(RoomType.GP);
            if (timerReset && frame < 6)
            {
                // Tapping to reset the GP Treatment timer will skip them ahead
                TutorialManager.Instance.GoToFrame(6);
            }
        }
        else if (frame < 11)
        {
            bool timerReset = ResetTreatmentTimerOfRoom(RoomType.Pharmacy);
            if (timerReset && frame < 10)
            {
                // Tapping to reset the Pharmacy Treatment timer will skip them ahead
                TutorialManager.Instance.GoToFrame(10);
            }
        }
    }

    /// <summary>
    /// Only the first placed room of the type and its first slot are checked. It returns false for
    /// no room, no slots or an inactive slot, and true only after resetting that slot's timer.
    /// </summary>
    static bool ResetTreatmentTimerOfRoom(RoomType roomType)
    {
        System.Collections.Generic.List<Room> rooms = RoomManager.GetPlacedRoomsOfType(roomType);
        
        if (rooms.Count == 0)
            return false;

        Room room = rooms[0];

        if (room.TreatmentSlots == null || room.TreatmentSlots.Count == 0)
            return false;

        RoomTreatmentSlot slot = room.TreatmentSlots[0];

        if (!slot.IsActive)
            return false;

        slot.ResetSlotTimer();
        return true;
    }

    /// <summary>
    /// Patients are disabled at tutorial indices 0, 1 and 2 whether or not a guided tutorial is
    /// active. Any other index returns true.
    /// </summary>
    public static bool ArePatientsEnabled()
    {
		if (TutorialManager.Instance.CurrentTutorialIndex == 0)
		{
			return false;
		}
		else if (TutorialManager.Instance.CurrentTutorialIndex == 2)
		{
			return false;
		}
		else if (TutorialManager.Instance.CurrentTutorialIndex == 1)
		{
			return false;
		}

		return true;
	}

    /// <summary>
    /// Only frame 0 of guided tutorial 1 freezes patients.
    /// </summary>
    public static bool CanPatientsMove()
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return true;

        if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            int frameIndex = TutorialManager.Instance.CurrentTutorialFrame;

            if (frameIndex == 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The camera is locked during guided tutorials 0, 1 and 4, and free otherwise, including when
    /// no guided tutorial runs.
    /// </summary>
    public static bool CanMoveCamera()
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return true;

        if (TutorialManager.Instance.CurrentTutorialIndex == 0)
        {
            return false;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            return false;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 4)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Blocks cancelling only in guided tutorial 3, where RoomPlacementStarted has already
    /// positioned the HandymanCloset.
    /// </summary>
    public static bool CanCancelItemPlacement()
    {
        if (TutorialManager.Instance.CurrentTutorialIndex == 3 &&
            TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return false;
        }

        return true;
    }

    public static bool CanCancelItemMovement()
    {
        return true;
    }

    /// <summary>
    /// Rooms are checked first through GetGridItem. A non-room grid item falls through to the
    /// person check, and an object that is neither is selectable. Null returns false.
    /// </summary>
    public static bool CanSelectItem(IInfoObject infoItem)
    {
        if (infoItem == null)
            return false;

        GridItem gridItem = infoItem.GetGridItem();
        Room room = gridItem as Room;
        if (room != null)
        {
            return CanSelectRoom(room);
        }

        Person person = infoItem.GetPerson();
        if (person != null)
        {
            return CanSelectPerson(person);
        }

        return true;
    }

    /// <summary>
    /// Tutorial 0 allows only the Pharmacy at frame 7. Indices below 4 otherwise block every room
    /// whatever the guided flag. Index 4 blocks only while guided, and higher indices allow.
    /// </summary>
    static bool CanSelectRoom(Room room)
    {
        if (room == null)
            return false;

        if (TutorialManager.Instance.CurrentTutorialIndex == 0)
        {
            return TutorialManager.Instance.CurrentTutorialFrame == 7 &&
                   room.RoomType == RoomType.Pharmacy;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex < 4)
        {
            return false;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 4 && TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rules as CanSelectRoom, without the tutorial-0 Pharmacy exception.
    /// </summary>
    static bool CanSelectPerson(Person person)
    {
        if (person == null)
            return false;

        if (TutorialManager.Instance.CurrentTutorialIndex < 4)
        {
            return false;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 4 && TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// In guided tutorial 4, only item types that are keys of the tutorial blocker's RequiredItems
    /// can be produced. If that dialog is absent, anything can be. The testing flag bypasses all of
    /// this.
    /// </summary>
    public static bool CanProduceItem(WarehouseItemType itemType)
    {
        if (GalvoviaSettings.IsTesting)
            return true;

        if (TutorialManager.Instance.CurrentTutorialIndex == 4 && TutorialManager.Instance.IsGuidedTutorialActive)
        {
            PatientItemsDialogBlocker blockerDialog = PatientDialogBlocker.GetDialogForType(BlockerType.TutorialDialog) as PatientItemsDialogBlocker;
            if (blockerDialog != null)
            {
                return blockerDialog.RequiredItems.ContainsKey(itemType);
            }
        }

        return true;
    }

    /// <summary>
    /// Thresholds on the index alone, ignoring the guided flag: filth from 3 on, patient dialogs
    /// from 4 on.
    /// </summary>
    public static bool IsCellFilthEnabled()
    {
        return TutorialManager.Instance.CurrentTutorialIndex >= 3;
    }

    public static bool ArePatientDialogsEnabled()
    {
        return TutorialManager.Instance.CurrentTutorialIndex >= 4;
    }

    /// <summary>
    /// Guided tutorial 1 pauses room timers at frames 0 to 3, 6, 7 and 10, which include the jump
    /// targets of TrackPatientTutorialTargetTapped. Timers run at 4, 8 and 11, the frames where
    /// TreatmentFinished advances.
    /// </summary>
    public static bool AreRoomTimersEnabled()
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return true;

        if (TutorialManager.Instance.CurrentTutorialIndex == 1)
        {
            int frameIndex = TutorialManager.Instance.CurrentTutorialFrame;

            if (frameIndex < 4 ||
                frameIndex == 6 ||
                frameIndex == 7 ||
                frameIndex == 10)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Free instant actions are tied to guided tutorial indices: treatment in 1 and 5, construction
    /// in 3, cures in 4, research in 6.
    /// </summary>
    public static bool ShouldInstantTreatmentBeFree()
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return false;

        return TutorialManager.Instance.CurrentTutorialIndex == 1 ||
               TutorialManager.Instance.CurrentTutorialIndex == 5;
    }

    public static bool ShouldInstantConstructionBeFree()
    {
        return TutorialManager.Instance.IsGuidedTutorialActive && TutorialManager.Instance.CurrentTutorialIndex == 3;
    }

    public static bool ShouldInstantCuresBeFree()
    {
        return TutorialManager.Instance.IsGuidedTutorialActive && TutorialManager.Instance.CurrentTutorialIndex == 4;
    }

    public static bool ShouldInstantResearchBeFree()
    {
        return TutorialManager.Instance.IsGuidedTutorialActive && TutorialManager.Instance.CurrentTutorialIndex == 6;
    }

    /// <summary>
    /// Skipping manual diagnosis applies only to Cough during guided tutorial 5.
    /// </summary>
    public static bool CanSkipManualCureDiagnosis(TreatmentType treatmentType)
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return false;

        return TutorialManager.Instance.CurrentTutorialIndex == 5 && treatmentType == TreatmentType.Cough;
    }

    /// <summary>
    /// Special patients stay while any guided tutorial is active, and also at index 5 when none is.
    /// Otherwise they leave.
    /// </summary>
    public static bool ShouldSpecialPatientLeaveHospital(Patient patient)
    {
        if (TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return false;
        }
        else if (TutorialManager.Instance.CurrentTutorialIndex == 5)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs are handled only while a guided tutorial is active, the patient is non-null and the
    /// index is not 5. Outside guided tutorials this returns false.
    /// </summary>
    public static bool ShouldSpecialPatientHandleNeeds(Patient patient)
    {
        if (!TutorialManager.Instance.IsGuidedTutorialActive)
            return false;

        if (patient == null) return false;

        if (TutorialManager.Instance.CurrentTutorialIndex == 5)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Both the RV notification and time simulation start at index 5, regardless of the guided
    /// flag.
    /// </summary>
    public static bool ShouldShowRvNotification()
    {
        if (TutorialManager.Instance.CurrentTutorialIndex < 5)
            return false;

        return true;
    }

    public static bool ShouldRunTimeSimulation()
    {
        if (TutorialManager.Instance.CurrentTutorialIndex < 5)
            return false;

        return true;
    }
}
