using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The game's prefabs that its code loads by path from Resources and reads components from: each is
/// an asset object carrying the component that the code asks for, with its serialized references
/// filled like a scene's, and a list item or card a button to tap. Models carry only their pool
/// component, sounds and materials are blank; there is no art.
/// </summary>
public static class Prefabs
{
    static readonly Dictionary<string, Type> prefabs = new Dictionary<string, Type>
    {
        { "Prefabs/TreatmentSlotDisplay", typeof(InstantTimeDisplay) },
        { "Prefabs/HorizontalMovementBar", typeof(ItemMovementBar) },
        { "Prefabs/FingerDownBar", typeof(FingerHeldDownBar) },
        { "Prefabs/Grid/Block", typeof(Transform) },
        { "Prefabs/UI/staff_selection_list_item", typeof(StaffSelectionListItem) },
        { "Prefabs/UI/leveup_unlocked_item_card", typeof(SimpleItemDisplayCard) },
        { "Prefabs/UI/patient_need_card", typeof(PatientNeedCard) },
        { "Prefabs/UI/research_choice_list_item", typeof(ResearchChoiceListItem) },
        { "Prefabs/UI/Manual cure/manual_cure_decision_card", typeof(ManualCureDecisionButton) },
        { "Prefabs/SpecialPatientListItem", typeof(SpecialPatientListItem) },
        { "Prefabs/BlockedPatientListItem", typeof(BlockedPatientListItem) },
        { "Prefabs/ThoughtBubbleListItem", typeof(PatientThoughtListItem) },
        { "Prefabs/HospitalAlertListItem", typeof(HospitalAlertListItem) },
        { "Prefabs/UI/staff_info_list_item", typeof(StaffListItem) },
        { "Prefabs/UI/hiring_list_item", typeof(StaffHiringListItem) },
        { "Prefabs/UI/patient_card_list_item", typeof(PatientLibraryCardItem) },
        { "Prefabs/UI/streak_reward_card_item", typeof(StreakRewardUIItem) },
    };

    static readonly Dictionary<string, Type> warehouseItems = new Dictionary<string, Type>
    {
        { "producable_wh_item", typeof(WarehouseUIItemProducableItem) },
        { "wh_stored_item", typeof(WarehouseUIItemStoredItem) },
        { "wh_overflow_item", typeof(WarehouseUIItemStoredItem) },
        { "quick_recipe_wh_item", typeof(CraftingRecipeSmallUIItem) },
        { "warehouse_production_slot", typeof(WarehouseProductionSlotUIItem) },
    };

    public static Object Provide(string path)
    {
        Type type;
        string leaf = path.Substring(path.LastIndexOf('/') + 1);
        if (path.StartsWith("Audio/"))
            return new AudioClip { name = leaf };
        if (path.StartsWith("Materials/"))
            return new Material { name = leaf };
        if (!prefabs.TryGetValue(path, out type) && !warehouseItems.TryGetValue(leaf, out type))
        {
            bool model = path == "Prefabs/Room" || path == "Prefabs/Prop" || path.StartsWith("Prefabs/People/") || path.StartsWith("Props/");
            if (!model)
                return null;
            type = typeof(MonoPoolObject);
        }
        var prefab = Wiring.Prefab(type, leaf).gameObject;
        // The recipe icon is its own button: its Awake hooks the Button on its object.
        if (type == typeof(CraftingRecipeSmallUIItem))
            prefab.AddComponent<UnityEngine.UI.Button>();
        else if (type != typeof(MonoPoolObject) && type != typeof(Transform))
            new GameObject("Button", typeof(UnityEngine.UI.Button)).transform.SetParent(prefab.transform, false);
        return prefab;
    }
}
