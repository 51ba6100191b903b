using System;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;

/// <summary>
/// The Doozy panels of the game's screens, hidden when the scene starts as the editor set them up:
/// a screen that shows itself through its own UIElement carries one; a screen that shows named
/// elements gets those elements as children, its contents under the first of them.
/// </summary>
public static class Panels
{
    static readonly HashSet<string> selfShown = new HashSet<string>
    {
        "BeautyLevelDialog", "BeautyLevelsListPanel", "BlueprintStoreUIPanel", "CityEventCalendarPanel", "CityEventLeaderboardList",
        "CityEventPanel", "CityEventRewardsOpeningPanel", "ConnectionLossDialog", "CraftingGuessUIController", "EquippableItemsListPanel",
        "FacebookFriendList", "FeedbackDialog", "GenericAdvisorDialog", "GenericInputDialog", "GenericOptionDialog", "GlobalEffectsUIController",
        "GlobalInstantBoostUIPanel", "GlobalLeaderboardList", "LeaderboardPanel", "LeagueUIManager", "ManualCureDecisionPanel",
        "ManualCureDiagnosisResultsPanel", "ManualCureFinishPanel", "PatientInfoController", "PatientOverviewUIController", "PlayerLevelDialog",
        "PremiumSalePaintPackPopup", "PremiumSalePurchaseDialog", "ReputationLevelDialog", "ResearchItemInfoPanel", "ResearchSuccessPanel",
        "ResearchTreePanel", "ResearchUIController", "WarehouseUIController",
    };

    /// <summary>
    /// Screens that show themselves whose OnHide the editor hooked to their element's hide too (the
    /// patient info screen's is not: its hide ends a frame late, after a dialog opened for the
    /// same patient, and would deselect that patient).
    /// </summary>
    static readonly HashSet<string> selfHidden = new HashSet<string>
    {
        "ConnectionLossDialog", "GlobalEffectsUIController", "GlobalInstantBoostUIPanel", "LeaderboardPanel", "PatientOverviewUIController",
        "PlayerLevelDialog", "ReputationLevelDialog", "ResearchTreePanel", "ResearchUIController", "WarehouseUIController",
    };

    static readonly Dictionary<string, string[]> namedElements = new Dictionary<string, string[]>
    {
        { "DailyStreakRewardsUIPanel", new[] { "daily_streak", "daily_streak_mask" } },
        { "LevelUpUIController", new[] { "levelup_unlocked_items", "levelup_black_mask", "levelup_confirm_button", "levelup_title_big", "levelup_top_text" } },
        { "ManualCureUIController", new[] { "manual_cure_panel", "manual_cure_black_mask" } },
        { "PaintShopUIPanel", new[] { "paint_shop_cards", "paint_shop_bg", "paint_shop_locked_panel", "paint_shop_title" } },
        { "PatientDialogPanel", new[] { "patient_dialog_panel", "patient_dialog_mask", "patient_dialog_rewards" } },
        { "PatientLibraryPanel", new[] { "patient_library", "patient_library_mask", "patient_library_selected_card" } },
        { "PatientUnlockedPopupUI", new[] { "patient_popup_panel", "patient_popup_mask" } },
        { "PurchaseBlockPanel", new[] { "block_cards", "block_black_mask" } },
        { "QuestUIController", new[] { "quest_panel", "quest_black_bg" } },
        { "ReputationLevelUpUIController", new[] { "repup_panel", "repup_mask" } },
        { "RoomUpgradeUIController", new[] { "upgrade_simple", "upgrade_simple_mask" } },
        { "SettingsUIController", new[] { "settings_screen", "settings_mask", "settings_ui" } },
        { "ShopUIController", new[] { "shop_bg", "shop_mask", "shop_side_buttons", "shop_cards_premium", "shop_cards_prop", "shop_cards_prop_submenu", "shop_cards_room", "shop_tabs_prop", "shop_tabs_room" } },
        { "StaffHiringUIController", new[] { "hiring_list_panel", "hiring_list_mask" } },
        { "StaffInfoUIController", new[] { "staff_info_ui" } },
        { "StaffPanelController", new[] { "staff_overview_list_dialog", "staff_list_mask" } },
        { "StaffSelectionUIController", new[] { "staff_selection", "staff_selection_mask" } },
        { "WarehouseShopUIController", new[] { "warehouse_store_main", "warehouse_store_mask", "warehouse_production_panel" } },
    };

    /// <summary>
    /// Screens whose OnShow/OnHide the editor hooked to a Doozy element's show and hide: their own
    /// element (null), the element in the named field or the named element among their children.
    /// </summary>
    static readonly Dictionary<string, string> shownBy = new Dictionary<string, string>
    {
        { "BeautyLevelDialog", null },
        { "BeautyLevelsListPanel", null },
        { "AdvisorUIController", "AdvisorListDrawer" },
        { "ManualCureUIController", "manual_cure_panel" },
        { "LevelUpUIController", "levelup_unlocked_items" },
        { "CraftingUIController", "ContentsPanel" },
        { "PlayerNameDialog", "NamePanel" },
        { "QuestUIController", "quest_panel" },
        { "DailyStreakRewardsUIPanel", "daily_streak" },
        { "ReputationLevelUpUIController", "repup_panel" },
        { "CityUIController", "CityUIPanel" },
        { "RoomUpgradeUIController", "upgrade_simple" },
        { "StaffHiringUIController", "hiring_list_panel" },
        { "RoomQueueController", "RoomQueuePanel" },
        { "WelcomeUIController", "WelcomePanelElement" },
        { "PurchaseBlockPanel", "block_cards" },
        { "StaffSelectionUIController", "staff_selection" },
        { "PatientDialogPanel", "patient_dialog_panel" },
        { "SettingsUIController", "settings_screen" },
        { "AmbulancePanelController", "BlackMask" },
    };

