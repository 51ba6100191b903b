/*
 * Keeps a game clock anchored to a server timestamp. Init stores the server UTC time together with
 * a local seconds-since-start reading, and Now adds the local seconds elapsed since then, so
 * changing the device clock does not move it. TimeObject builds countdown timers on that clock.
 */
using System;
using UnityEngine;

public class TimeManager
{
    static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime ServerUTC;
    /// <summary>
    /// Read from Time.time in testing builds and from realtimeSinceStartup otherwise;
    /// GetDeltaSinceInit reads the same source, so the difference stays consistent.
    /// </summary>
    static float localTimeAtInit;

    public static DateTime Now
    {
        get
        {
            return ServerUTC.AddSeconds(GetDeltaSinceInit());
        }
    }

    /// <summary>
    /// Midnight of the current server-based date. If the subtraction goes out of range, it falls
    /// back to Now.
    /// </summary>
    public static DateTime Today
    {
        get
        {
            try
            {
                DateTime now = Now;
                DateTime todayLens = Now;
                return now.Subtract(todayLens.TimeOfDay);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                Debug.LogError("Error fetching today: " + Now + ", time: " + Now.TimeOfDay);
            }

            return Now;
        }
    }

    public static double GetDeltaSinceInit()
    {
        float time = 0f;
        if (GalvoviaSettings.IsTesting)
            time = UnityEngine.Time.time;
        else
            time = UnityEngine.Time.realtimeSinceStartup;

        return time - localTimeAtInit;
    }

    public static void Init(double utcTimestamp = 0)
    {
        // A zero timestamp falls back to the device's UTC clock.
        if (utcTimestamp == 0)
            ServerUTC = DateTime.UtcNow;
        else
            ServerUTC = UnixTimeStampToDateTime(utcTimestamp);

        if (GalvoviaSettings.IsTesting)
            localTimeAtInit = UnityEngine.Time.time;
        else
            localTimeAtInit = UnityEngine.Time.realtimeSinceStartup;
    }

    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        return UnixEpoch.AddSeconds(unixTimeStamp);
    }

    /// <summary>
    /// The cast truncates toward zero, so 1.9 seconds after the epoch gives 1.
    /// </summary>
    public static long DateTimeToUnixTimeStamp(DateTime time)
    {
        TimeSpan diff = time - UnixEpoch;
        return (long)diff.TotalSeconds;
    }

    public static DateTime GetFutureDateTime(double secondsInFuture)
    {
        return Now.AddSeconds(secondsInFuture);
    }

    /// <summary>
    /// Times at or before Now give 0, so the result is never negative; a time 1500 ms ahead gives
    /// 1.5.
    /// </summary>
    public static double GetSecondsUntil(DateTime time)
    {
        if (time.CompareTo(Now) <= 0)
            return 0;

        return time.Subtract(Now).TotalMilliseconds / 1000.0;
    }
}

public class TimeObject
{
    DateTime startTime;
    DateTime endTime;

    public TimeObject(DateTime startTime, DateTime endTime)
    {
        InitTimer(startTime, endTime);
    }

    public DateTime StartTime
    {
        set
        {
            this.startTime = value;
        }

        get
        {
            return this.startTime;
        }
    }

    public DateTime EndTime
    {
        set
        {
            this.endTime = value;
        }
        get
        {
            return this.endTime;
        }
    }

    /// <summary>
    /// Finished once GetSecondsUntil hits its floor of 0, that is, when EndTime is at or before
    /// TimeManager.Now.
    /// </summary>
    public bool HasFinished { get { return TimeRemaining <= 0; } }

    public float TimeRemaining
    {
        get
        {
            return (float)TimeManager.GetSecondsUntil(EndTime);
        }
    }

    /// <summary>
    /// Start 10:00, end 10:10 and Now 10:04 give Duration 600, TimeRemaining 360, TimeElapsed 240
    /// and a ratio of 0.4. After the end, remaining stays 0, so the ratio is 1.
    /// </summary>
    public float TimeElapsed
    {
        get
        {
           return Duration - TimeRemaining;
        }
    }

    public float Duration
    {
        get
        {
            return (float)EndTime.Subtract(StartTime).TotalSeconds;
        }
    }

    public float TimeElapsedRatio
    {
        get
        {
            // A zero-length timer reports a ratio of 0 instead of dividing by zero.
            if (Duration == 0)
                return 0;

            return (TimeElapsed) / Duration;
        }
    }

    public void InitTimer(DateTime startTime, DateTime endTime)
    {
        this.StartTime = startTime;
        this.EndTime = endTime;
    }

    /// <summary>
    /// A negative delta moves the end earlier.
    /// </summary>
    public void IncreaseEndTime( float timeDelta)
    {
        ChangeEndTime(timeDelta);
    }

    void ChangeEndTime(float timeDelta)
    {
        DateTime newEndTime = EndTime.AddSeconds(timeDelta);
        EndTime = newEndTime;
    }

    public override string ToString()
    {
        return startTime + " - " + endTime;
    }


}
