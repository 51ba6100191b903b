/*
 * Static helpers shared by the staff panels for resting, firing, assigning and describing staff.
 * The rest button's visibility (CanDisplayRestButton) and its click handling (RestButtonClicked)
 * both check resting state, then handyman supplies and state, then energy against stamina. Firing
 * goes through a confirmation dialog whose accept action runs ConfirmFireStaff and then the
 * caller's callback. Assignment unassigns the old staff before assigning the new one.
 */
using System.Text;
using UnityEngine;

    public class StaffUIHelpers
    {
        public static void RestButtonClicked(Staff staff)
        {
	        if (staff == null)
	        {
		        return;
	        }

	        // Resting staff are forced back to work. Others are sent to rest unless there is
	        // nothing to restore.
	        if (staff.IsResting)
	        {
                AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);

                staff.ForceBackToWork();
	        }
	        else
	        {
				Handyman handyman = staff as Handyman;
				if (handyman != null)
				{
					// Handymen are judged by supplies and state instead of energy. A full supply,
					// or being on the way back to the closet, means no forced rest.
					if (handyman.Supplies >= handyman.GetMaxSupplies()
						|| handyman.CurrentHandymanState == Handyman.HandymanState.ReturningToCloset)
					{
						return;
					}
				}
                else if (staff.CurrentEnergy == staff.GetTotalStamina())
                {
                    // Other staff whose energy equals their total stamina are left working.
                    return;
                }
                
				// The sound plays only when an action is taken.
				AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);

                staff.ForceRest();
	        }
        }

        public static void FireButtonClicked(Staff staff, System.Action onConfirm)
        {
	        if (staff == null)
	        {
		        return;
	        }
	        
            // ask for confirmation
            System.Action fireAction = delegate {

				ConfirmFireStaff(staff);
                if (onConfirm != null)
                {
                    onConfirm();
                }

	        };

			// The fire itself and onConfirm run only from the dialog's accept action.
			GenericOptionDialog.ShowDialog(
				LocalizationManager.GetText("STAFF_DIALOG_FIRESTAFF_TEXT"),
				LocalizationManager.GetText("STAFF_DIALOG_FIRESTAFF_CONFIRM"),
				fireAction, null, true);
        }

		private static void ConfirmFireStaff(Staff staff)
        {
	        if (staff == null)
	        {
		        return;
	        }

	        // Type, room and position are read before the staff leave, so the steps after leaving
	        // use the values held at the moment of firing.
	        bool wasDoctor = staff is Doctor;
	        Room prevRoom = staff.AssignedRoom;

            Vector3 position = staff.GetPosition();

            staff.LeaveRoomAndHospital();
	        staff.LeftTheHospital();

	        // Only a fired doctor with a room causes that room's interactions to be cancelled.
	        if (prevRoom != null)
	        {
		        if (wasDoctor)
		        {
                    // find all patients assigned to this doctor and send them home
                    prevRoom.CancelPeopleRoomInteraction();
		        }
	        }            
	        
	        // Smoke and sound are played at the captured position.
	        VFXManager.Instance.CreateWorldParticles (position, WorldVFXType.DeathSmokePoof);
	        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.FireDoctor);
        }

        /// <summary>
        /// Assigns the new staff to the room, replacing the old staff.
        /// </summary>
        /// <returns><c>true</c>, if doctor to room was assigned, <c>false</c> otherwise.</returns>
        public static bool AssignDoctorToRoom(Room room, Staff oldStaff, Staff newStaff)
        {
	        if (room == null || !room.RequiresStaff)
	        {
		        return false;
	        }

	        if (newStaff == null)
	        {
		        return false;
	        }

            Room currentRoom = GameController.Instance.CurrentRoom;
            // UnassignStaff accepts a null old staff, so an empty slot is filled without
            // unassigning anyone.
            UnassignStaff(oldStaff);
            newStaff.AssignToRoom(room);

	        // Patients are notified only for room types that require a doctor.
	        if (RoomDefinition.GetDoesRoomRequireDoctor(room.RoomType))
	        {
		        PatientThoughtManager.Instance.RoomDoctorReplaced(room);		        
	        }
	        // No patient thoughts about nurses
            return true;
        }

        public static void UnassignStaff(Staff staff)
        {
	        if (staff != null)
	        {
		        staff.RemoveFromRoom();
		        staff.BecomeInactive();
	        }
        }

		public static bool CanDisplayRestButton(Staff staff)
		{
			if (staff == null)
			{
				return false;
			}
            
			// Fired staff cannot rest
			if (staff.IsFired())
			{
				return false;
			}

			// Resting staff show the button only if they can be forced back to work.
			if (staff.IsResting)
			{
				return staff.CanForceBackToWork();
			}

			Handyman handyman = staff as Handyman;
			if (handyman != null)
			{
				if (handyman.Supplies >= handyman.GetMaxSupplies()
					|| handyman.CurrentHandymanState == Handyman.HandymanState.ReturningToCloset)
				{
					return false;
				}
                return true;
			}

            // Staff other than handymen show the button only while their energy is below their
            // total stamina.
            return staff.CurrentEnergy < staff.GetTotalStamina();
		}

		public static string GetStaffMemberStatsString(Staff staff)
		{
			if (staff == null)
			{
				return string.Empty;
			}
			// Builds skill, charisma and stamina lines, each ending in a newline, the last one
			// included. For example, skill 5 with a bonus of 2 gives the skill template filled
			// with 5, followed by a yellow +2.
			StringBuilder outputString = new StringBuilder();
			
			outputString.Append(string.Format(LocalizationManager.GetText("STAFF_STATS_SKILL_TEXT"), staff.Skill));
			int equipmentSkillBonus = staff.GetEquipmentSkillBonus();
			if (equipmentSkillBonus > 0) 
			{
				string skillAdd = UIUtil.GetColoredText (Constants.HexColorYellow, " +", equipmentSkillBonus.ToString());
				outputString.Append(skillAdd);
			}
			outputString.Append("\n");

			outputString.Append(string.Format(LocalizationManager.GetText("STAFF_STATS_CHARISMA_TEXT"), staff.Charisma));
			int equipmentCharismaBonus = staff.GetEquipmentCharismaBonus();			
			if (equipmentCharismaBonus > 0) 
			{
				string charismaAdd = UIUtil.GetColoredText (Constants.HexColorYellow, " +", equipmentCharismaBonus.ToString());
				outputString.Append(charismaAdd);
			}
			outputString.Append("\n");

			outputString.Append(string.Format(LocalizationManager.GetText("STAFF_STATS_STAMINA_TEXT"), staff.Stamina));
			int equipmentStaminaBonus = staff.GetEquipmentStaminaBonus();
			if (equipmentStaminaBonus > 0) 
			{
				string staminaAdd = UIUtil.GetColoredText (Constants.HexColorYellow, " +", equipmentStaminaBonus.ToString());
				outputString.Append(staminaAdd);
			}
			outputString.Append("\n");

			return outputString.ToString();
		}
    }
