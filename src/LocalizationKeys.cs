using System.Collections.Generic;

/// <summary>
/// Static lists of localization keys that callers pick by index rather than by name: tutorial
/// frame texts, loading screen tips and phases, and beauty level names and descriptions. The keys
/// resolve through LocalizationManager.GetText, so a key missing from the dictionary shows as @KEY@.
/// </summary>
public static class LocalizationKeys
{
    /// <summary>
    /// Tutorial id to one key per frame, read by LocalizationManager.GetTutorialTextKey. The ids
    /// are TutorialManager's tutorial constants and list position is the frame id, so a tutorial
    /// needs as many keys as its frames; a frame past the end of its list logs an error and shows
    /// no text.
    /// </summary>
    public static readonly Dictionary<int, List<string>> TutorialKeys = CreateTutorialKeys();

    /// <summary>
    /// One tip is picked at random when the loading screen starts, so the list must not be empty.
    /// </summary>
    public static readonly List<string> LoadingTipsKeys = new List<string>()
    {
        "LOADING_TIP_TEXT_1",
        "LOADING_TIP_TEXT_2",
        "LOADING_TIP_TEXT_3",
        "LOADING_TIP_TEXT_4",
        "LOADING_TIP_TEXT_5",
        "LOADING_TIP_TEXT_6",
        "LOADING_TIP_TEXT_7",
        "LOADING_TIP_TEXT_8",
        "LOADING_TIP_TEXT_9",
        "LOADING_TIP_TEXT_10",
    };

    /// <summary>
    /// One key per hospital loading phase (GalvoviaSettings.HospitalLoadingPhases), indexed by
    /// GameStateManager.CurrentLoadingPhase. Each key describes the step that runs while that phase
    /// number is shown: phase 0 prepares the session, 1 builds the hospital, 2 initializes it, 3
    /// simulates the offline time and 4 claims support gifts. Phase 5 is past the end of the list,
    /// so the screen keeps the last text until it closes.
    /// </summary>
    public static readonly List<string> LoadingPhasesKeys = new List<string>()
    {
        "LOADING_PHASE_CONNECTING_TEXT",
        "LOADING_PHASE_BUILDING_TEXT",
        "LOADING_PHASE_OPENING_TEXT",
        "LOADING_PHASE_SIMULATING_TEXT",
        "LOADING_PHASE_GIFTS_TEXT",
    };

    /// <summary>
    /// One name per AestheticsDefinition.BeautyQualityLevels entry, in the same order (from the
    /// bad medal up to the gold star). BeautyQualityLevel clamps its LevelIndex into this list, so
    /// a level added there without a key here reuses the last name.
    /// </summary>
    public static readonly List<string> BeautyLevelNames = new List<string>()
    {
        "BEAUTY_LEVEL_NAME_1",
        "BEAUTY_LEVEL_NAME_2",
        "BEAUTY_LEVEL_NAME_3",
        "BEAUTY_LEVEL_NAME_4",
        "BEAUTY_LEVEL_NAME_5",
        "BEAUTY_LEVEL_NAME_6",
        "BEAUTY_LEVEL_NAME_7",
        "BEAUTY_LEVEL_NAME_8",
        "BEAUTY_LEVEL_NAME_9",
        "BEAUTY_LEVEL_NAME_10",
        "BEAUTY_LEVEL_NAME_11",
    };

    /// <summary>
    /// One description per beauty level, in the same order as BeautyLevelNames.
    /// </summary>
    public static readonly List<string> BeautyLevelDescriptions = new List<string>()
    {
        "BEAUTY_LEVEL_DESC_1",
        "BEAUTY_LEVEL_DESC_2",
        "BEAUTY_LEVEL_DESC_3",
        "BEAUTY_LEVEL_DESC_4",
        "BEAUTY_LEVEL_DESC_5",
        "BEAUTY_LEVEL_DESC_6",
        "BEAUTY_LEVEL_DESC_7",
        "BEAUTY_LEVEL_DESC_8",
        "BEAUTY_LEVEL_DESC_9",
        "BEAUTY_LEVEL_DESC_10",
        "BEAUTY_LEVEL_DESC_11",
    };

