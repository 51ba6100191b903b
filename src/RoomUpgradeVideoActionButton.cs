/*
 * Shortens the current room's upgrade timer after a reward video. GetCurrentRoom returns the room
 * only while it is being upgraded and has an upgrade timer. Otherwise the label shows a zero
 * reduction and completion does nothing. The label is rebuilt on each physics tick because the
 * current room and its upgrade state can change.
 */
using UnityEngine;

public class RoomUpgradeVideoActionButton : RewardVideoActionButton
{

    public RoomUpgradeVideoActionButton()
    {

    }

    private Room GetCurrentRoom()
    {
        Room room = GameController.Instance.CurrentRoom;
        if (null == room || !room.IsBeingUpgraded || null == room.UpgradeTimer)
        {
            return null;
        }
        return room;
    }

    public int GetSpeedUpSeconds()
    {
        Room room = GetCurrentRoom();
        if (null == room)
        {
            return 0;
        }
        // The reduction is derived from the full upgrade time for the room's level, not from the
        // time left on the timer.
        float originalTime = RoomManager.GetRoomUpgradeTime(room.Level);
        int instantTime = RoomManager.GetInstantUpgradeTimeForDiamonds(originalTime, 2);

        return instantTime;
    }

    public override void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }
        base.FixedUpdate();

        RefreshButtonLabel();
    }

    protected override string GetButtonLabelText()
    {
        string text = LocalizationManager.GetText("RV_SPEEDUP_TIME_TEXT");
        string time = StringUtil.GetTimeString(GetSpeedUpSeconds());
        string label = string.Format(text, time, UIUtil.GetInlineIcon(UIUtil.IconType.PlayVideo));
        return label;
    }

    protected override void OnVideoComplete()
    {
        Room room = GetCurrentRoom();
        if (null == room)
        {
            return;
        }
        int seconds = GetSpeedUpSeconds();
        room.UpgradeTimer.IncreaseEndTime(-seconds);
        // The upgrade panel is refreshed after the end time moves so it shows the shortened timer.
        // This step is skipped when no UIController instance exists.
        if (null != UIController.Instance)
        {
            UIController.Instance.RoomUpgradeUIController.Refresh();
        }
        AnalyticsManager.SendAlleTroRVEvent("Construction", "RoomUpgrade", "Time", seconds.ToString());
    }

}
