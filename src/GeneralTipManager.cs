/*
 * Shows short localized hints in an assistant balloon: placement hints when a room or prop item is
 * passed in, and general hints for the events listed in GeneralTipType. Start builds static lookup
 * tables from localized strings. Every display path checks the static enabled flag, looks the type
 * up in a table and, on a hit, writes the text and shows both UI elements. The enabled flag is
 * shared by all instances and is saved to player prefs whenever it is assigned.
 */
using DoozyUI;
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GeneralTipManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for TipsEnabled. It is static, so every instance shares it, and it stays false
    /// until Init or InitNewHospital assigns it.
    /// </summary>
    private static bool tipsEnabled = false;
    public static bool TipsEnabled
    {
        get
        {
            return tipsEnabled;
        }
        // Every assignment, even of an unchanged value, writes the flag to player prefs and
        // commits at once, so Init also writes the loaded value back.
        set
        {
            tipsEnabled = value;
            PlayerPrefsManager.SetShowGeneralTips(tipsEnabled);
            PlayerPrefsManager.Commit();
        }
    }

    public UIElement TipAssistantImage;
    public UIElement TipBaloon;
    public TextMeshProUGUI PlacementTipText;

    private static string BenchPlacementTip;
    private static string DecorPlacementTip;
    private static string ToiletPlacementTip;
    private static string CafePlacementTip;
    private static string HandymanClosetPlacementTip;
    private static string GpPlacementTip;
    private static string ReceptionPlacementTip;
    private static string PharmacyPlacementTip;

    private static string VendingMachineTip;
    private static string BinPlacementTip;

    private static string PackageArrivedTip;
    private static string SpeedupTreatmentTip;

    /// <summary>
    /// Filled only by InitLocalizedTipStrings, as are the other two tables. Until then they are
    /// null, so the show methods depend on Start having run first.
    /// </summary>
    private static Dictionary<PropType, string> PropTips;

    private static Dictionary<RoomType, string> RoomTips;
    private static Dictionary<GeneralTipType, string> GeneralTips;


    public enum GeneralTipType
    {
        PackageArrived,
        SpeedUpTreatment,
    }

    private void Start()
    {
        InitLocalizedTipStrings();
    }

    public void InitLocalizedTipStrings()
    {
        BenchPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_BENCH");
        DecorPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_DECOR");
        ToiletPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_TOILET");
        CafePlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_CAFE");
        HandymanClosetPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_CLOSET");
        GpPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_GP");
        ReceptionPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_RECEPTION");
        PharmacyPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_PHARMACY");

        VendingMachineTip = LocalizationManager.GetText("PLACEMENT_TIPS_VENDING");
        BinPlacementTip = LocalizationManager.GetText("PLACEMENT_TIPS_BIN");
        
        PackageArrivedTip = LocalizationManager.GetText("GENERAL_TIPS_PACKAGE_ARRIVED");
        SpeedupTreatmentTip = LocalizationManager.GetText("GENERAL_TIPS_SPEEDUP_TREATMENT");

        // The tables hold the strings as read at this moment. Plant and Statue share the decor
        // hint, and any type without an entry gets no hint at all.
        PropTips = new Dictionary<PropType, string>()
        {
            { PropType.WaitingBench, BenchPlacementTip },
            { PropType.VendingMachine, VendingMachineTip },
            { PropType.Bin, BinPlacementTip },
            { PropType.Plant, DecorPlacementTip },
            { PropType.Statue, DecorPlacementTip },
        };

        RoomTips = new Dictionary<RoomType, string>()
        {
            { RoomType.GP, GpPlacementTip },
            { RoomType.Reception, ReceptionPlacementTip },
            { RoomType.Pharmacy, PharmacyPlacementTip },
            { RoomType.HandymanCloset, HandymanClosetPlacementTip },
            { RoomType.Cafe, CafePlacementTip },
            { RoomType.Toilet, ToiletPlacementTip }
        };

        GeneralTips = new Dictionary<GeneralTipType, string>
        {
            { GeneralTipType.PackageArrived, PackageArrivedTip },
            { GeneralTipType.SpeedUpTreatment, SpeedupTreatmentTip },
        };
    }

    /// <summary>
    /// Loads the saved preference through the setter. A new hospital turns tips on through
    /// InitNewHospital instead.
    /// </summary>
    public static void Init()
    {
        TipsEnabled = PlayerPrefsManager.GetShowGeneralTips();
    }

    /// <summary>
    /// Initializes general tips for a new hospital
    /// </summary>
    public static void InitNewHospital()
    {
        TipsEnabled = true;
    }

    public void ShowTip(GeneralTipType tipType)
    {
        if (!TipsEnabled)
        {
            return;
        }

        // A tip type without a table entry is ignored, leaving the balloon as it was.
        if (GeneralTips.ContainsKey(tipType))
        {
            ShowTip(GeneralTips[tipType]);
        }
    }

    public void ShowTipForItem(GridItem item)
    {
        if (item == null || !TipsEnabled)
        {
            return;
        }

        // Placement hints stay hidden while the guided tutorial runs, but ShowTip(GeneralTipType)
        // does not make this check.
        if (TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return;
        }

        // Room is tested before Prop, and an item that is neither shows nothing.
        if (item is Room)
        {
            UpdateRoomPlacementText(item as Room);
        }
        else if (item is Prop)
        {
            UpdatePropPlacementText(item as Prop);
        }
    }

    private void UpdateRoomPlacementText(Room room)
    {
        if (room == null)
        {
            return;
        }

        if (RoomTips.ContainsKey(room.RoomType))
        {
            string text = RoomTips[room.RoomType];
            ShowTip(text);
        }
    }

    private void UpdatePropPlacementText(Prop prop)
    {
        if (prop == null)
        {
            return;
        }

        if (PropTips.ContainsKey(prop.PropType))
        {
            string text = PropTips[prop.PropType];
            ShowTip(text);
        }
    }

    /// <summary>
    /// Puts the localized tip header, coloured yellow, directly in front of the hint with no
    /// separator, then shows the balloon.
    /// </summary>
    private void ShowTip(string text)
    {
        string tipStart = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("GENERAL_TIP_TEXT"));
        PlacementTipText.text = tipStart + text;
        ToggleVisibility(true);
    }

    /// <summary>
    /// The assistant image and the balloon always change together. This class only calls it with
    /// true, so hiding is left to outside callers.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(TipAssistantImage, flag);
        UIUtil.ShowHideUiElement(TipBaloon, flag);
    }
}
