/*
 * Keeps a save game in step with a scripted, frame-by-frame tutorial framework and drives the game
 * UI and camera for each tutorial step. Callers start, stop and advance tutorials through this
 * singleton, which skips the calls while a hospital is being visited. After loading,
 * InitTutorialState takes the static LoadedTutId, LoadedTutFrame and WasTutActive values and marks
 * earlier tutorials complete. It then has a per-tutorial Init method rebuild the UI state a frame
 * expects and jump to that frame, or stop the tutorial. TutorialStarted, TutorialFrameStarted and
 * TutorialFinished react to framework progress: they move the camera, open panels, chain the next
 * tutorial and send analytics events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TutorialManager
{
	/// <summary>
	/// Created on first access to Instance and kept for the rest of the run.
	/// </summary>
	private static TutorialManager instance;

	/// <summary>
	/// Tutorial indices used by the framework's tutorial list, by InitTutorialState's switch and by
	/// the index checks in the frame handlers.
	/// </summary>
	public const int FirstTutorial = 0;

	public const int TrackPatientTutorial = 1;

	public const int ClaimCurePatientRewardsTutorial = 2;

	public const int PlaceHandymanTutorial = 3;

	public const int GiveCuresTutorial = 4;

	public const int ManualCureTutorial = 5;

	public const int ResearchTutorial = 6;

	public const int VipTutorial = 7;

	public const int BeautyTutorial = 8;

	public const IllnessType FirstPatientIllnessType = IllnessType.CommonCold;

	public const WarehouseItemType PatientDialogCureType = WarehouseItemType.Booster_HerbalTea;

	public const TreatmentType ManualCureTutorialTreatmentType = TreatmentType.Cough;

	public const bool MoveCameraDuringTrackPatient = true;

	public const float FirstPatientSpeedMod = 1.5f;

	/// <summary>
	/// Room given the selection highlight by SelectRoomAnimateCamera, so the next call can deselect
	/// it before moving on.
	/// </summary>
	private Room highlightedRoom;

	/// <summary>
	/// Tutorial index to restore; InitTutorialState reads it and Reset sets it back to 0.
	/// </summary>
	public static int LoadedTutId;

	/// <summary>
	/// Frame to resume within the loaded tutorial; the Init methods treat -1 as "no frame
	/// recorded".
	/// </summary>
	public static int LoadedTutFrame;

	/// <summary>
	/// Whether the loaded tutorial was playing; most Init methods do nothing when this is false.
	/// </summary>
	public static bool WasTutActive;

	public static TutorialManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new TutorialManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// While a tutorial plays this is its id. Otherwise it is the framework's completed count,
	/// which puts indices and counts on one scale. For example, after tutorials 0 and 1 finish the
	/// value is 2 once nothing is playing.
	/// </summary>
	public int CurrentTutorialIndex
	{
		get
		{
			if (IsGuidedTutorialActive)
			{
				return HardCodeLab.TutorialMaster.tutorial.id;
			}
			return HardCodeLab.TutorialMaster.data.tutorialsCompleted;
		}
	}

	/// <summary>
	/// Returns 0 when nothing plays, so callers can't tell "no tutorial" from "first frame" without
	/// IsGuidedTutorialActive.
	/// </summary>
	public int CurrentTutorialFrame
	{
		get
		{
			if (IsGuidedTutorialActive)
			{
				return HardCodeLab.TutorialMaster.frame.id;
			}
			return 0;
		}
	}

	public bool IsGuidedTutorialActive
	{
		get
		{
			return HardCodeLab.TutorialMaster.tutorial.isPlaying;
		}
	}

	public bool WasTutorialInProgress(int id)
	{
		// Only the upper bound is checked before indexing.
		List<TutorialMasterScript.tutorialClass> myTutorials = HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials;
		if (id >= myTutorials.Count)
		{
			throw new Exception("Attempted to access tutorial out of range: " + id);
		}
		TutorialMasterScript.tutorialClass tutorialClass = myTutorials[id];
		return tutorialClass.inProgress;
	}

	/// <summary>
	/// Returns null when nothing plays, otherwise the object the framework's current frame data
	/// names as its target.
	/// </summary>
	public GameObject GetCurrentTutorialTarget()
	{
		if (!IsGuidedTutorialActive)
		{
			return null;
		}
		return HardCodeLab.TutorialMaster.tutorial.tmObject.frame_data.targetObject;
	}

	/// <summary>
	/// With no tutorial playing, clicks on children always count; during a tutorial the current
	/// frame decides.
	/// </summary>
	public bool ShouldDetectChildClicks()
	{
		if (!IsGuidedTutorialActive)
		{
			return true;
		}
		return HardCodeLab.TutorialMaster.tutorial.tmObject.frame_data.detectClicksFromChildren;
	}

	/// <summary>
	/// Returns null when no tutorial plays and an empty string when the current index and frame
	/// have no localization key, so callers can tell the two apart.
	/// </summary>
	public string GetCurrentTutorialText()
	{
		if (!IsGuidedTutorialActive)
		{
			return null;
		}
		string tutorialTextKey = LocalizationManager.GetTutorialTextKey(CurrentTutorialIndex, CurrentTutorialFrame);
		if (tutorialTextKey != null)
		{
			return LocalizationManager.GetText(tutorialTextKey);
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns -1 for an index outside the tutorial list, otherwise the number of frames in that
	/// tutorial.
	/// </summary>
	public int GetTutorialLength(int tutorialIndex)
	{
		if (tutorialIndex < 0 || tutorialIndex >= HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials.Count)
		{
			return -1;
		}
		TutorialMasterScript.tutorialClass tutorialClass = HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials[tutorialIndex];
		return tutorialClass.myFrames.Count;
	}

	public void Init()
	{
	}

	/// <summary>
	/// Clears the loaded id and active flag, then resets the framework's saved data and the
	/// tutorial action state; LoadedTutFrame is left as it is.
	/// </summary>
	public void Reset()
	{
		LoadedTutId = 0;
		WasTutActive = false;
		HardCodeLab.TutorialMaster.data.Reset();
		TutorialActionManager.Reset();
	}

	public void SkipAllTutorials()
	{
		// Passing the list count marks every tutorial complete.
		SkipTutorialUpTo(HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials.Count);
	}

	public void SkipTutorialUpTo(int tutId)
	{
		// TutorialFinished returns at once while this flag is set, so no next tutorial is chained
		// and no finish analytics are sent while tutorials are being stopped and marked here.
		GalvoviaSettings.EditorSkipEnabled = true;
		if (!GalvoviaSettings.IsTesting && Application.isEditor)
		{
			Debug.Log("Skipping tutorials up to " + tutId);
		}
		// Clears every tutorial first, so tutorials at or past tutId end up neither complete nor
		// in progress.
		for (int i = 0; i < HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials.Count; i++)
		{
			HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials[i].isComplete = false;
			HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials[i].inProgress = false;
		}
		if (HardCodeLab.TutorialMaster.tutorial.isPlaying)
		{
			HardCodeLab.TutorialMaster.tutorial.Stop();
		}
		// Marks tutorials 0 to tutId-1 complete, capped at the list length. For example, tutId 3
		// completes tutorials 0, 1 and 2.
		for (int j = 0; j < HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials.Count && j < tutId; j++)
		{
			HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials[j].isComplete = true;
			HardCodeLab.TutorialMaster.tutorial.tmObject.myTutorials[j].inProgress = false;
		}
		// Persists the new completion flags and then reloads the framework data from them, so
		// CurrentTutorialIndex reflects the skip.
		HardCodeLab.TutorialMaster.data.UpdatePlayerPrefs();
		HardCodeLab.TutorialMaster.data.AssignData();
		if (!GalvoviaSettings.IsTesting && Application.isEditor)
		{
			Debug.Log("After skipping tutorials, current tutorial is " + CurrentTutorialIndex + ", and is active: " + IsGuidedTutorialActive);
		}
		GalvoviaSettings.EditorSkipEnabled = false;
	}

	/// <summary>
	/// All four control calls below are ignored while visiting a hospital, so tutorial state can't
	/// move there.
	/// </summary>
	public void StartTutorial(int id)
	{
		if (!GameStateManager.IsVisitingHospital)
		{
			HardCodeLab.TutorialMaster.tutorial.Start(id, false);
		}
	}

	public void StopTutorial()
	{
		if (!GameStateManager.IsVisitingHospital && HardCodeLab.TutorialMaster.tutorial.isPlaying)
		{
			HardCodeLab.TutorialMaster.tutorial.Stop();
		}
	}

	public void NextFrame()
	{
		if (!GameStateManager.IsVisitingHospital && IsGuidedTutorialActive)
		{
			HardCodeLab.TutorialMaster.frame.Next();
		}
	}

	public void GoToFrame(int id)
	{
		if (!GameStateManager.IsVisitingHospital && IsGuidedTutorialActive)
		{
			HardCodeLab.TutorialMaster.frame.Goto(id);
		}
	}

	public void StartFirstTutorial()
	{
		UIController.Instance.ToggleMainLeftRightButtons(false);
		StartTutorial(FirstTutorial);
	}

	/// <summary>
	/// Makes sure the player is past the first level threshold and has reputation 4. Each value is
	/// raised only if it is lower, and the UI gets the new absolute amount.
	/// </summary>
	public void LevelPlayerForTutorialSkip()
	{
		long requiredExperience = GalvoviaSettings.PlayerLevels[0] + 1;
		if (PlayerProfile.CurrentPlayer.Experience < requiredExperience)
		{
			PlayerProfile.CurrentPlayer.Experience = requiredExperience;
			UIController.Instance.PlayerReceivedExp(requiredExperience);
		}
		int requiredReputation = 4;
		if (PlayerProfile.CurrentPlayer.Reputation < requiredReputation)
		{
			PlayerProfile.CurrentPlayer.Reputation = requiredReputation;
			UIController.Instance.PlayerReceivedRep(requiredReputation);
		}
	}

	/// <summary>
	/// Runs after loading a save. SkipTutorialUpTo marks every earlier tutorial complete and stops
	/// any tutorial that is playing, so the Init methods below usually find nothing playing and
	/// restart their tutorial before going to a frame.
	/// </summary>
	public void InitTutorialState()
	{
		int tutorialId = LoadedTutId;
		int lastFrame = LoadedTutFrame;
		bool wasActive = WasTutActive;
		if (wasActive)
		{
			Debug.Log("Initializing tutorial " + tutorialId + " state at frame " + lastFrame);
		}
		else
		{
			Debug.Log("tutorial " + tutorialId + " was inactive.");
		}
		SkipTutorialUpTo(tutorialId);
		// Indices with no case, including ones past BeautyTutorial, only get the completion reset
		// above.
		switch (tutorialId)
		{
		case FirstTutorial:
			InitFirstTutorial(wasActive, lastFrame);
			break;
		case TrackPatientTutorial:
			InitTrackPatientTutorial(wasActive, lastFrame);
			break;
		case ClaimCurePatientRewardsTutorial:
			InitClaimCurePatientRewardsTutorial(wasActive, lastFrame);
			break;
		case PlaceHandymanTutorial:
			InitHandymanTutorial(wasActive, lastFrame);
			break;
		case GiveCuresTutorial:
			InitGiveCuresTutorial(wasActive, lastFrame);
			break;
		case ManualCureTutorial:
			InitManualCureTutorial(wasActive);
			break;
		case ResearchTutorial:
			InitResearchTutorial(wasActive);
			break;
		case VipTutorial:
			InitVipTutorial(wasActive);
			break;
		case BeautyTutorial:
			InitBeautyTutorial(wasActive);
			break;
		}
	}

	/// <summary>
	/// Only stops the tutorial, and only if it was saved as active and is playing now; it never
	/// resumes.
	/// </summary>
	private void InitVipTutorial(bool wasTutorialActive)
	{
		if (wasTutorialActive && IsGuidedTutorialActive)
		{
			StopTutorial();
		}
	}

	private void InitBeautyTutorial(bool wasTutorialActive)
	{
		if (wasTutorialActive && IsGuidedTutorialActive)
		{
			StopTutorial();
		}
	}

	/// <summary>
	/// Resumes at a frame picked from the research state rather than the saved frame. With the
	/// booster tea recipe found it goes to frame 23, or stops if no crafted tea is in stock.
	/// Otherwise it opens the research UI and picks frame 2 with no research underway, frame 7 with
	/// no previous guesses, and frame 14 when there are guesses.
	/// </summary>
	private void InitResearchTutorial(bool wasTutorialActive)
	{
		if (!wasTutorialActive)
		{
			return;
		}
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(ResearchTutorial);
		}
		ResearchCraftType researchCraftType = ResearchCraftType.Research_BoosterTea;
		if (ResearchCraftManager.Instance.IsRecipeDiscovered(researchCraftType))
		{
			if (Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Craft_BoosterTea) == 0)
			{
				StopTutorial();
			}
			else
			{
				GoToFrame(23);
			}
			return;
		}
		UIController.Instance.ResearchUIController.ToggleVisibility(true);
		if (!ResearchCraftManager.Instance.IsResearchUnderway())
		{
			GoToFrame(2);
			return;
		}
		if (ResearchCraftManager.Instance.PreviousGuesses.Count == 0)
		{
			// The current guess is cleared before resuming, so the frame starts from an empty
			// guess.
			ResearchCraftManager.Instance.ClearCurrentGuess();
			GoToFrame(7);
			return;
		}
		ResearchCraftManager.Instance.ClearCurrentGuess();
		GoToFrame(14);
	}

	/// <summary>
	/// Resumes the first tutorial from the pharmacy and staffing state. If the player already has
	/// experience and no frame was recorded, every tutorial is skipped and the player levelled
	/// instead. frame starts at -1, and any path that leaves it there stops the tutorial at the
	/// end.
	/// </summary>
	private void InitFirstTutorial(bool wasActive, int lastFrame)
	{
		if (PlayerProfile.CurrentPlayer.Experience > 0 && lastFrame <= 0)
		{
			SkipAllTutorials();
			LevelPlayerForTutorialSkip();
			CrashManager.LogException("FirstTutorial", "Player experience is not zero for first tutorial: skipping all tutorials and giving player exp!");
			return;
		}
		List<Room> placedRoomsOfType = RoomManager.GetPlacedRoomsOfType(RoomType.Pharmacy);
		if (placedRoomsOfType.Count == 0)
		{
			StopTutorial();
			CrashManager.LogException("FirstTutorial", "Player loaded first tutorial, but there is no pharmacy in the hospital!");
			return;
		}
		// Only the first placed pharmacy is used for the rest of this method.
		Room room = placedRoomsOfType[0];
		int frame = -1;
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(FirstTutorial);
		}
		// With a doctor already in the pharmacy, the saved frame is kept only while tutorial quest
		// 0 is current and can be completed. Any other quest index leaves frame at -1, which stops
		// the tutorial.
		if (room.CurrentDoctor != null)
		{
			if (QuestManager.CurrentTutorialQuestIndex == 0)
			{
				if (!QuestManager.CurrentQuest.CanComplete())
				{
					StopTutorial();
					string message = "Player loaded hire nurse tutorial, Nurse is assigned to pharmacy, but quest cannot be completed!";
					CrashManager.LogException("FirstTutorial", message);
					return;
				}
				frame = lastFrame;
			}
			if (frame == 15)
			{
				UIController.Instance.QuestUIController.ToggleVisibility(true);
			}
		}
		else if (lastFrame < 0 && StaffManager.Instance.GetInactiveStaffMembersOfType(PersonType.Nurse).Count > 0)
		{
			ZoomToFirstRoomOfType(RoomType.Pharmacy, true, false);
			UIController.Instance.RoomStaffUIController.Refresh();
			frame = 11;
		}
		else if (lastFrame < 0)
		{
			frame = 7;
			ZoomToFirstRoomOfType(RoomType.Pharmacy, false, true);
		}
		else
		{
			// Resuming a saved frame rebuilds the UI in layers: frame 8 and later select the
			// pharmacy, 9 refreshes staff, 10 opens the hiring list, 11 and later refresh staff,
			// 12 picks a nurse. For example, frame 12 selects the pharmacy, refreshes staff and
			// clicks the first inactive nurse.
			frame = lastFrame;
			if (frame >= 8)
			{
				ZoomToFirstRoomOfType(RoomType.Pharmacy, true, false);
			}
			if (frame == 9)
			{
				UIController.Instance.RoomStaffUIController.Refresh();
			}
			if (frame == 10)
			{
				// Reads CurrentRoom after the frame >= 8 branch above has passed the pharmacy to
				// DetailsTapped.
				RoomStaffSlot roomStaffSlot = GameController.Instance.CurrentRoom.StaffSlots[0];
				UIController.Instance.StaffHiringUIController.ToggleVisibility(true);
				UIController.Instance.StaffHiringUIController.ShowHiringListForSlot(roomStaffSlot);
			}
			if (frame >= 11)
			{
				UIController.Instance.RoomStaffUIController.Refresh();
			}
			if (frame == 12)
			{
				List<Staff> inactiveStaffMembersOfType = StaffManager.Instance.GetInactiveStaffMembersOfType(PersonType.Nurse);
				if (inactiveStaffMembersOfType.Count > 0)
				{
					Staff staff = inactiveStaffMembersOfType[0];
					UIController.Instance.RoomStaffUIController.StaffSelectionButtonClicked(staff);
				}
			}
		}
		if (frame == -1)
		{
			StopTutorial();
			return;
		}
		// TutorialFrameStarted runs the frame's camera and UI hook, such as the room highlight for
		// frames 3 to 7.
		GoToFrame(frame);
		TutorialFrameStarted();
	}

	/// <summary>
	/// Resumes tracking the first patient. If tutorial quest 1 can already be completed, it moves
	/// straight on to tutorial 2.
	/// </summary>
	private void InitTrackPatientTutorial(bool wasActive, int lastFrame)
	{
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(1);
		}
		if (QuestManager.CurrentTutorialQuestIndex == 1 && QuestManager.CurrentQuest.CanComplete())
		{
			StopTutorial();
			StartTutorial(2);
			return;
		}
		int frame = -1;
		frame = lastFrame;
		// The tutorial always treats the first patient as having the common cold, so a loaded
		// patient with another illness is switched to it.
		if (PersonManager.PatientCount > 0)
		{
			Patient patient = PersonManager.PatientsInHospital[0];
			if (patient.Illness.IllnessType != IllnessType.CommonCold)
			{
				patient.Illness = IllnessManager.GetIllnessByType(IllnessType.CommonCold);
			}
		}
		// Saved frames 1, 5 and 9 each move one frame ahead when the first treatment slot of
		// reception, the GP room or the pharmacy is already active. For example, a save at frame 5
		// with an active GP slot resumes at 6.
		if (lastFrame == 1)
		{
			List<Room> placedRoomsOfType = RoomManager.GetPlacedRoomsOfType(RoomType.Reception);
			if (placedRoomsOfType.Count > 0)
			{
				Room room = placedRoomsOfType[0];
				if (room.TreatmentSlots[0].IsActive)
				{
					frame = 2;
				}
			}
			ZoomToFirstRoomOfType(RoomType.Reception, false, false);
		}
		if (lastFrame == 5)
		{
			List<Room> placedRoomsOfType2 = RoomManager.GetPlacedRoomsOfType(RoomType.GP);
			if (placedRoomsOfType2.Count > 0)
			{
				Room room2 = placedRoomsOfType2[0];
				if (room2.TreatmentSlots[0].IsActive)
				{
					frame = 6;
				}
			}
		}
		if (lastFrame == 9)
		{
			List<Room> placedRoomsOfType3 = RoomManager.GetPlacedRoomsOfType(RoomType.Pharmacy);
			if (placedRoomsOfType3.Count > 0)
			{
				Room room3 = placedRoomsOfType3[0];
				if (room3.TreatmentSlots[0].IsActive)
				{
					frame = 10;
				}
			}
		}
		// The camera follows the frame range: reception below 4, GP below 8, pharmacy from 8 up. A
		// frame of -1 still moves the camera to reception but goes to no frame.
		if (frame < 4)
		{
			ZoomToFirstRoomOfType(RoomType.Reception, false, false);
		}
		else if (frame < 8)
		{
			ZoomToFirstRoomOfType(RoomType.GP, false, false);
		}
		else
		{
			ZoomToFirstRoomOfType(RoomType.Pharmacy, false, false);
		}
		if (frame >= 0)
		{
			GoToFrame(frame);
		}
	}

	/// <summary>
	/// Always jumps to the saved frame; frame 3 and later show the quest panel, and frame 4 also
	/// opens the quest-complete popup.
	/// </summary>
	private void InitClaimCurePatientRewardsTutorial(bool wasActive, int lastFrame)
	{
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(ClaimCurePatientRewardsTutorial);
		}
		int frame = lastFrame;
		if (frame >= 3)
		{
			UIController.Instance.QuestUIController.ToggleVisibility(true);
		}
		if (frame == 4)
		{
			UIController.Instance.QuestUIController.ShowQuestCompletePopup();
		}
		GoToFrame(frame);
	}

	/// <summary>
	/// Resumes the handyman tutorial. With no saved frame it stops if a closet is already placed or
	/// being built, and otherwise starts at frame 0.
	/// </summary>
	private void InitHandymanTutorial(bool wasTutorialActive, int lastFrame)
	{
		if (!wasTutorialActive)
		{
			return;
		}
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(PlaceHandymanTutorial);
		}
		if (lastFrame == -1)
		{
			bool hasHandymanCloset = RoomManager.GetPlacedRoomsCount(RoomType.HandymanCloset) > 0 || RoomManager.GetConstructionSitesOfType(RoomType.HandymanCloset).Count > 0;
			if (hasHandymanCloset)
			{
				StopTutorial();
			}
			else
			{
				GoToFrame(0);
			}
			return;
		}
		int frame = -1;
		Room room = null;
		// A closet still under construction is preferred over a finished one; room stays null if
		// neither exists.
		if (RoomManager.GetConstructionSitesCount(RoomType.HandymanCloset) > 0)
		{
			room = RoomManager.GetConstructionSitesOfType(RoomType.HandymanCloset)[0];
		}
		else if (RoomManager.GetPlacedRoomsCount(RoomType.HandymanCloset) > 0)
		{
			room = RoomManager.GetPlacedRoomsOfType(RoomType.HandymanCloset)[0];
		}
		frame = lastFrame;
		if (frame == 3 || frame == 4)
		{
			UIController.Instance.ShopUIController.ToggleVisibility(true);
			UIController.Instance.ShopUIController.ChangeStoreMode(ShopMenuMode.Rooms);
			if (frame == 4)
			{
				UIController.Instance.ShopUIController.ChangeRoomStoreMode(0);
			}
		}
		// Frame 5 starts placing a new closet; if buying fails the tutorial is logged and stopped.
		if (frame == 5)
		{
			bool roomPurchased = GameController.Instance.BuyNewRoom(RoomType.HandymanCloset);
			if (!roomPurchased)
			{
				CrashManager.LogException("HandymanTutorial", "Could not begin placing handyman closet during frame " + frame + " of handyman tutorial!");
				StopTutorial();
				return;
			}
			UIController.Instance.UpdateUIState();
		}
		if (frame >= 6 && frame < 12)
		{
			SelectRoomAnimateCamera(room, true, false);
		}
		// Frame 6 needs the closet. If its construction has no timer or has finished, the
		// construction is updated and the tutorial moves on to frame 7.
		if (frame == 6)
		{
			if (room == null)
			{
				CrashManager.LogException("HandymanTutorial", "Expected handyman closet under construction, but no construction site was found during frame" + frame + " of handyman tutorial!");
				StopTutorial();
				return;
			}
			if (room.ConstructionTimer == null || room.ConstructionTimer.HasFinished)
			{
				room.UpdateConstruction();
				frame = 7;
			}
		}
		if (frame == 8)
		{
			UIController.Instance.RoomStaffUIController.Refresh();
		}
		if (frame == 9)
		{
			// Uses the room selected by SelectRoomAnimateCamera in the 6 to 11 range above.
			RoomStaffSlot roomStaffSlot = GameController.Instance.CurrentRoom.StaffSlots[0];
			UIController.Instance.StaffHiringUIController.ToggleVisibility(true);
			UIController.Instance.StaffHiringUIController.ShowHiringListForSlot(roomStaffSlot);
		}
		if (frame == 10 || frame == 11)
		{
			UIController.Instance.RoomStaffUIController.Refresh();
		}
		if (frame == 11)
		{
			List<Staff> inactiveStaffMembersOfType = StaffManager.Instance.GetInactiveStaffMembersOfType(PersonType.Handyman);
			if (inactiveStaffMembersOfType.Count > 0)
			{
				Staff staff = inactiveStaffMembersOfType[0];
				UIController.Instance.RoomStaffUIController.StaffSelectionButtonClicked(staff);
			}
		}
		if (frame == 14)
		{
			UIController.Instance.QuestUIController.ToggleVisibility(true);
		}
		// Frame 15 ends the tutorial rather than resuming it.
		if (frame == 15)
		{
			frame = -1;
		}
		if (frame != -1)
		{
			GoToFrame(frame);
			TutorialFrameStarted();
		}
		else
		{
			StopTutorial();
		}
	}

	/// <summary>
	/// Resumes the give-cures tutorial around a patient held by an items dialog blocker. If none is
	/// blocked and the saved frame is below 12, a new blocked patient is generated.
	/// </summary>
	private void InitGiveCuresTutorial(bool wasTutorialActive, int lastFrame)
	{
		if (!wasTutorialActive)
		{
			return;
		}
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(GiveCuresTutorial);
		}
		Patient patient = null;
		for (int i = 0; i < PatientBlockerManager.Instance.BlockedPatientCount; i++)
		{
			Patient patient2 = PatientBlockerManager.Instance.BlockedPatients[i];
			if (patient2 != null && patient2.CurrentBlocker is PatientItemsDialogBlocker)
			{
				patient = patient2;
				break;
			}
		}
		PatientItemsDialogBlocker patientItemsDialogBlocker = null;
		if (patient == null && lastFrame < 12)
		{
			patient = CreatePatientForDialogTutorial();
			if (patient == null)
			{
				CrashManager.LogException("GiveCuresTutorialExc", "Could not find nor generate blocked patient for tutorial!");
				return;
			}
			patientItemsDialogBlocker = (patient.CurrentBlocker as PatientItemsDialogBlocker);
		}
		else if (patient != null)
		{
			patientItemsDialogBlocker = (patient.CurrentBlocker as PatientItemsDialogBlocker);
		}
		// Frame 12 and later resume at frame 13 whatever state the patient is in.
		if (lastFrame >= 12)
		{
			GoToFrame(13);
			TutorialFrameStarted();
			return;
		}
		// With no saved frame, or a saved frame of 9 to 11, the frame is worked out from the
		// patient's required items and the herbal tea count.
		if (lastFrame == -1 || lastFrame > 8)
		{
			if (patientItemsDialogBlocker.RequiredItemsCheck())
			{
				GameController.Instance.DetailsTapped(patient);
				UIController.Instance.UpdateUIState();
				GoToFrame(11);
			}
			else
			{
				// Counts production slots making herbal tea. With in-production plus stock equal
				// to 2, for example 1 brewing and 1 stored, it goes to frame 10. Other totals go
				// to frame 9 if any is brewing, else to frame 0.
				int teaInProduction = 0;
				List<WarehouseProductionSlot> productionSlots = Warehouse.PlayerWarehouse.Production.ProductionSlots;
				for (int j = 0; j < productionSlots.Count; j++)
				{
					WarehouseProductionSlot warehouseProductionSlot = productionSlots[j];
					if (warehouseProductionSlot != null && warehouseProductionSlot.ItemType == WarehouseItemType.Booster_HerbalTea)
					{
						teaInProduction++;
					}
				}
				int itemStocks = Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Booster_HerbalTea);
				if (teaInProduction + itemStocks == 2)
				{
					UIController.Instance.WarehouseShopController.ToggleVisibility(true);
					UIController.Instance.WarehouseShopController.ToggleProductionPanel(true);
					UIController.Instance.WarehouseShopController.Refresh();
					GoToFrame(10);
				}
				else if (teaInProduction > 0)
				{
					UIController.Instance.WarehouseShopController.ToggleVisibility(true);
					UIController.Instance.WarehouseShopController.ToggleProductionPanel(true);
					UIController.Instance.WarehouseShopController.Refresh();
					GoToFrame(9);
				}
				else
				{
					GoToFrame(0);
				}
			}
			return;
		}
		if (lastFrame == 2)
		{
			UIController.Instance.AdvisorUIController.ShowPatientAlerts();
		}
		// Frames 0 to 8 restore their UI layers on top of each other and then resume the saved
		// frame unchanged.
		if (lastFrame == 3 || lastFrame == 4 || lastFrame == 5)
		{
			SelectPersonAnimateCamera(patient);
		}
		if (lastFrame >= 7)
		{
			UIController.Instance.WarehouseShopController.ToggleVisibility(true);
			UIController.Instance.WarehouseShopController.ToggleProductionPanel(true);
			UIController.Instance.WarehouseShopController.Refresh();
		}
		if (lastFrame != -1)
		{
			GoToFrame(lastFrame);
			TutorialFrameStarted();
		}
	}

	/// <summary>
	/// Stops the manual cure tutorial when a special patient was already cured. The tutorial is
	/// started first because StopTutorial does nothing unless one is playing.
	/// </summary>
	private void InitManualCureTutorial(bool wasTutorialActive)
	{
		if (PlayerStatsManager.GetCurrentPlayerStats().SpecialPatientsCured > 0)
		{
			if (!IsGuidedTutorialActive)
			{
				StartTutorial(5);
			}
			StopTutorial();
			return;
		}
		if (!wasTutorialActive)
		{
			return;
		}
		if (!IsGuidedTutorialActive)
		{
			StartTutorial(5);
		}
		// Uses the tracked patient of ambulance slot 0 of the special generator; a missing slot or
		// patient is logged and the tutorial stopped.
		AmbulanceSlot ambulanceSlot = SpecialPatientGenerator.GetGenerator(PatientClass.Special).GetAmbulanceSlot(0);
		if (ambulanceSlot == null)
		{
			Debug.LogError("No ambulance slot found for manual cure tutorial init!");
			StopTutorial();
			return;
		}
		Patient trackedPatient = ambulanceSlot.TrackedPatient;
		if (trackedPatient == null)
		{
			Debug.LogError("No special patient found for manual cure tutorial init!");
			StopTutorial();
			return;
		}
		if (trackedPatient.IsSpecialCured())
		{
			StopTutorial();
			return;
		}
		// A patient still heading to a room is treated at once, so the manual cure panel can open
		// on them.
		if (trackedPatient.CurrentTargetRoom != null)
		{
			PatientUIHelpers.InstantTreatPerson(trackedPatient);
		}
		GameController.Instance.DetailsTapped(trackedPatient);
		UIController.Instance.UpdateUIState();
		UIController.Instance.ManualCureUIController.ToggleVisibility(true);
		// A patient who already had the cough treatment resumes at frame 12 or 13, depending on
		// their current treatment; everyone else restarts at frame 7.
		if (trackedPatient.TreatmentsReceived.Contains(TreatmentType.Cough))
		{
			if (trackedPatient.CurrentTreatment != 0)
			{
				GoToFrame(12);
			}
			else
			{
				GoToFrame(13);
			}
		}
		else
		{
			GoToFrame(7);
		}
	}

	/// <summary>
	/// Frame hook called when a frame begins. It does the camera and UI work each tutorial frame
	/// needs, picked by tutorial index and then by frame.
	/// </summary>
	public void TutorialFrameStarted()
	{
		if (!IsGuidedTutorialActive)
		{
			return;
		}
		if (CurrentTutorialIndex == 0)
		{
			if (CurrentTutorialFrame == 3)
			{
				// Stores the highlighted room so the next SelectRoomAnimateCamera deselects it
				// before highlighting or selecting another.
				highlightedRoom = ZoomToFirstRoomOfType(RoomType.Reception, false, true);
			}
			else if (CurrentTutorialFrame == 4)
			{
				highlightedRoom = ZoomToFirstRoomOfType(RoomType.GP, false, true);
			}
			else if (CurrentTutorialFrame == 5 || CurrentTutorialFrame == 6 || CurrentTutorialFrame == 7)
			{
				highlightedRoom = ZoomToFirstRoomOfType(RoomType.Pharmacy, false, true);
			}
		}
		else if (CurrentTutorialIndex == 4)
		{
			if (CurrentTutorialFrame == 6)
			{
				// Closes the patient dialog and returns to idle before moving the camera to the
				// warehouse button and zooming to one step past the minimum.
				UIController.Instance.PatientDialogPanel.ToggleVisibility(false);
				GameController.Instance.RevertToIdle();
				UIController.Instance.UpdateUIState();
				GameObject warehouseShopWorldButton = UIController.Instance.WarehouseShopController.WarehouseShopWorldButton;
				if (warehouseShopWorldButton != null)
				{
					CameraManager.Instance.AnimateCameraOverTarget(warehouseShopWorldButton.transform.position, false);
				}
				CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.MinZoomLevel + 1f);
				List<WarehouseProductionSlot> productionSlots = Warehouse.PlayerWarehouse.Production.ProductionSlots;
				// Claims the item from every occupied production slot, so the warehouse is ready
				// for the next frame.
				for (int i = 0; i < productionSlots.Count; i++)
				{
					WarehouseProductionSlot warehouseProductionSlot = productionSlots[i];
					if (warehouseProductionSlot != null && !warehouseProductionSlot.IsAvailable)
					{
						warehouseProductionSlot.ClaimItem(dismissProductionPanelAfterCompletion: true);
					}
				}
			}
		}
		else if (CurrentTutorialIndex == 6)
		{
			if (CurrentTutorialFrame == 1)
			{
				Vector3 position = UIController.Instance.ResearchUIController.WorldResearchButton.transform.position;
				CameraManager.Instance.AnimateCameraOverTarget(position, false);
			}
			else if (CurrentTutorialFrame == 23)
			{
				UIController.Instance.CraftingUIController.ToggleVisibility(false);
				Vector3 position2 = UIController.Instance.PatientOverviewController.WorldButton.transform.position;
				CameraManager.Instance.AnimateCameraOverTarget(position2, false);
			}
			else if (CurrentTutorialFrame == 26)
			{
				// Skips ahead to frame 27 unless crafted booster tea is in stock and at least one
				// patient can take it.
				WarehouseItemType key = WarehouseItemType.Craft_BoosterTea;
				bool hasBoosterTea = Warehouse.PlayerWarehouse.GetItemStocks(key) > 0;
				bool hasTargetPatients = HospitalGlobalEffects.Instance.GetInstantBoosterTargetedPatients(key).Count > 0;
				if (!hasBoosterTea || !hasTargetPatients)
				{
					GoToFrame(27);
				}
			}
			else if (CurrentTutorialFrame == 28)
			{
				UIController.Instance.PatientOverviewController.ToggleVisibility(false);
				Vector3 position3 = UIController.Instance.CraftingUIController.WorldCraftingButton.transform.position;
				CameraManager.Instance.AnimateCameraOverTarget(position3, false);
			}
		}
		else if (CurrentTutorialIndex == 7)
		{
			if (CurrentTutorialFrame == 1)
			{
				if (PersonManager.VipPatientCount == 0)
				{
					CrashManager.LogException("VipTutorial", "Couldn't find VIP in hospital, ending tutorial immediately");
					StopTutorial();
				}
				else
				{
					// Only the first VIP in hospital is selected; a null entry there leaves the
					// frame without a selection.
					Patient vipPatient = PersonManager.VipPatientsInHospital[0];
					if (vipPatient != null)
					{
						GameController.Instance.DetailsTapped(vipPatient);
						UIController.Instance.UpdateUIState();
						CameraManager.Instance.AnimateCameraOverTarget(vipPatient.Position, false);
					}
				}
			}
		}
		else if (CurrentTutorialIndex == 8 && CurrentTutorialFrame == 3)
		{
			// A hospital already at maximum beauty quality skips this frame.
			bool isMaxBeautyQuality = AestheticsNeedManager.Instance.IsMaxBeautyQuality();
			if (isMaxBeautyQuality)
			{
				NextFrame();
			}
		}
	}

	/// <summary>
	/// Runs when a tutorial begins. The VIP and beauty flags are saved at start, so
	/// IsVipTutorialCompleted and IsBeautyTutorialCompleted return true from then on.
	/// </summary>
	public void TutorialStarted()
	{
		if (CurrentTutorialIndex == 6)
		{
			ResearchCraftManager.Instance.Energy = 5;
		}
		else if (CurrentTutorialIndex == 7)
		{
			PlayerPrefsManager.SetIsVipTutorialCompleted(true);
		}
		else if (CurrentTutorialIndex == 8)
		{
			PlayerPrefsManager.SetIsBeautyTutorialCompleted(true);
		}
		string tutorialStartedEvent = AnalyticsManager.GetTutorialStartedEvent(CurrentTutorialIndex);
		Analytics.CustomEvent(tutorialStartedEvent);
		FabricAnswersManager.LogTutorialStartedEvent(CurrentTutorialIndex);
		if (CurrentTutorialIndex == 0)
		{
			AnalyticsManager.SendAppsFlyerAnalytics("af_tutorial_start");
		}
	}

	/// <summary>
	/// Runs when a tutorial ends and nothing is playing, so CurrentTutorialIndex is already the
	/// next tutorial's index. For example, a value of 1 means tutorial 0 just ended; tutorial 1 is
	/// started and the first patient admitted.
	/// </summary>
	public void TutorialFinished()
	{
		if (GalvoviaSettings.EditorSkipEnabled)
		{
			return;
		}
		if (CurrentTutorialIndex == 1)
		{
			// Tutorial 1 and tutorial 3 are started through the main-thread dispatcher rather than
			// inside this callback.
			UnityMainThreadDispatcher.Instance().Enqueue((Action)delegate
			{
				StartTutorial(TrackPatientTutorial);
				CreateFirstPatient();
			});
			CameraManager.Instance.AnimateCameraOverTarget(Hospital.Instance.HospitalEntrance.Position);
		}
		else if (CurrentTutorialIndex == 3)
		{
			UnityMainThreadDispatcher.Instance().Enqueue((Action)delegate
			{
				StartTutorial(PlaceHandymanTutorial);
			});
		}
		else if (CurrentTutorialIndex == 4)
		{
			// Tutorial 4 starts only once a blocked dialog patient exists. If none can be made the
			// method returns early, so no finish analytics are sent.
			Patient patient = CreatePatientForDialogTutorial();
			if (patient == null)
			{
				return;
			}
			StartTutorial(GiveCuresTutorial);
		}
		// Subtracts 1 so the event names the tutorial that just finished rather than the next one.
		string tutorialFinishedEvent = AnalyticsManager.GetTutorialFinishedEvent(CurrentTutorialIndex - 1);
		Analytics.CustomEvent(tutorialFinishedEvent);
		FabricAnswersManager.LogTutorialFinishedEvent(CurrentTutorialIndex - 1);
		if (CurrentTutorialIndex == 3)
		{
			AnalyticsManager.SendAppsFlyerAnalytics("af_tutorial_half");
		}
		if (CurrentTutorialIndex == 5)
		{
			AnalyticsManager.SendAppsFlyerAnalytics("af_tutorial_complete");
		}
	}

	/// <summary>
	/// Returns the world point where the tutorial pointer should go, usually 2 units above a button
	/// or treatment slot. The zero vector means no world target.
	/// </summary>
	public Vector3 GetWorldPointerPosition()
	{
		if (!IsGuidedTutorialActive)
		{
			return default(Vector3);
		}
		if (CurrentTutorialIndex == 0)
		{
			if (CurrentTutorialFrame == 7)
			{
				List<Room> placedRoomsOfType = RoomManager.GetPlacedRoomsOfType(RoomType.Pharmacy);
				if (placedRoomsOfType != null && placedRoomsOfType.Count > 0)
				{
					return placedRoomsOfType[0].Position + new Vector3(-1f, 4f, -1f);
				}
			}
		}
		else if (CurrentTutorialIndex == 1)
		{
			if (PersonManager.PatientCount > 0)
			{
				Patient patient = PersonManager.PatientsInHospital[0];
				if (CurrentTutorialFrame == 4 || CurrentTutorialFrame == 8 || CurrentTutorialFrame == 11)
				{
					RoomTreatmentSlot currentRoomSlot = patient.CurrentRoomSlot;
					if (currentRoomSlot != null)
					{
						return currentRoomSlot.SlotDisplayPosition + new Vector3(0f, 2f, 0f);
					}
				}
			}
		}
		else if (CurrentTutorialIndex == 4)
		{
			if (CurrentTutorialFrame == 6)
			{
				GameObject warehouseShopWorldButton = UIController.Instance.WarehouseShopController.WarehouseShopWorldButton;
				if (warehouseShopWorldButton != null)
				{
					return warehouseShopWorldButton.transform.position + new Vector3(0f, 2f, 0f);
				}
			}
		}
		else if (CurrentTutorialIndex == 5)
		{
			if (CurrentTutorialFrame == 1)
			{
				// Tutorial 5 frame 1 also selects the first special patient or stops the tutorial
				// here, and always returns the zero vector.
				if (PersonManager.SpecialPatientCount == 0)
				{
					Debug.LogError("Couldn't find special patient in hospital, ending tutorial immediately");
					StopTutorial();
				}
				else
				{
					Patient patient2 = PersonManager.SpecialPatientsInHospital[0];
					if (patient2 != null)
					{
						GameController.Instance.DetailsTapped(patient2);
						UIController.Instance.UpdateUIState();
						CameraManager.Instance.AnimateCameraOverTarget(patient2.Position);
					}
				}
			}
		}
		else if (CurrentTutorialIndex == 6)
		{
			if (CurrentTutorialFrame == 1)
			{
				Vector3 position = UIController.Instance.ResearchUIController.WorldResearchButton.transform.position;
				return position + new Vector3(0f, 2f, 0f);
			}
			if (CurrentTutorialFrame == 23)
			{
				Vector3 position2 = UIController.Instance.PatientOverviewController.WorldButton.transform.position;
				return position2 + new Vector3(0f, 2f, 0f);
			}
			if (CurrentTutorialFrame == 28)
			{
				Vector3 position3 = UIController.Instance.CraftingUIController.WorldCraftingButton.transform.position;
				return position3 + new Vector3(0f, 2f, 0f);
			}
		}
		return default(Vector3);
	}

	public bool IsResearchTutorialCompleted()
	{
		return ResearchCraftManager.Instance.DiscoveredRecipes.Contains(ResearchCraftType.Research_BoosterTea);
	}

	/// <summary>
	/// Any VIP cured, any VIP now in hospital, or the saved started flag counts as completed.
	/// </summary>
	public bool IsVipTutorialCompleted()
	{
		if (PlayerStatsManager.GetCurrentPlayerStats().VipPatientsCured > 0)
		{
			return true;
		}
		if (PersonManager.VipPatientCount > 0)
		{
			return true;
		}
		if (PlayerPrefsManager.GetIsVipTutorialCompleted())
		{
			return true;
		}
		return false;
	}

	public bool IsBeautyTutorialCompleted()
	{
		if (PlayerPrefsManager.GetIsBeautyTutorialCompleted())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears any earlier highlight, then either selects the room or only highlights it; selectRoom
	/// wins when both are true. The camera moves to the room either way, and a null room does
	/// nothing.
	/// </summary>
	public void SelectRoomAnimateCamera(Room room, bool selectRoom, bool highlightRoom)
	{
		if (room == null)
		{
			return;
		}
		if (highlightedRoom != null)
		{
			highlightedRoom.RoomUIController.RoomDeselected();
		}
		if (selectRoom)
		{
			GameController.Instance.DetailsTapped(room);
			UIController.Instance.UpdateUIState();
		}
		else if (highlightRoom)
		{
			highlightedRoom = room;
			room.RoomUIController.RoomSelected();
		}
		CameraManager.Instance.AnimateCameraOverTarget(room.Position);
	}

	/// <summary>
	/// Works on the first placed room of the type and returns it, or logs and returns null when
	/// none is placed.
	/// </summary>
	public Room ZoomToFirstRoomOfType(RoomType roomType, bool selectRoom, bool highlightRoom)
	{
		List<Room> placedRoomsOfType = RoomManager.GetPlacedRoomsOfType(roomType);
		if (placedRoomsOfType.Count == 0)
		{
			Debug.LogError("Error: couldn't find " + roomType + "  in the scene!!");
			return null;
		}
		SelectRoomAnimateCamera(placedRoomsOfType[0], selectRoom, highlightRoom);
		return placedRoomsOfType[0];
	}

	public void SelectPersonAnimateCamera(Person person)
	{
		if (person == null)
		{
			Debug.LogError("Error: cannot select null person in tutorial.");
			return;
		}
		GameController.Instance.DetailsTapped(person);
		UIController.Instance.UpdateUIState();
		CameraManager.Instance.AnimateCameraOverTarget(person.Position);
	}

	/// <summary>
	/// Admits a common cold patient and returns it, or logs and returns null if admission fails.
	/// </summary>
	public static Patient CreateFirstPatient()
	{
		PatientContainer patientContainer = PatientGenerator.CreatePatientContainer(IllnessType.CommonCold);
		Patient patient = PatientGenerator.Instance.AdmitPatientIntoHospital(patientContainer);
		if (patient == null)
		{
			CrashManager.LogException("SecondTutorial", "Could not generate first patient!");
			return null;
		}
		return patient;
	}

	/// <summary>
	/// Admits the next generated patient and blocks them with the tutorial dialog blocker;
	/// InitGiveCuresTutorial later finds this patient by looking for that blocker.
	/// </summary>
	public static Patient CreatePatientForDialogTutorial()
	{
		PatientContainer container = PatientGenerator.Instance.GenerateNextPatient();
		Patient patient = PatientGenerator.Instance.AdmitPatientIntoHospital(container);
		if (patient == null)
		{
			CrashManager.LogException("GiveCuresTutorialExc", "Could not generate blocker patient!");
			return null;
		}
		PatientBlockerManager.Instance.BlockPatientFromBlockerType(patient, BlockerType.TutorialDialog);
		return patient;
	}
}
