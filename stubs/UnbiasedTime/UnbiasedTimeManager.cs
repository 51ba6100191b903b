// Stand-in for the Unbiased Time plug-in's UnbiasedTimeManager (global): a singleton reporting the machine's UTC clock (never network time) via onTimeReceive on its first frame.
using System;
using UnityEngine;

public class UnbiasedTimeManager : MonoBehaviour
{
    static UnbiasedTimeManager instance;
    bool received;

    public event Action<bool, ulong> onTimeReceive;

    public static UnbiasedTimeManager Instance
    {
        get
        {
            if (instance == null) Init();
            return instance;
        }
    }

    public static void Init()
    {
        if (instance != null) return;
        var go = new GameObject("UnbiasedTimeManager");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<UnbiasedTimeManager>();
    }

    public bool IsUpToDate() { return received; }

    void Start()
    {
        received = true;
        onTimeReceive?.Invoke(true, (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    }
}
