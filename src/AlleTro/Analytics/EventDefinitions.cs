/*
 * Supplies the fixed strings and parameter builders for analytics events about purchases and
 * tutorial progress. A static constructor numbers a flat list of tutorial step events. It then
 * slots them into per-tutorial lists indexed by frame, where null marks a frame that sends
 * nothing; GetTutorialEventDef and GetTutorialEventsLength read that table. Purchase costs travel
 * as flat string triples of resource type, amount and current balance, built by the Get...Params
 * helpers from the player profile or warehouse and turned by CreatePurchaseParams into one
 * dictionary per resource. GetValidationResult maps a server response code onto
 * IAPValidationResult.
 */
using AlleTro.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace AlleTro.Analytics
{
    /// <summary>
    /// Static-only data and helpers; the static constructor runs before the first call to any of
    /// its static methods, so the tutorial table is ready before either lookup runs.
    /// </summary>
    public class EventDefinitions
    {
        /// <summary>
        /// Resource names fill the type slot of a cost triple and also become the key of that
        /// resource's entry in the result of CreatePurchaseParams.
        /// </summary>
        public const string MoneyResourceName = "Coins";
        public const string DiamondResourceName = "Gems";
        public const string TimeResourceName = "Time";
        public const string PersonStatsResourceName = "Stats";

        /// <summary>
        /// Item names for the item parameter of purchase events.
        /// </summary>
        public const string ItemSlotPurchase = "SlotPurchase";
        public const string ItemPatient = "Patient";

        /// <summary>
        /// Category values go into the placement parameter of a purchase event; CategoryPatients
        /// has the same string as ItemPatient.
        /// </summary>
        public const string CategoryResearch = "Research";
        public const string CategoryBoosters = "Boosters";
        public const string CategoryConstruction = "Construction";
        public const string CategoryWarehouse = "Warehouse";
        public const string CategoryDailyOffer = "DailyOffer";
        public const string CategoryCrafting = "Crafting";
        public const string CategoryStaff = "Staff";
        public const string CategorySpecialFacilities = "SpecialFacility";
        public const string CategoryManualCure = "SpecialPatient";
        public const string CategoryPatients = "Patient";
        public const string CategoryShop = "Shop";
        public const string CategoryQuests = "Quests";
        public const string CategoryPaintShop = "Paint Shop";

        /// <summary>
        /// Subcategory values go into the subcategory parameter; SubCatRoomUpgrade and
        /// SubCatRvRoomUpgrade share the string "RoomUpgrade", so events using either carry the
        /// same value.
        /// </summary>
        public const string SubCatRoomPurchase = "RoomPurchase";
        public const string SubCatRoomPurchaseInstant = "RoomConstructionInstant";
        public const string SubCatRoomUpgrade = "RoomUpgrade";
        public const string SubCatRoomUpgradeInstant = "RoomUpgradeInstant";
        public const string SubCatPropPurchase = "PropPurchase";
        public const string SubCatBlockPurchase = "BlockPurchase";
        public const string SubCatRvRoomConstruction = "RoomConstruction";
        public const string SubCatRvRoomUpgrade = "RoomUpgrade";
        public const string SubCatCureOrdered = "MedicalSuppliesOrdered";
        public const string SubCatCureInstantClaimed = "MedicalSuppliesInstantClaimed";
        public const string SubCatProductionSlotPurchase = "ProductionSlotPurchase";
        public const string SubCatResearchStarted = "ResearchStarted";
        public const string SubCatResearchEnergy = "ResearchEnergy";
        public const string SubCatResearchInstant = "ResearchInstant";
        public const string SubCatCraftingStarted = "CraftingStarted";
        public const string SubCatRvProductionSpeedup = "ProductionSlotSpeedup";
        public const string SubCatStaffRestInstant = "StaffRestInstant";
        public const string SubCatStaffHire = "StaffHire";
        public const string SubCatStaffListRefresh = "StaffListRefresh";
        public const string SubCatStaffGivenBooster = "StaffGivenBooster";
        public const string SubCatRvStaffBoost = "StaffBoost";
        public const string SubCatBoosterSlotPurchase = "GlobalBoosterSlotPurchase";
        public const string SubCatTimedGlobalBoosterUsed = "TimedGlobalBoosterUsed";
        public const string SubCatInstantGlobalBoosterUsed = "InstantGlobalBoosterUsed";
        public const string SubCatAmbulanceFacility = "Ambulance";
        public const string SubCatHelicopterFacility = "Helicopter";
        public const string SubCatManualCureAdvisor = "ExpertOpinionAdvisor";
        public const string SubCatPatientInstantTreat = "PatientInstantTreatment";
        public const string SubCatPatientGivenCures = "PatientGivenCures";
        public const string SubCatPatientGivenBooster = "PatientGivenBooster";
        public const string SubCatGiftBoxPurchase = "GiftBoxPurchase";
        public const string SubCatMoneyPackagePurchase = "MoneyPackagePurchase";
        public const string SubCatDailyShopPurchase = "DailyOfferPurchase";
        public const string SubCatDailyBlueprintPurchase = "DailyBlueprintPurchase";
        public const string SubCatRvBlueprint = "BlueprintReward";
        public const string SubCatRvDiamondReward = "GemsReward";
        public const string SubCatQuestItemsSent = "SendItemsQuestComplete";
        public const string SubCatWarehouseExpansion = "WarehouseSlotPurchase";
        public const string SubCatPaintShopPurchase = "PaintShopPurchase";

        /// <summary>
        /// Maps a tutorial id (0 to 4) to its frames: the list position is the frame number, and a
        /// null entry means that frame has no event. Assigned once by the static constructor.
        /// </summary>
        private static Dictionary<int, List<TutorialEventDefinition>> EventsByTutorial;

        static EventDefinitions()
        {
            // Listing order sets each event's global step number. Repeated labels such as
            // "QuestComplete", "HiringList", "Hire" and "Assign" are separate objects with
            // different numbers. Labels like "{0}1" keep their format placeholder as written;
            // nothing here fills it in.
            List<TutorialEventDefinition> events = new List<TutorialEventDefinition>()
            {
                new TutorialEventDefinition("TA1"),
                new TutorialEventDefinition("TA2"),
                new TutorialEventDefinition("TA3"),
                new TutorialEventDefinition("TA4"),
                new TutorialEventDefinition("Pharmacy1"),
                new TutorialEventDefinition("TA5"),
                new TutorialEventDefinition("Pharmacy2"),
                new TutorialEventDefinition("MissingNurse"),
                new TutorialEventDefinition("HiringList"),
                new TutorialEventDefinition("Hire"),
                new TutorialEventDefinition("TapNurse"),
                new TutorialEventDefinition("Assign"),
                new TutorialEventDefinition("TA6"),

                new TutorialEventDefinition("TRewards1"),
                new TutorialEventDefinition("ClaimRewards1"),
                new TutorialEventDefinition("QuestComplete"),

                new TutorialEventDefinition("TA7"),
                new TutorialEventDefinition("TA8"),
                new TutorialEventDefinition("TA9"),
                new TutorialEventDefinition("{0}1"),
                new TutorialEventDefinition("TA10"),
                new TutorialEventDefinition("TA11"),
                new TutorialEventDefinition("{0}2"),
                new TutorialEventDefinition("TA12"),
                new TutorialEventDefinition("{0}3"),
                new TutorialEventDefinition("TA13"),
                new TutorialEventDefinition("TA14"),

                new TutorialEventDefinition("TRewards2"),
                new TutorialEventDefinition("ClaimRewards2"),
                new TutorialEventDefinition("QuestComplete"),

                new TutorialEventDefinition("TA15"),
                new TutorialEventDefinition("TA16"),
                new TutorialEventDefinition("TCoins"),

                new TutorialEventDefinition("TapUtility"),
                new TutorialEventDefinition("TapHandymanCloset"),
                new TutorialEventDefinition("GreenTick"),

                new TutorialEventDefinition("InstantFree"),
                new TutorialEventDefinition("MissingHandyman"),
                new TutorialEventDefinition("HiringList"),
                new TutorialEventDefinition("Hire"),
                new TutorialEventDefinition("Handyman"),
                new TutorialEventDefinition("Assign"),
                new TutorialEventDefinition("TA17"),

                new TutorialEventDefinition("TRewards3"),
                new TutorialEventDefinition("ClaimRewards3"),
                new TutorialEventDefinition("QuestComplete"),

                new TutorialEventDefinition("TA18"),

                new TutorialEventDefinition("Patient"),
                new TutorialEventDefinition("PatientRequiresCures"),

                new TutorialEventDefinition("TA19"),
                new TutorialEventDefinition("TapHerbalTea"),
                new TutorialEventDefinition("TA20"),
                new TutorialEventDefinition("MedicalStore"),
                new TutorialEventDefinition("TA21"),

                new TutorialEventDefinition("HerbalTea"),
                new TutorialEventDefinition("Free/Collect"),

                new TutorialEventDefinition("GiveCures"),

                new TutorialEventDefinition("Great!"),

                new TutorialEventDefinition("TA22"),
            };

            // Numbers the steps from 1 in listing order and derives the action text with two-digit
            // padding: index 0 becomes Tutorial 1 and "Step 01", and index 58 becomes Tutorial 59
            // and "Step 59". The Tutorial field therefore holds this global step number, not the
            // dictionary key.
            for (int i = 0; i < events.Count; ++i)
            {
                int tutorialNo = i + 1;
                events[i].Tutorial = tutorialNo;
                events[i].Action = "Step " + tutorialNo.ToString("D2");
            }

            // Uses each of the 59 events once, in order, spread over tutorials 0 to 4 with 17, 12,
            // 5, 16 and 14 frames. Tutorial 0 starts with a null frame, so its frame 1 is "TA1"
            // (Step 01). Tutorial 1 has nulls at frames 1, 5 and 9, and tutorial 4 at frame 8.
            // Inserting an event in the flat list renumbers every later step and shifts every
            // index used here.
            EventsByTutorial = new Dictionary<int, List<TutorialEventDefinition>>()
            {
                {
                    0, new List<TutorialEventDefinition>()
                    {
                        null,
                        events[0],
                        events[1],
                        events[2],
                        events[3],
                        events[4],
                        events[5],
                        events[6],
                        events[7],
                        events[8],
                        events[9],
                        events[10],
                        events[11],
                        events[12],
                        events[13],
                        events[14],
                        events[15],
                    }
                },

                {
                    1, new List<TutorialEventDefinition>()
                    {
                        events[16],
                        null,
                        events[17],
                        events[18],
                        events[19],
                        null,
                        events[20],
                        events[21],
                        events[22],
                        null,
                        events[23],
                        events[24],
                    }
                },

                {
                    2, new List<TutorialEventDefinition>()
                    {
                        events[25],
                        events[26],
                        events[27],
                        events[28],
                        events[29],
                    }
                },

                {
                    3, new List<TutorialEventDefinition>()
                    {
                        events[30],
                        events[31],
                        events[32],
                        events[33],
                        events[34],
                        events[35],
                        events[36],
                        events[37],
                        events[38],
                        events[39],
                        events[40],
                        events[41],
                        events[42],
                        events[43],
                        events[44],
                        events[45],
                    }
                },

                {
                    4, new List<TutorialEventDefinition>()
                    {
                        events[46],
                        events[47],
                        events[48],
                        events[49],
                        events[50],
                        events[51],
                        events[52],
                        events[53],
                        null,
                        events[54],
                        events[55],
                        events[56],
                        events[57],
                        events[58],
                    }
                },
            };
        }

        /// <summary>
        /// One tutorial analytics event: Label is given at construction, while Tutorial and Action
        /// are filled in by the static constructor's numbering loop.
        /// </summary>
        public class TutorialEventDefinition
        {
            public string Action;
            public string Label;
            public int Tutorial;

            public TutorialEventDefinition(string label)
            {
                Label = label;
            }
        }
        /// <summary>
        /// Returns the event for a frame of a tutorial, or null for an unknown tutorial id or a
        /// frame whose slot is null, so callers must check for null.
        /// </summary>
        public static EventDefinitions.TutorialEventDefinition GetTutorialEventDef(int tutorialId, int tutorialFrame)
        {
            if (EventsByTutorial.ContainsKey(tutorialId))
            {
                List<EventDefinitions.TutorialEventDefinition> tutorialEvents = EventsByTutorial[tutorialId];

                // Out-of-range frames are clamped rather than rejected. For tutorial 2 (5 frames),
                // frame 10 becomes 4 and returns events[29] "QuestComplete" (Step 30), and frame
                // -1 becomes 0. No list here is empty, so Count - 1 is at least 0.
                tutorialFrame = Mathf.Clamp(tutorialFrame, 0, tutorialEvents.Count - 1);

                return tutorialEvents[tutorialFrame];
            }

            return null;
        }

        /// <summary>
        /// Counts frames including null slots, so tutorial 1 gives 12 though only 9 of its frames
        /// have events; an unknown id gives 0.
        /// </summary>
        public static int GetTutorialEventsLength(int tutorialId)
        {
            if (EventsByTutorial.ContainsKey(tutorialId))
            {
                List<EventDefinitions.TutorialEventDefinition> tutorialEvents = EventsByTutorial[tutorialId];
                return tutorialEvents.Count;
            }

            return 0;
        }

        /// <summary>
        /// Builds one parameter dictionary per cost triple, keyed by resource type, each holding
        /// the type, both counters, and the shared category, subcategory and item. For costs
        /// ("Coins", "100", "5000") the result is {"Coins": {type Coins, counter1 100, counter2
        /// 5000, placement, subcategory, item}}.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> CreatePurchaseParams(string category, string subcategory, string purchasedItem, params string[] costs)
        {
            // The length check only logs; it does not stop the call, and an empty costs array
            // yields an empty dictionary.
            if (costs.Length % 3 != 0 || costs.Length == 0)
                Debug.Log("Expected purchase costs that are divisible by 3, but got " + costs.Length);

            var purchaseParams = new Dictionary<string, Dictionary<string, string>>();
            for (int i = 0; i < costs.Length; i += 3)
            {
                // A triple whose type is null is left out of the result entirely.
                if (costs[i] == null)
                    continue;

                var purchasedCurrency = new Dictionary<string, string>
                {
                    {"type", costs[i]},
                    {"counter1", costs[i + 1]},
                    {"counter2", costs[i + 2]},
                    {"placement", category},
                    {"subcategory", subcategory},
                    {"item", purchasedItem}
                };

                // Keyed by resource type, so a later triple with the same type replaces the
                // earlier one.
                purchaseParams[costs[i]] = purchasedCurrency;
            }

            return purchaseParams;
        }

        /// <summary>
        /// Money selects the coin triple; every other Currency value falls through to the gem
        /// triple.
        /// </summary>
        public static string[] GetCurrencyParams(long price, Currency currency)
        {
            if (currency == Currency.Money)
            {
                return GetMoneyParams(price);
            }

            return GetDiamondParams(price);
        }

        /// <summary>
        /// The third element is the profile's coin balance at call time, so whether it reflects the
        /// spend depends on whether the caller runs before or after the deduction.
        /// </summary>
        public static string[] GetMoneyParams(long price)
        {
            return new string[] { MoneyResourceName, price.ToString(), PlayerProfile.CurrentPlayer.Money.ToString() };
        }

        /// <summary>
        /// Same shape as GetMoneyParams, reading the premium balance instead.
        /// </summary>
        public static string[] GetDiamondParams(long price)
        {
            return new string[] { DiamondResourceName, price.ToString(), PlayerProfile.CurrentPlayer.PremiumMoney.ToString() };
        }

        /// <summary>
        /// Flattens warehouse items spent into triples of item type name, amount and current stock.
        /// The first pass counts entries with a positive amount to size the array, and the second
        /// fills it; both must skip the same entries or size and fill disagree. {A: 2, B: 0, C: 1}
        /// gives six strings for A and C in dictionary enumeration order; empty or all-zero input
        /// gives an empty array.
        /// </summary>
        public static string[] GetWarehouseItemParams(Dictionary<WarehouseItemType, int> itemsSpent)
        {
            int validCostCount = 0;
            foreach (var currency in itemsSpent)
            {
                if (currency.Value <= 0)
                    continue;

                validCostCount++;
            }

            var result = new string[validCostCount * 3];
            int arrIdx = 0;
            foreach (var currency in itemsSpent)
            {
                if (currency.Value <= 0)
                    continue;

                result[arrIdx + 0] = currency.Key.ToString();
                result[arrIdx + 1] = currency.Value.ToString();
                // Stock is read from the player's warehouse at call time, so it shows the level
                // before or after the spend depending on when the caller runs.
                var stock = Warehouse.PlayerWarehouse.GetItemStocks(currency.Key);
                result[arrIdx + 2] = stock.ToString();
                arrIdx += 3;
            }

            return result;
        }

        /// <summary>
        /// Only PatientClass.Special maps to the ambulance; every other class maps to the
        /// helicopter subcategory.
        /// </summary>
        public static string GetSpecialFacilitySubCategory(PatientClass generatorClass)
        {
            return generatorClass == PatientClass.Special ? SubCatAmbulanceFacility : SubCatHelicopterFacility;
        }

        /// <summary>
        /// Maps a numeric response code to the IAPValidationResult member with that underlying
        /// value, falling back to ServerError for null or unmatched codes.
        /// </summary>
        public static IAPValidationResult GetValidationResult(string responseCode)
        {
            if (responseCode == null)
                return IAPValidationResult.ServerError;

            int parsedResult;
            // The TryParse result is ignored; on failure parsedResult is 0, so a non-numeric code
            // like "abc" matches whichever member has value 0, if one exists.
            int.TryParse(responseCode, out parsedResult);

            foreach (var val in EnumUtil.GetValues<IAPValidationResult>())
            {
                if ((int)val == parsedResult)
                    return val;
            }

            return IAPValidationResult.ServerError;
        }
    }
}
