/*
 * Counts down 120 seconds for players flagged as cheaters, then plays a cheater reward video as
 * soon as one is ready and restarts the countdown. The timer pauses while the game loop is halted
 * or a guided tutorial is active.
 */
using UnityEngine;

public class CheaterVideoPlayer : MonoBehaviour
{
    private float rvTimer;

    private void Awake()
    {
        rvTimer = 120f;
    }

    public void FixedUpdate()
    {
        if (!ShouldRunUpdate())
            return;

        rvTimer -= Time.deltaTime;
        if (rvTimer <= 0)
        {
            // Held at zero, the check repeats every tick until a video is ready.
            rvTimer = 0;
            if (MobusiImplementation.Instance.IsRewardVideoReady(RewardVideoType.Cheater))
            {
                rvTimer = 120f;
                PlayCheaterRv();
            }
        }
    }

    private bool ShouldRunUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
            return false;

        if (!PlayerProfile.CurrentPlayer.IsCheater)
            return false;

        if (TutorialManager.Instance.IsGuidedTutorialActive)
            return false;

        return true;
    }

    private void PlayCheaterRv()
    {
        MobusiImplementation.Instance.RequestRewardVideo(RewardVideoType.Cheater,
            () => { FabricAnswersManager.LogCustomEvent("Video watched"); });
    }
}
