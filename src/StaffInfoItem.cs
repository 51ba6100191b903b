/*
 * Fills a staff card with portrait, name, skill, charisma and stamina, taken from either a Staff
 * or a StaffContainer. UI references left unassigned are looked up by child name the first time a
 * Refresh runs. Each setter then skips any element that is still missing, so a prefab without some
 * of these parts still works. Init and both Refresh overloads are virtual so subclasses can extend
 * them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StaffInfoItem : MonoBehaviour
{
    // Fields
    public Image StaffPortrait;
    public TextMeshProUGUI StaffName;
    public TextMeshProUGUI StaffSkill;
    public TextMeshProUGUI StaffCharisma;
    public TextMeshProUGUI StaffStamina;

    // Make sure we only run initialization once.
    private bool initialized = false;

    #region Init

    /// <summary>
    /// Checks if this info item has been initialized or not.  If not, it initializes it.
    /// </summary>
    private void CheckInitialization()
    {
        // Lookups run at most once per instance, on the first Refresh call.
        if (this.initialized == true)
        {
            return;
        }

        this.Init();
        this.initialized = true;
    }

    /// <summary>
    /// Only fills fields that are still null, so references assigned in the inspector are kept.
    /// Each one is searched for by a fixed child name with FindDeepChild, and a name that isn't
    /// found leaves the field null.
    /// </summary>
    public virtual void Init()
    {
        // If we don't have references to all our UI elements... find them.
        Transform child = null;
        if (this.StaffPortrait == null)
        {
            child = this.transform.FindDeepChild("portrait_image");
            if (child != null)
            {
                this.StaffPortrait = child.GetComponent<Image>();
            }
        }

        if (this.StaffName == null)
        {
            child = this.transform.FindDeepChild("name_text");
            
            if (child != null)
            {
	            this.StaffName = child.GetComponent<TextMeshProUGUI>();
            }
        }

        if (this.StaffSkill == null)
        {
            child = this.transform.FindDeepChild("skill_text");
            if (child != null)
            {
                this.StaffSkill = child.GetComponent<TextMeshProUGUI>();
            }
        }

        if (this.StaffCharisma == null)
        {
            child = this.transform.FindDeepChild("charisma_text");
            if (child != null)
            {
                this.StaffCharisma = child.GetComponent<TextMeshProUGUI>();
            }
        }

        if (this.StaffStamina == null)
        {
            child = this.transform.FindDeepChild("stamina_text");
            if (child != null)
            {
                this.StaffStamina = child.GetComponent<TextMeshProUGUI>();
            }
        }
    }
    #endregion

    #region Refresh

    public virtual void Refresh(Staff staff)
    {
        if (staff == null)
        {
            return;
        }

        // Runs before the setters so references found by name are in place for the first draw.
        this.CheckInitialization();
        this.RefreshPortrait(staff.GetPortrait());
        this.RefreshName(staff.GetName());
        this.RefreshSkill(staff.Skill);
        this.RefreshStamina(staff.Stamina);
        this.RefreshCharisma(staff.Charisma);
    }

    /// <summary>
    /// Same steps as the Staff overload, but reads a StaffContainer; a null container leaves the
    /// card unchanged.
    /// </summary>
    public virtual void Refresh(StaffContainer container)
    {
        if (container == null)
        {
            return;
        }

        this.CheckInitialization();
	    this.RefreshPortrait(container.GetPortrait());
        this.RefreshName(container.GetName());
        this.RefreshSkill(container.Skill);
        this.RefreshStamina(container.Stamina);
        this.RefreshCharisma(container.Charisma);
    }

    private void RefreshPortrait(Sprite portrait)
    {
        if (this.StaffPortrait != null)
        {
            this.StaffPortrait.sprite = portrait;
        }
    }

    private void RefreshName(string name)
    {
        if (this.StaffName != null)
        {
            this.StaffName.text = name;
        }
    }

    private void RefreshSkill(int skill)
    {
        if (this.StaffSkill != null)
        {
	        // The skill number is inserted into a localized format string, and the same pattern is
	        // used for charisma and stamina.
	        this.StaffSkill.text = string.Format(LocalizationManager.GetText("STAFF_STATS_SKILL_TEXT"), skill);
        }
    }

    private void RefreshCharisma(int charisma)
    {
        if (this.StaffCharisma != null)
        {
	        this.StaffCharisma.text = string.Format(LocalizationManager.GetText("STAFF_STATS_CHARISMA_TEXT"), charisma);
        }
    }

    private void RefreshStamina(int stamina)
    {
        if (this.StaffStamina != null)
        {
	        this.StaffStamina.text = string.Format(LocalizationManager.GetText("STAFF_STATS_STAMINA_TEXT"), stamina);
        }
    }
    #endregion
}
