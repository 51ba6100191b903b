/*
 * Fills three stat bars and their gear-bonus labels for one staff member. Refresh ignores null
 * staff. RefreshStatBars then sets each bar's value, fill and title from the staff's totals, and
 * RefreshStatBonuses writes +N labels and a gear title from the equipment bonuses. Every bar and
 * label is optional and is skipped when unassigned.
 */
using TMPro;
using UnityEngine;

    // Needs to work with both doctor and handyman
    public class StaffStatsPanel : MonoBehaviour
    {
        public LoaderBarWithIcon StaffSkillBar;        
        public LoaderBarWithIcon StaffStaminaBar;        
        public LoaderBarWithIcon StaffCharismaBar;
        
        public TextMeshProUGUI SkillBonusLabel;
        public TextMeshProUGUI StaminaBonusLabel;
        public TextMeshProUGUI CharismaBonusLabel;
        public TextMeshProUGUI GearBonusTitleLabel;
        
        public void Refresh(Staff staff)
        {
	        if (staff == null)
	        {
		        return;
	        }
	        // Bars first, then bonuses. The two steps read separate staff values and do not depend
	        // on each other.
	        RefreshStatBars(staff);
	        RefreshStatBonuses(staff);
        }

        private void RefreshStatBars(Staff staff)
        {
	        if (staff == null)
	        {
		        return;
	        }
	          
            if (StaffSkillBar != null)
            {
	            float actualSkill = staff.GetTotalSkill();
	            // Fill is the total divided by GalvoviaSettings.MaxStaffAttribute in float math.
	            // With a total of 30 and a maximum of 60, the bar would be half full.
	            float skillBarFill = actualSkill / GalvoviaSettings.MaxStaffAttribute;

                // The bar's number text is the total as a plain float string.
                StaffSkillBar.ChangeText(actualSkill.ToString());
                StaffSkillBar.ChangeBarFill(skillBarFill);

                string skillText = LocalizationManager.GetText("STAFF_STATS_SKILL_TEXT");
                // Formatting with an empty string fills any value placeholder in the same template
                // that GetStaffMemberStatsString fills with the base stat, leaving just the title.
                skillText = string.Format(skillText, string.Empty);
                StaffSkillBar.ChangeTitleText(skillText);
            }
	        
	        if (StaffStaminaBar != null)
	        {
		        float actualStamina = staff.GetTotalStamina();
		        float staminaBarFill = actualStamina / GalvoviaSettings.MaxStaffAttribute;

                StaffStaminaBar.ChangeText(actualStamina.ToString());
                StaffStaminaBar.ChangeBarFill(staminaBarFill);
                
                string staminaText = LocalizationManager.GetText("STAFF_STATS_STAMINA_TEXT");
                staminaText = string.Format (staminaText, string.Empty);
                StaffStaminaBar.ChangeTitleText(staminaText);
	        }

	        if (StaffCharismaBar != null)
	        {
		        float actualCharisma = staff.GetTotalCharisma();
		        float charismaBarFill = actualCharisma / GalvoviaSettings.MaxStaffAttribute;

                StaffCharismaBar.ChangeText(actualCharisma.ToString());
                StaffCharismaBar.ChangeBarFill(charismaBarFill);
                
                string charismaText = LocalizationManager.GetText("STAFF_STATS_CHARISMA_TEXT");
                charismaText = string.Format (charismaText, string.Empty);
                StaffCharismaBar.ChangeTitleText(charismaText);
	        }
        }

        private void RefreshStatBonuses(Staff staff)
        {
	        if (staff == null)
	        {
		        return;
	        }
	        
	        // The three bonuses are read once and reused by both the labels and the gear title.
	        int equipmentSkillBonus = staff.GetEquipmentSkillBonus();
	        int equipmentCharismaBonus = staff.GetEquipmentCharismaBonus();
	        int equipmentStaminaBonus = staff.GetEquipmentStaminaBonus();

            if (SkillBonusLabel != null)
            {
                string skillBonusString = string.Empty;
                // Only a positive bonus is shown, as +N; for example, 2 gives +2. A zero or
                // negative bonus clears the label.
                if (equipmentSkillBonus > 0) 
                {
		            skillBonusString = string.Format("+{0}", equipmentSkillBonus);
                }
                SkillBonusLabel.text = skillBonusString;
            }            
            if (CharismaBonusLabel != null)
            {
                string charismaBonusString = string.Empty;
                if (equipmentCharismaBonus > 0) 
                {
		            charismaBonusString = string.Format("+{0}", equipmentCharismaBonus);
                }
                CharismaBonusLabel.text = charismaBonusString;
            }           
            if (StaminaBonusLabel != null)
            {
                string staminaBonusString = string.Empty;
                if (equipmentStaminaBonus > 0) 
                {
		            staminaBonusString = string.Format("+{0}", equipmentStaminaBonus);
                }
                StaminaBonusLabel.text = staminaBonusString;
            }
            if (GearBonusTitleLabel != null)
            {
                // The gear title appears when any of the three bonuses is positive and is cleared
                // otherwise.
                if (equipmentSkillBonus > 0 || equipmentCharismaBonus > 0 || equipmentStaminaBonus > 0) 
                {
		            string gearBonusTitle = LocalizationManager.GetText("STAFF_LIST_GEAR_BONUS_TXT");
		            GearBonusTitleLabel.text = gearBonusTitle;
                }
                else
                {
	                GearBonusTitleLabel.text = string.Empty;
                }
            }
        }
    }