    /// <summary>Hooks the screen's OnShow/OnHide once its fields are filled.</summary>
    public static void HookShowEvents(Component screen)
    {
        string typeName = screen.GetType().Name;
        if (!shownBy.ContainsKey(typeName) || screen.GetComponent<ScreenEvents>() != null) return;
        // An element made for a field is named after the field, which another screen's field may
        // share (the ambulance's ContentsPanel): the one that shows this screen gets its own name,
        // as the editor named each, so showing the other screen neither shows nor refreshes this one.
        var element = ShowingElement(screen);
        if (element != null && shownBy[typeName] != null && screen.GetType().GetField(shownBy[typeName]) != null)
            element.elementName = typeName + "." + element.elementName;
        screen.gameObject.AddComponent<ScreenEvents>();
        if (element != null && startHidden.Contains(typeName) && !EngineLoop.IsAsset(screen.gameObject)) Startup.HideAtStart(element);
    }

    /// <summary>Hooked screens whose panel (a field's element) starts hidden, as the editor set it.</summary>
    static readonly HashSet<string> startHidden = new HashSet<string> { "RoomQueueController", "WelcomeUIController" };

    public static UIElement ShowingElement(Component screen)
    {
        string field;
        if (!shownBy.TryGetValue(screen.GetType().Name, out field)) return null;
        if (field == null) return screen.GetComponent<UIElement>();
        var f = screen.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        if (f == null)
        {
            var child = screen.transform.Find(field);
            return child == null ? null : child.GetComponent<UIElement>();
        }
        return f.GetValue(screen) as UIElement;
    }

    /// <summary>
    /// The element's show event calls the screen's OnShow, as the editor set it up for a screen
    /// that shows itself.
    /// </summary>
    static void WireShow(UIElement element, Component screen)
    {
        var show = screen.GetType().GetMethod("OnShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (show != null)
            element.OnInAnimationsStart.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), screen, show));
    }

    /// <summary>The element's hide, once finished, calls the screen's OnHide.</summary>
    static void WireHide(UIElement element, Component screen)
    {
        var hide = screen.GetType().GetMethod("OnHide", Type.EmptyTypes);
        if (hide != null)
            element.OnOutAnimationsFinish.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), screen, hide));
    }

    /// <summary>Where the serialized contents of a screen go: its own object, or its first named element.</summary>
    public static Transform ContentParent(Component screen, bool hideAtStart)
    {
        string typeName = screen.GetType().Name;
        if (selfShown.Contains(typeName))
        {
            var own = Wiring.Element(screen.gameObject, typeName);
            WireShow(own, screen);
            if (selfHidden.Contains(typeName)) WireHide(own, screen);
            if (hideAtStart) Startup.HideAtStart(own);
            return screen.transform;
        }
        string[] names;
        if (!namedElements.TryGetValue(typeName, out names))
            return screen.transform;
        Transform first = null;
        foreach (var name in names)
        {
            var go = new GameObject(name);
            go.transform.SetParent(screen.transform, false);
            var element = Wiring.Element(go, name);
            if (hideAtStart) Startup.HideAtStart(element);
            if (first == null) first = go.transform;
        }
        return first;
    }
}

/// <summary>
/// Runs once the scene has woken: hides the panels that start hidden, as Doozy does for elements
/// set to start hidden. It is the scene's last object, so the panels and their contents have had
/// their Start by then, as every object of the editor's scene is active when it loads.
/// </summary>
public class Startup : MonoBehaviour
{
    static readonly List<UIElement> toHide = new List<UIElement>();

    public static void HideAtStart(UIElement element)
    {
        toHide.Add(element);
    }

    /// <summary>Ends a scene's building: the panels to hide are hidden once it has started.</summary>
    public static void AtSceneEnd()
    {
        if (toHide.Count > 0) new GameObject("Startup").AddComponent<Startup>();
    }

    void Start()
    {
        // Starting hidden is the editor's setting, not a hide: the screens' OnHide don't run.
        foreach (var element in toHide)
        {
            if (element == null) continue;
            var hidden = element.OnOutAnimationsFinish;
            element.OnOutAnimationsFinish = new UnityEngine.Events.UnityEvent();
            element.Hide(true);
            element.OnOutAnimationsFinish = hidden;
        }
        toHide.Clear();
        Destroy(gameObject);
    }
}

/// <summary>
/// The editor's event hooks of a screen: its Doozy element's show calls the screen's OnShow and its
/// hide calls OnHide (on the scene's object and on each copy made from a prefab).
/// </summary>
public class ScreenEvents : MonoBehaviour
{
    void Awake()
    {
        foreach (var screen in GetComponents<MonoBehaviour>())
        {
            var element = Panels.ShowingElement(screen);
            if (element == null) continue;
            var type = screen.GetType();
            var onShow = type.GetMethod("OnShow", Type.EmptyTypes);
            var onHide = type.GetMethod("OnHide", Type.EmptyTypes);
            // The cure screen's OnShow was hooked to the end of its show, after its panels were set.
            var shown = screen is ManualCureUIController ? element.OnInAnimationsFinish : element.OnInAnimationsStart;
            if (onShow != null) shown.AddListener(() => onShow.Invoke(screen, null));
            if (onHide != null) element.OnOutAnimationsFinish.AddListener(() => onHide.Invoke(screen, null));
        }
    }
}
