/*
 * Shortens the construction timer of the current room after a reward video. GetConstructionSite
 * yields the room only while it has an unfinished construction timer. Otherwise the label shows a
 * zero reduction and completion does nothing. The label is rebuilt on each physics tick, filling
 * the localized text with the time and a play-video icon.
 */
using UnityEngine;

public class RoomConstructionVideoActionButton : RewardVideoActionButton
{

    public RoomConstructionVideoActionButton()
    {

    }

    private Room GetConstructionSite()
    {
        Room room = GameController.Instance.CurrentRoom;
        if (null == room || null == room.ConstructionTimer || room.ConstructionTimer.HasFinished)
        {
            return null;
        }
        return room;
    }

    public int GetSpeedUpSeconds()
    {
        Room room = GetConstructionSite();
        if (null == room)
        {
            return 0;
        }
        // The reduction is derived from the room type's full construction time, not from the time
        // left on the timer.
        float originalTime = RoomManager.GetRoomConstructionTime(room.RoomType);
        int instantTime = RoomManager.GetInstantConstructionTimeForDiamonds(originalTime, 2);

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
        Room room = GetConstructionSite();
        if (null == room)
        {
            return;
        }
        int seconds = GetSpeedUpSeconds();
        // A negative increase moves the end time earlier by the reduction, so 600 seconds ends
        // construction 600 seconds sooner.
        room.ConstructionTimer.IncreaseEndTime(-seconds);
        AnalyticsManager.SendAlleTroRVEvent("Construction", "RoomConstruction", "Time", seconds.ToString());
    }
}
