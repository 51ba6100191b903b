/*
 * Boosts a chosen staff member's stats by a fifth of their maxima after a reward video. The target
 * is held in a static field shared by every instance, so SetTargetedStaff must run before the
 * video completes. The target stays set afterwards. The label is written once in the base Start
 * and shows the boost as a percentage twice, beside happiness and energy icons.
 */
using UnityEngine;

public class StaffStatsVideoActionButton : RewardVideoActionButton
{

    private static Staff targetedStaff;

    public float GetStatsBoost()
    {
        return 0.2f;
    }

    protected override string GetButtonLabelText()
    {
        string text = LocalizationManager.GetText("RV_STAFF_STATS_BOOST_TEXT");
        // notice we are displaying the modifier in % (so we need to multiply by 100)
        float modifier = GetStatsBoost() * 100;
        string label = string.Format(text, modifier, UIUtil.GetInlineIcon(UIUtil.IconType.HappyFace), modifier, UIUtil.GetInlineIcon(UIUtil.IconType.Energy));
        return label;
    }

    public static void SetTargetedStaff(Staff staff)
    {
        targetedStaff = staff;
    }

    protected override void OnVideoComplete()
    {
        Staff staff = targetedStaff;
        if (null == staff)
        {
            Debug.LogError("Cannot increase staff member stats if no staff member is selected!");
            return;
        }
        // Staff that is neither a Handyman nor a Doctor gets no stat change, but the analytics
        // event is still sent.
        if (staff is Handyman)
        {
            IncreaseHandymanStats(staff as Handyman);
        }
        else if (staff is Doctor)
        {
            IncreaseDoctorStats(staff as Doctor);
        }

        AnalyticsManager.SendAlleTroRVEvent("Staff", "StaffBoost", "Stats", GetStatsBoost().ToString());
    }

    private void IncreaseHandymanStats(Handyman handy)
    {
        if (null == handy)
        {
            return;
        }
        float amount = GetStatsBoost();
        // With the 0.2 boost and 50 maximum supplies, 10 supplies are added; happiness rises by a
        // fifth of MaxHappiness the same way.
        handy.Supplies += handy.GetMaxSupplies() * amount;
        handy.Happiness += handy.MaxHappiness * amount;
    }

    private void IncreaseDoctorStats(Doctor doctor)
    {
        if (null == doctor)
        {
            return;
        }
        float amount = GetStatsBoost();
        // Energy rises by a fifth of total stamina, e.g. 20 for a stamina of 100.
        doctor.CurrentEnergy += doctor.GetTotalStamina() * amount;
        doctor.Happiness += doctor.MaxHappiness * amount;
    }
}