    private static Dictionary<int, List<string>> CreateTutorialKeys()
    {
        Dictionary<int, List<string>> keys = new Dictionary<int, List<string>>();

        // 17 frames: frame 7 is the pharmacy tap, frame 15 opens the quest panel.
        keys.Add(TutorialManager.FirstTutorial, new List<string>()
        {
            "TUTORIAL_FIRST_FRAME_0_TEXT",
            "TUTORIAL_FIRST_FRAME_1_TEXT",
            "TUTORIAL_FIRST_FRAME_2_TEXT",
            "TUTORIAL_FIRST_FRAME_3_TEXT",
            "TUTORIAL_FIRST_FRAME_4_TEXT",
            "TUTORIAL_FIRST_FRAME_5_TEXT",
            "TUTORIAL_FIRST_FRAME_6_TEXT",
            "TUTORIAL_FIRST_FRAME_7_TEXT",
            "TUTORIAL_FIRST_FRAME_8_TEXT",
            "TUTORIAL_FIRST_FRAME_9_TEXT",
            "TUTORIAL_FIRST_FRAME_10_TEXT",
            "TUTORIAL_FIRST_FRAME_11_TEXT",
            "TUTORIAL_FIRST_FRAME_12_TEXT",
            "TUTORIAL_FIRST_FRAME_13_TEXT",
            "TUTORIAL_FIRST_FRAME_14_TEXT",
            "TUTORIAL_FIRST_FRAME_15_TEXT",
            "TUTORIAL_FIRST_FRAME_16_TEXT",
        });

        // 13 frames: 0-3 at reception, 4-7 at the GP room, 8-11 at the pharmacy; the treatment
        // ending on frame 11 leads to frame 12, which waits for the patient to leave cured
        // (TutorialActionManager.PatientCured ends it and starts the reward-claim tutorial).
        keys.Add(TutorialManager.TrackPatientTutorial, new List<string>()
        {
            "TUTORIAL_TRACKPATIENT_FRAME_0_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_1_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_2_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_3_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_4_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_5_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_6_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_7_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_8_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_9_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_10_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_11_TEXT",
            "TUTORIAL_TRACKPATIENT_FRAME_12_TEXT",
        });

        // 5 frames: frame 3 opens the quest panel, frame 4 the quest complete popup.
        keys.Add(TutorialManager.ClaimCurePatientRewardsTutorial, new List<string>()
        {
            "TUTORIAL_CLAIMREWARDS_FRAME_0_TEXT",
            "TUTORIAL_CLAIMREWARDS_FRAME_1_TEXT",
            "TUTORIAL_CLAIMREWARDS_FRAME_2_TEXT",
            "TUTORIAL_CLAIMREWARDS_FRAME_3_TEXT",
            "TUTORIAL_CLAIMREWARDS_FRAME_4_TEXT",
        });

        // 16 frames: frame 5 places the closet, frame 15 is the last one.
        keys.Add(TutorialManager.PlaceHandymanTutorial, new List<string>()
        {
            "TUTORIAL_HANDYMAN_FRAME_0_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_1_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_2_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_3_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_4_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_5_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_6_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_7_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_8_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_9_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_10_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_11_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_12_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_13_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_14_TEXT",
            "TUTORIAL_HANDYMAN_FRAME_15_TEXT",
        });

        // 14 frames: frame 6 is the medical store, frame 13 the last one.
        keys.Add(TutorialManager.GiveCuresTutorial, new List<string>()
        {
            "TUTORIAL_GIVECURES_FRAME_0_TEXT",
            "TUTORIAL_GIVECURES_FRAME_1_TEXT",
            "TUTORIAL_GIVECURES_FRAME_2_TEXT",
            "TUTORIAL_GIVECURES_FRAME_3_TEXT",
            "TUTORIAL_GIVECURES_FRAME_4_TEXT",
            "TUTORIAL_GIVECURES_FRAME_5_TEXT",
            "TUTORIAL_GIVECURES_FRAME_6_TEXT",
            "TUTORIAL_GIVECURES_FRAME_7_TEXT",
            "TUTORIAL_GIVECURES_FRAME_8_TEXT",
            "TUTORIAL_GIVECURES_FRAME_9_TEXT",
            "TUTORIAL_GIVECURES_FRAME_10_TEXT",
            "TUTORIAL_GIVECURES_FRAME_11_TEXT",
            "TUTORIAL_GIVECURES_FRAME_12_TEXT",
            "TUTORIAL_GIVECURES_FRAME_13_TEXT",
        });

        // 14 frames: frame 10 waits for the treatment, 12 and 13 are the resume frames.
        keys.Add(TutorialManager.ManualCureTutorial, new List<string>()
        {
            "TUTORIAL_MANUALCURE_FRAME_0_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_1_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_2_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_3_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_4_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_5_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_6_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_7_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_8_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_9_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_10_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_11_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_12_TEXT",
            "TUTORIAL_MANUALCURE_FRAME_13_TEXT",
        });

        // 30 frames: frame 28 points at the crafting button and frame 29 closes the lesson.
        keys.Add(TutorialManager.ResearchTutorial, new List<string>()
        {
            "TUTORIAL_RESEARCH_FRAME_0_TEXT",
            "TUTORIAL_RESEARCH_FRAME_1_TEXT",
            "TUTORIAL_RESEARCH_FRAME_2_TEXT",
            "TUTORIAL_RESEARCH_FRAME_3_TEXT",
            "TUTORIAL_RESEARCH_FRAME_4_TEXT",
            "TUTORIAL_RESEARCH_FRAME_5_TEXT",
            "TUTORIAL_RESEARCH_FRAME_6_TEXT",
            "TUTORIAL_RESEARCH_FRAME_7_TEXT",
            "TUTORIAL_RESEARCH_FRAME_8_TEXT",
            "TUTORIAL_RESEARCH_FRAME_9_TEXT",
            "TUTORIAL_RESEARCH_FRAME_10_TEXT",
            "TUTORIAL_RESEARCH_FRAME_11_TEXT",
            "TUTORIAL_RESEARCH_FRAME_12_TEXT",
            "TUTORIAL_RESEARCH_FRAME_13_TEXT",
            "TUTORIAL_RESEARCH_FRAME_14_TEXT",
            "TUTORIAL_RESEARCH_FRAME_15_TEXT",
            "TUTORIAL_RESEARCH_FRAME_16_TEXT",
            "TUTORIAL_RESEARCH_FRAME_17_TEXT",
            "TUTORIAL_RESEARCH_FRAME_18_TEXT",
            "TUTORIAL_RESEARCH_FRAME_19_TEXT",
            "TUTORIAL_RESEARCH_FRAME_20_TEXT",
            "TUTORIAL_RESEARCH_FRAME_21_TEXT",
            "TUTORIAL_RESEARCH_FRAME_22_TEXT",
            "TUTORIAL_RESEARCH_FRAME_23_TEXT",
            "TUTORIAL_RESEARCH_FRAME_24_TEXT",
            "TUTORIAL_RESEARCH_FRAME_25_TEXT",
            "TUTORIAL_RESEARCH_FRAME_26_TEXT",
            "TUTORIAL_RESEARCH_FRAME_27_TEXT",
            "TUTORIAL_RESEARCH_FRAME_28_TEXT",
            "TUTORIAL_RESEARCH_FRAME_29_TEXT",
        });

        // 3 frames: frame 1 selects the VIP and frame 2 closes the lesson.
        keys.Add(TutorialManager.VipTutorial, new List<string>()
        {
            "TUTORIAL_VIP_FRAME_0_TEXT",
            "TUTORIAL_VIP_FRAME_1_TEXT",
            "TUTORIAL_VIP_FRAME_2_TEXT",
        });

        // 5 frames: frame 3 is skipped at maximum beauty, so frame 4 must exist.
        keys.Add(TutorialManager.BeautyTutorial, new List<string>()
        {
            "TUTORIAL_BEAUTY_FRAME_0_TEXT",
            "TUTORIAL_BEAUTY_FRAME_1_TEXT",
            "TUTORIAL_BEAUTY_FRAME_2_TEXT",
            "TUTORIAL_BEAUTY_FRAME_3_TEXT",
            "TUTORIAL_BEAUTY_FRAME_4_TEXT",
        });

        return keys;
    }
}
