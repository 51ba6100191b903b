using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The list items that the editor placed under a screen once and for all (the code only finds them
/// with GetComponentsInChildren or reads them from a list field): that many children of the item's
/// type, filled like the scene's.
/// </summary>
public static class Placed
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Screen type → (field holding the parent object or the list, item type, count).</summary>
    static readonly Dictionary<Type, (string field, Type item, int count)[]> items = new Dictionary<Type, (string, Type, int)[]>
    {
        { typeof(DailyStoreUIPanel), new[] { ("ItemCards", typeof(DailyStoreItemCard), GalvoviaSettings.DailyStoreItems) } },
        { typeof(StaffListItem), new[] { ("EquipmentSlots", typeof(EquipmentSlotUIItem), GalvoviaSettings.StaffEquipmentSlots) } },
        { typeof(StaffInfoUIController), new[] { ("EquipmentSlotUIItems", typeof(EquipmentSlotUIItem), GalvoviaSettings.StaffEquipmentSlots) } },
        { typeof(CanvasUI.RoomUIController), new[] { ("EquipmentSlots", typeof(EquipmentSlotUIItem), Room.PermanentEquipmentSlots) } },
        { typeof(GlobalTimedBoostUIPanel), new[] { ("boosterSlotList", typeof(GlobalTimedBoosterSlotUIItem), GlobalBoosterSlotComponent.MaxBoosterSlots) } },
        { typeof(GiftBoxUIController), new[] { ("RewardItems", typeof(GiftRewardDisplayItem), GalvoviaSettings.SuperPackageSize) } },
        { typeof(QuestUIController), new[] { ("QuestProgressBars", typeof(LoaderBarWithIcon), 3) } },
        { typeof(ManualCureBodyPanel), new[] { ("BodyNodesParent", typeof(ManualCureBodyNode), 4) } },
        { typeof(ManualCureDiagnosisPanel), new[] { ("TreatmentCards", typeof(ManualCureTreatmentButton), 3) } },
        { typeof(PatientDialogPanel), new[] { ("optionButtons", typeof(PatientDialogOptionItem), 2) } },
        { typeof(VipPatientDialogPanel), new[] { ("optionButtons", typeof(PatientDialogOptionItem), 2) } },
        { typeof(CraftingGuessUIController), new[] { ("guessBoxesParent", typeof(ResearchSlotListItem), 4), ("previousGuessListParent", typeof(CraftingGuessListItem), 5) } },
        // A previous guess row shows its four guessed ingredients (no field: under the row itself).
        { typeof(CraftingGuessListItem), new[] { ((string)null, typeof(WarehouseUIItemWithCheckmark), 4) } },
        // The library's selected card lists the rooms its illness needs (five at most).
        { typeof(PatientLibraryPanel), new[] { ("CardRequiredRooms", typeof(SimpleItemDisplayCard), 5) } },
        { typeof(CraftingUIController), new[] { ("productionSlotsList", typeof(CraftingProductionSlotUIItem), GalvoviaSettings.MaxCraftingProductionSlots) } },
    };

    /// <summary>
    /// Item type → its text that sits on a badge of its own, shown and hidden with it (the code
    /// switches the text's parent).
    /// </summary>
    static readonly Dictionary<Type, string> badges = new Dictionary<Type, string>
    {
        { typeof(PaintShopCard), "limitedOfferText" },
    };

    /// <summary>
    /// List controller → the cell prefab each of its prefab fields holds: a view of the subclass
    /// that the controller fills, where the field names only the base cell view.
    /// </summary>
    static readonly Dictionary<(Type, string), Type> cells = new Dictionary<(Type, string), Type>
    {
        { (typeof(EquipmentListController), "CellPrefab"), typeof(EquipmentUIItem) },
        { (typeof(RoomListController), "CellPrefab"), typeof(ShopCardRoom) },
        { (typeof(PatientListController), "CellPrefab"), typeof(PatientDetailedListItem) },
        { (typeof(PropListController), "CellPrefab"), typeof(ShopCardProp) },
        { (typeof(PremiumShopListController), "CoinPackageListPrefab"), typeof(ShopCardMoneyPackage) },
        { (typeof(PremiumShopListController), "DiamondPackageListPrefab"), typeof(ShopCardDiamondPackage) },
        { (typeof(PremiumShopListController), "GiftBoxListPrefab"), typeof(ShopCardGiftBox) },
        { (typeof(PremiumShopListController), "DiamondRVListPrefab"), typeof(ShopCardDiamondRewardVideo) },
        { (typeof(GlobalLeaderboardList), "CellPrefab"), typeof(PlayerLeaderboardListItem) },
        { (typeof(CityEventLeaderboardList), "CellPrefab"), typeof(PlayerLeaderboardListItem) },
        { (typeof(CityEventRewardsListController), "CellPrefab"), typeof(CityEventRankingRewardListItem) },
        { (typeof(LeagueGroupListController), "CellPrefab"), typeof(LeaguePlayerListItem) },
        { (typeof(LeagueGroupListController), "PromotionCellPrefab"), typeof(RelegationPromotionListItem) },
        { (typeof(LeagueGroupListController), "RelegationCellPrefab"), typeof(RelegationPromotionListItem) },
        { (typeof(AllLeaguesListController), "CellPrefab"), typeof(LeagueListItem) },
        { (typeof(FacebookFriendList), "CellPrefab"), typeof(FacebookUserItem) },
        { (typeof(IllnessStatsListController), "CellPrefab"), typeof(IllnessStatsListItem) },
        { (typeof(BeautyLevelsListController), "CellPrefab"), typeof(BeautyLevelListItem) },
        { (typeof(PaintShopListController), "CellPrefab"), typeof(PaintShopCard) },
    };

    /// <summary>The type to make for a serialized field of the component.</summary>
    public static Type CellType(Type component, FieldInfo field)
    {
        for (var t = component; t != null; t = t.BaseType)
            if (cells.TryGetValue((t, field.Name), out var cell)) return cell;
        return field.FieldType;
    }

    public static void Add(Component screen, int depth)
    {
        // A shop card is its own button: its Start hooks the Button on its object.
        if (screen is ShopCard && screen.GetComponent<UnityEngine.UI.Button>() == null)
            screen.gameObject.AddComponent<UnityEngine.UI.Button>();
        string badgeText;
        if (badges.TryGetValue(screen.GetType(), out badgeText) && screen.GetType().GetField(badgeText, Fields).GetValue(screen) is Component text)
        {
            var badge = new GameObject(badgeText + "_badge").transform;
            badge.SetParent(screen.transform, false);
            text.transform.SetParent(badge, false);
        }
        (string field, Type item, int count)[] lists;
        if (!items.TryGetValue(screen.GetType(), out lists)) return;
        foreach (var (name, type, count) in lists)
        {
            var field = name == null ? null : screen.GetType().GetField(name, Fields);
            var value = field == null ? screen.gameObject : field.GetValue(screen);
            if (value == null) continue;
            var list = value as System.Collections.IList;
            var parent = value is GameObject go ? go.transform : screen.transform;
            if ((list != null && list.Count > 0) || (list == null && parent.GetComponentsInChildren(type, true).Length > 0)) continue;
            var children = Array.CreateInstance(type, count);
            for (int i = 0; i < count; i++)
            {
                var child = Wiring.Child(type, type.Name + " " + i, parent, depth);
                if (type == typeof(GiftRewardDisplayItem))
                {
                    // The card's reveal: it scales up into place.
                    var reveal = child.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
                    reveal.animationType = DG.Tweening.Core.DOTweenAnimationType.Scale;
                    reveal.endValueV3 = Vector3.one;
                    reveal.autoPlay = false;
                }
                if (child is ManualCureBodyNode node)
                {
                    // The node's body-area icons, one per symptom group, which it finds by name.
                    foreach (var icon in new[] { "head", "vial", "chest", "general", "abdomen", "thermometer", "throat" })
                        new GameObject(icon, typeof(UnityEngine.UI.Image)).transform.SetParent(node.GroupImagesParent.transform, false);
                }
                if (child is ManualCureTreatmentButton card && card.RoomLevelText != null)
                {
                    // The room level sits on a badge that shows and hides with it.
                    var badge = new GameObject("level_badge").transform;
                    badge.SetParent(card.transform, false);
                    card.RoomLevelText.transform.SetParent(badge, false);
                }
                children.SetValue(child, i);
                if (list != null && !list.IsFixedSize) list.Add(child);
            }
            if (field != null && field.FieldType.IsArray) field.SetValue(screen, children);
            if (screen is CraftingUIController crafting)
            {
                // The slots sit in the screen's contents, which start hidden: a slot shows a
                // building's production only once the screen is opened for one.
                parent.SetParent(crafting.ContentsPanel.transform, false);
                Startup.HideAtStart(crafting.ContentsPanel);
            }
        }
    }
}
