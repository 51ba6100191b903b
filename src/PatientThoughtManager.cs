/*
 * Holds two layers of patient-thought data. A static table maps each ThoughtType to a definition,
 * and it is built lazily on the first GetPatientThought call. Each definition carries localized
 * patient and advisor text, positivity and a happiness modifier, while GetSpriteForThought
 * supplies its icon. A singleton instance keeps the live thoughts grouped by type in AllThoughts,
 * with a running count. AddThought either stores a new PatientThought or, when a thought of the
 * same type sits on the same cell or within the grouping distance, increments the nearest one's
 * counter instead. Placement, cleaning and doctor-change events call the remove methods to clear
 * the thoughts that the change resolves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatientThoughtManager
{
	/// <summary>
	/// Static description of one thought type. The two localized properties store a localization
	/// key on set and return LocalizationManager.GetText of that key on get, so reading one returns
	/// the looked-up text rather than the stored key. AdviceString is stored and returned exactly
	/// as assigned.
	/// </summary>
	public class PatientThoughtDefinition
	{
		public ThoughtType ThoughtType;
		public bool IsPositive;
		public string PatientString {
			get {
				return LocalizationManager.GetText(patientKey);
			}
			set {
				patientKey = value;
			}
		}

		private string patientKey;
		public string AdvisorString {
			get {
				return LocalizationManager.GetText(advisorKey);
			}
			set {
				advisorKey = value;
			}
		}
		private string advisorKey;

		public string AdviceString;

		public float HappinessModifier;

		public Sprite GetThoughtSprite ()
		{
			return PatientThoughtManager.GetSpriteForThought(this.ThoughtType);
		}
	}
	/// <summary>
	/// Built once by InitThoughtDefinitions, with capacity for every ThoughtType value and with the
	/// enum comparer.
	/// </summary>
	private static Dictionary<ThoughtType, PatientThoughtDefinition> PatientThoughts;

	private static bool thoughtsInitialized = false;

	/// <summary>
	/// Each type is added once; Dictionary.Add would throw on a second entry for the same type.
	/// Most happiness modifiers come from GalvoviaSettings. Coffee, Snacks, Cafe and UglyHospital
	/// use fixed values, and WrongSpecialIllness and LongQueueForMedical use the full negative of
	/// MaxPatientHappiness.
	/// </summary>
	private static void InitThoughtDefinitions ()
	{
		var numThoughtTypes = EnumUtil.GetLength<ThoughtType> ();
		PatientThoughts = new Dictionary<ThoughtType, PatientThoughtDefinition> (numThoughtTypes, new PatientThoughtComparer ());
		PatientThoughts.Add (ThoughtType.NoBench,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NoBench,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_NOBENCH_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NOBENCH_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyStandingWait
			});
		PatientThoughts.Add (ThoughtType.BadSeating,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.BadSeating,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_BADSEATING_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_BADSEATING_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyStandingWait
			});
		PatientThoughts.Add (ThoughtType.Drink,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.Drink,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_DRINK_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_DRINK_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 0
			});
		PatientThoughts.Add (ThoughtType.NoDrink,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NoDrink,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_NODRINK_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NODRINK_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyThirst
			});
		PatientThoughts.Add (ThoughtType.Coffee,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.Coffee,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_COFFEE_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_COFFEE_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 5
			});
		PatientThoughts.Add (ThoughtType.NoCoffee,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NoCoffee,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_NOCOFFEE_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NOCOFFEE_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyThirst
			});
		PatientThoughts.Add (ThoughtType.Snacks,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.Snacks,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_SNACKS_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_SNACKS_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 5
			});
		PatientThoughts.Add (ThoughtType.NoSnacks,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NoSnacks,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_NOSNACKS_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NOSNACKS_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyThirst
			});
		PatientThoughts.Add (ThoughtType.Cafe,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.Cafe,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_CAFE_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_CAFE_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 5
			});
		PatientThoughts.Add (ThoughtType.NoCafe,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NoCafe,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_NOCAFE_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NOCAFE_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyThirst
			});
		PatientThoughts.Add (ThoughtType.KindPlayer,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.KindPlayer,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_KINDPLAYER_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_KINDPLAYER_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 0
			});
		PatientThoughts.Add (ThoughtType.LongQueue,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.LongQueue,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_LONGQUEUE_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_LONGQUEUE_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyLongQueue
			});
		PatientThoughts.Add (ThoughtType.Toilet,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.Toilet,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_TOILET_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_TOILET_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 0
			});
		PatientThoughts.Add (ThoughtType.NoToilet,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NoToilet,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_NOTOILET_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NOTOILET_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyNoToilet
			});
		PatientThoughts.Add (ThoughtType.FilthyFloor,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.FilthyFloor,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_FILTHYFLOOR_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_FILTHYFLOOR_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyFilthyFloor
			});
		PatientThoughts.Add (ThoughtType.BeautifulHospital,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.BeautifulHospital,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_BEAUTIFULHOSPITAL_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_BEAUTIFULHOSPITAL_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 0
			});
		PatientThoughts.Add (ThoughtType.UglyHospital,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.UglyHospital,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_UGLYHOSPITAL_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_UGLYHOSPITAL_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = -10.0f
			});
		PatientThoughts.Add (ThoughtType.NiceDoctor,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.NiceDoctor,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_NICEDOCTOR_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_NICEDOCTOR_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessBonusNiceDoctor
			});
		PatientThoughts.Add (ThoughtType.UnkindDoctor,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.UnkindDoctor,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_UNKINDDOCTOR_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_UNKINDDOCTOR_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyUnkindDoctor
			});
		PatientThoughts.Add (ThoughtType.BadDoctor,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.BadDoctor,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_BADDOCTOR_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_BADDOCTOR_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyBadDoctor
			});
		PatientThoughts.Add (ThoughtType.WrongSpecialIllness,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.WrongSpecialIllness,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_WRONGSPECIALILLNESS_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_WRONGSPECIALILLNESS_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = -GalvoviaSettings.MaxPatientHappiness
			});
		PatientThoughts.Add (ThoughtType.LongQueueForFood,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.LongQueueForFood,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_LONGQUEUEFORFOOD_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_LONGQUEUEFORFOOD_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyThirst
			});
		PatientThoughts.Add (ThoughtType.LongQueueForToilet,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.LongQueueForToilet,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_LONGQUEUEFORTOILET_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_LONGQUEUEFORTOILET_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = GalvoviaSettings.HappinessPenaltyNoToilet
			});			
        PatientThoughts.Add (ThoughtType.LongQueueForMedical,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.LongQueueForMedical,
				IsPositive = false,
				PatientString = "THOUGHT_PATIENT_LONGQUEUEFORMEDICAL_TEXT",
				AdvisorString = "THOUGHT_ADVISOR_LONGQUEUEFORMEDICAL_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = -GalvoviaSettings.MaxPatientHappiness
			});				
		// The going-to thoughts carry patient text only, with an empty advisor key; the three
		// vending variants share one patient key.
		PatientThoughts.Add (ThoughtType.GoingToToilet,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.GoingToToilet,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_GOINGTOTOILET_TEXT",
				AdvisorString = string.Empty,
				AdviceString = string.Empty,
				HappinessModifier = 0
			});
		PatientThoughts.Add (ThoughtType.GoingToCafe,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.GoingToCafe,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_GOINGTOCAFE_TEXT",
				AdvisorString = string.Empty,
				AdviceString = string.Empty,
				HappinessModifier = 0
			});

		PatientThoughts.Add (ThoughtType.GoingToDrinks,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.GoingToDrinks,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_GOINGTOVENDING_TEXT",
				AdvisorString = string.Empty,
				AdviceString = string.Empty,
				HappinessModifier = 0
			});


		PatientThoughts.Add (ThoughtType.GoingToCoffee,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.GoingToCoffee,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_GOINGTOVENDING_TEXT",
				AdvisorString = string.Empty,
				AdviceString = string.Empty,
				HappinessModifier = 0
			});

		PatientThoughts.Add (ThoughtType.GoingToSnacks,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.GoingToSnacks,
				IsPositive = true,
				PatientString = "THOUGHT_PATIENT_GOINGTOVENDING_TEXT",
				AdvisorString = string.Empty,
				AdviceString = string.Empty,
				HappinessModifier = 0
			});


		// BinUnreachable is the reverse case: it carries advisor text only.
		PatientThoughts.Add (ThoughtType.BinUnreachable,
			new PatientThoughtDefinition {
				ThoughtType = ThoughtType.BinUnreachable,
				IsPositive = false,
				PatientString = string.Empty,
				AdvisorString = "THOUGHT_ADVISOR_BINUNREACHABLE_TEXT",
				AdviceString = string.Empty,
				HappinessModifier = 0
			});

		// Set last, so a failure while adding entries leaves the flag false and the next lookup
		// rebuilds the table.
		thoughtsInitialized = true;
	}

	/// <summary>
	/// Builds the table on first use. Types with no entry, such as None or NiceProp, make the
	/// indexer throw KeyNotFoundException. The description and positivity properties of
	/// PatientThought go through this lookup.
	/// </summary>
	public static PatientThoughtDefinition GetPatientThought (ThoughtType thoughtType)
	{
		if (!thoughtsInitialized) {
			PatientThoughtManager.InitThoughtDefinitions ();
		}
		return PatientThoughts [thoughtType];
	}

	/// <summary>
	/// Maps related thought types onto shared icons; for example, NoDrink, Drink and GoingToDrinks
	/// all use the drinks machine sprite. Unlisted types return null. This method does not depend
	/// on the definition table.
	/// </summary>
	public static Sprite GetSpriteForThought (ThoughtType thoughtType)
	{
		switch (thoughtType) {
		case ThoughtType.NoBench:  
		case ThoughtType.BadSeating:  
			return ResourcesManager.Instance.BenchSprite;
		case ThoughtType.NoDrink:  
		case ThoughtType.Drink:  
		case ThoughtType.GoingToDrinks:  
			return ResourcesManager.Instance.DrinksMachineSprite;
		case ThoughtType.Coffee:  
		case ThoughtType.NoCoffee:  
		case ThoughtType.GoingToCoffee:  
			return ResourcesManager.Instance.CoffeeMachineSprite;  
		case ThoughtType.Snacks:  
		case ThoughtType.NoSnacks:  
		case ThoughtType.GoingToSnacks:  
			return ResourcesManager.Instance.SnacksMachineSprite;
		case ThoughtType.Cafe:  
		case ThoughtType.NoCafe:  
		case ThoughtType.GoingToCafe:  
			return ResourcesManager.Instance.CafeSprite;
		case ThoughtType.NoToilet:  
		case ThoughtType.Toilet:  
		case ThoughtType.GoingToToilet:  
			return ResourcesManager.Instance.ToiletSprite;  
		case ThoughtType.LongQueue:  
		case ThoughtType.LongQueueForFood:  
		case ThoughtType.LongQueueForToilet:  
			return ResourcesManager.Instance.LongQueueSprite;
		case ThoughtType.NiceProp:  
		case ThoughtType.BeautifulHospital:  
		case ThoughtType.UglyHospital:  
			return ResourcesManager.Instance.PlantSprite;
		case ThoughtType.FilthyFloor:  
			return ResourcesManager.Instance.DirtSprite;
		case ThoughtType.KindPlayer:  
		case ThoughtType.NiceDoctor:  
			return ResourcesManager.Instance.HappyFaceSprite;
		case ThoughtType.UnkindDoctor:  
		case ThoughtType.WrongSpecialIllness:  
		case ThoughtType.BadDoctor:  
		case ThoughtType.LongQueueForMedical:  
			return ResourcesManager.Instance.SadFaceSprite;
		case ThoughtType.BinUnreachable:  
			return ResourcesManager.Instance.BinEmptyingSprite;
		default:  
			return null;
		}
	}

	// Singleton

	private static PatientThoughtManager instance;

	/// <summary>
	/// Lazily created singleton that holds the live thoughts.
	/// </summary>
	public static PatientThoughtManager Instance {
		get {
			if (instance == null) {
				instance = new PatientThoughtManager ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Live thoughts per type. GetPatientThoughtsOfType hands these lists out directly, so callers
	/// see and change the same lists.
	/// </summary>
	public Dictionary<ThoughtType, List<PatientThought>> AllThoughts;

	private bool initialized;

	/// <summary>
	/// Creates a fresh AllThoughts. AddThought and RemoveThought call this on first use if nothing
	/// else has done so.
	/// </summary>
	public void Init ()
	{
		AllThoughts = new Dictionary<ThoughtType, List<PatientThought>> (new PatientThoughtComparer ());

		this.initialized = true;
	}

	/// <summary>
	/// Running total: AddThought raises it, RemoveThought lowers it and ClearThoughts sets it to
	/// zero.
	/// </summary>
	private int numberOfThoughts;

	public int NumberOfThoughts {
		get {
			return numberOfThoughts;
		}
	}

	/// <summary>
	/// Returns null both before Init has run and when no thought of the type has ever been added.
	/// </summary>
	public List<PatientThought> GetPatientThoughtsOfType (ThoughtType thoughtType)
	{
		if (this.AllThoughts != null && this.AllThoughts.ContainsKey (thoughtType)) {
			return this.AllThoughts [thoughtType];
		}
			
		return null;
	}

	/// <summary>
	/// Unlike GetPatientThoughtsOfType, this reads AllThoughts without a null check, so Init must
	/// already have run.
	/// </summary>
	public int GetPatientThoughtsCount (ThoughtType thoughtType)
	{
		if (this.AllThoughts.ContainsKey (thoughtType)) {
			return this.AllThoughts [thoughtType].Count;
		}
			
		return 0;
	}

	/// <summary>
	/// Counts only thoughts whose ShouldShowAlert is true, such as FilthyFloor thoughts with a
	/// positive counter.
	/// </summary>
	public int GetPatientAlertThoughtsCount (ThoughtType thoughtType)
	{
		if (this.AllThoughts.ContainsKey (thoughtType)) {
			int count = 0;
			for (int i = 0; i < this.AllThoughts [thoughtType].Count; i++) {
				if (this.AllThoughts [thoughtType] [i].ShouldShowAlert ()) {
					count++;
				}
			}
			return count;
		}
			
		return 0;
	}

	/// <summary>
	/// Sums the alerting thoughts over every type; AllThoughts must exist.
	/// </summary>
	public int GetTotalAlertThoughtCount ()
	{
		int count = 0;
		foreach (ThoughtType type in this.AllThoughts.Keys) {
			for (int i = 0; i < this.AllThoughts [type].Count; i++) {
				if (this.AllThoughts [type] [i].ShouldShowAlert ()) {
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// The item becomes the new thought's LinkedItem and is ignored when the report is merged.
	/// Example: a FilthyFloor thought exists at cell A and another report arrives at a cell within
	/// the grouping distance. No thought is created, and the counter of A goes from 1 to 2.
	/// </summary>
	public void AddThought (GridCell cell, ThoughtType thoughtType, GridItem item = null)
	{
		// Disable Ambient thoughts while visiting.
		if (GameStateManager.IsVisitingHospital) {
			return;
		}

		if (!initialized) {
			Init ();
		}

		// When the report is rejected, the nearest thought of the same type by GridDistance
		// absorbs it; if there is none, the report is dropped.
		if (!ShouldAddThought (thoughtType, cell)) {
			var existingThought = GetNearestPatientThought (cell, thoughtType);
			if (existingThought == null) {
				return;
			}
			existingThought.ThoughtCounter++;
			return;
		}

		var thought = new PatientThought (cell, thoughtType, item);
		// The first thought of a type creates that type's list.
		if (this.AllThoughts.ContainsKey (thoughtType)) {
			this.AllThoughts [thoughtType].Add (thought);
			numberOfThoughts++;
		} else {
			this.AllThoughts [thoughtType] = new List<PatientThought> () { thought };
			numberOfThoughts++;
		}
	}

	/// <summary>
	/// List.Remove matches by PatientThought.Equals, so a different instance with the same cell,
	/// type and linked item removes the stored thought. The advisor panel is refreshed except in
	/// testing mode.
	/// </summary>
	public void RemoveThought (PatientThought thought)
	{
		if (!initialized) {
			Init ();
		}

		if (thought == null || thought.Cell == null) {
			return;
		}

		if (this.AllThoughts.ContainsKey (thought.ThoughtType)) {
			this.AllThoughts [thought.ThoughtType].Remove (thought);
			numberOfThoughts--;

			if (!GalvoviaSettings.IsTesting) {
				UIController.Instance.AdvisorUIController.Refresh ();
			}
		}
	}

	/// <summary>
	/// Empties the existing AllThoughts rather than replacing it, so initialized stays true.
	/// </summary>
	public void ClearThoughts ()
	{
		if (this.AllThoughts != null) {
			AllThoughts.Clear ();
		}
		this.numberOfThoughts = 0;
	}

	/// <summary>
	/// A null cell or item filter matches every thought, so calling with only a type clears all
	/// thoughts of that type. The loop runs backwards because RemoveThought shrinks this same live
	/// list; a forward loop would skip the element after each removal.
	/// </summary>
	public void RemoveThoughtsOfType (ThoughtType thoughtType, GridCell cell = null, GridItem item = null)
	{
		if (this.AllThoughts != null && this.AllThoughts.ContainsKey (thoughtType)) {
			var thoughts = this.GetPatientThoughtsOfType (thoughtType);
			for (int i = thoughts.Count - 1; i >= 0; i--) {
				bool remove = true;
				PatientThought thought = thoughts [i];
				if (thought == null) {
					this.RemoveThought (thought);
					continue;
				}
				if (cell != null && !thought.Cell.Equals (cell)) {
					remove = false;
				}
				if (item != null && !thought.LinkedItem.Equals (item)) {
					remove = false;
				}
				if (remove) {
					this.RemoveThought (thought);
				}
			}
		}
	}

	/// <summary>
	/// Removes thoughts whose cell lies within the given GridDistance of centerCell, boundary
	/// included: with distance 5, a thought at distance 5 is removed and one at 6 stays. The loop
	/// runs backwards for the same reason as in RemoveThoughtsOfType.
	/// </summary>
	private void RemoveNearbyThoughtsOfType (ThoughtType thoughtType, GridCell centerCell, int distance)
	{
		if (centerCell == null) {
			return;
		}
		var thoughts = this.GetPatientThoughtsOfType (thoughtType);
		if (thoughts == null) {
			return;
		}
		for (int i = thoughts.Count - 1; i >= 0; i--) {
			PatientThought thought = thoughts [i];
			if (thought == null) {
				this.RemoveThought (thought);
				continue;
			}
			GridCell thoughtCell = thought.Cell;
			var gd = thoughtCell.GridDistance (centerCell);
			if (gd <= distance) {
				this.RemoveThought (thought);
			}
		}
	}

	/// <summary>
	/// Doctor thoughts are linked to their room, so they are matched against the room as the item.
	/// </summary>
	public void RoomDoctorReplaced (Room room)
	{
		if (room == null) {
			return;
		}
		if (this.AllThoughts == null || this.AllThoughts.Count == 0) {
			return;
		}

		RemoveThoughtsOfType (ThoughtType.BadDoctor, item: room);
		RemoveThoughtsOfType (ThoughtType.NiceDoctor, item: room);
		RemoveThoughtsOfType (ThoughtType.UnkindDoctor, item: room);
	}

	/// <summary>
	/// Only thoughts recorded at exactly this cell are removed; cleaning a cell whose report was
	/// merged into a thought at another cell leaves that thought in place.
	/// </summary>
	public void CellCleaned (GridCell cell)
	{
		if (cell == null) {
			return;
		}
		if (this.AllThoughts == null || this.AllThoughts.Count == 0) {
			return;
		}
		this.RemoveThoughtsOfType (ThoughtType.FilthyFloor, cell: cell);
		this.RemoveThoughtsOfType (ThoughtType.BeautifulHospital, cell: cell);
	}

	/// <summary>
	/// Dispatches on the item's runtime kind; items that are not benches, vending machines, toilets
	/// or cafes clear nothing.
	/// </summary>
	public void GridItemPlaced (GridItem item)
	{
		if (item == null) {
			return;
		}
		if (item is Prop) {
			var prop = item as Prop;
			if (prop.IsBench) {
				BenchPlaced (prop);				
			} else if (prop.IsVendingMachine) {
				VendingMachinePlaced (prop);
			}
		} else if (item is Room) {
			var room = item as Room;
			if (room.RoomType == RoomType.Toilet) {
				ToiletPlaced (room);
			} else if (room.RoomType == RoomType.Cafe) {
				CafePlaced (room);
			}
		}
	}

	/// <summary>
	/// A bench counts for a room when its interaction cell lies in the room's reachable
	/// neighbourhood from PathManager. Every such room loses its NoBench and BadSeating thoughts. A
	/// bench without an interaction cell clears nothing.
	/// </summary>
	public void BenchPlaced (Prop prop)
	{
		if (prop == null || prop.CurrentInteractionCell == null) {
			return;
		}

		for (int i = 0; i < RoomManager.PlacedRooms.Count; i++) {
			Room room = RoomManager.PlacedRooms [i];
			if (room == null) {
				continue;
			}
			var roomCells = PathManager.Instance.GetRoomReachableNeighbourhood (room);
			if (roomCells != null && roomCells.Contains (prop.CurrentInteractionCell)) {
				RemoveThoughtsOfType (ThoughtType.NoBench, item: room);
				RemoveThoughtsOfType (ThoughtType.BadSeating, item: room);
			}
		}
	}

	/// <summary>
	/// Only NoDrink thoughts are cleared, within MaxNeedPropSeekDistance of the machine's
	/// interaction cell; RemoveNearbyThoughtsOfType returns early if that cell is null.
	/// </summary>
	public void VendingMachinePlaced (Prop prop)
	{
		if (prop == null) {
			return;
		}
		RemoveNearbyThoughtsOfType (ThoughtType.NoDrink, prop.CurrentInteractionCell, GalvoviaSettings.MaxNeedPropSeekDistance);
	}

	/// <summary>
	/// The distance is measured from the room's exit cell.
	/// </summary>
	public void ToiletPlaced (Room toilet)
	{
		if (toilet == null) {
			return;
		}
		RemoveNearbyThoughtsOfType (ThoughtType.NoToilet, toilet.RoomExit, GalvoviaSettings.MaxNeedPropSeekDistance);
	}

	public void CafePlaced (Room cafe)
	{
		if (cafe == null) {
			return;
		}
		RemoveNearbyThoughtsOfType (ThoughtType.NoCafe, cafe.RoomExit, GalvoviaSettings.MaxNeedPropSeekDistance);	
	}

	/// <summary>
	/// Decides whether a report becomes a new thought, and a null cell is always rejected. Need
	/// types and FilthyFloor are grouped by distance. Every other type is rejected only when a
	/// thought of that type already sits on the same cell.
	/// </summary>
	public bool ShouldAddThought (ThoughtType thoughtType, GridCell cell)
	{
		if (cell == null) {
			return false;
		}

		switch (thoughtType) {
		case ThoughtType.NoToilet:
		case ThoughtType.NoSnacks:
		case ThoughtType.NoDrink:
		case ThoughtType.NoCoffee:
		case ThoughtType.NoCafe:
		case ThoughtType.FilthyFloor:
			return ShouldAddGroupedThought (cell, thoughtType);
		default:
			break;
		}

		var sameThoughts = this.GetPatientThoughtsOfType (thoughtType);
		if (sameThoughts == null) {
			return true;
		}

		for (int i = 0; i < sameThoughts.Count; i++) {
			if (sameThoughts [i] == null) {
				continue;
			}
			if (sameThoughts [i].Cell.Equals (cell)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The nearest thought is picked by GridDistance, but this check uses EuclideanDistance,
	/// strictly below ThoughtBubbleGroupsDistance. Example: with a grouping distance of 4, a
	/// nearest thought 3.5 away blocks the new one, while one exactly 4 away lets it through.
	/// </summary>
	private bool ShouldAddGroupedThought (GridCell cell, ThoughtType thoughtType)
	{
		if (cell == null) {
			return false;
		}

		var otherSourceCell = this.GetNearestThoughtCell (cell, thoughtType);
		if (otherSourceCell == null) {
			return true;
		}

		var euclideanDistanceToOtherSource = otherSourceCell.EuclideanDistance (cell);
		if (euclideanDistanceToOtherSource < GalvoviaSettings.ThoughtBubbleGroupsDistance) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the cell of the thought chosen by GetNearestPatientThought, or null if there is
	/// none.
	/// </summary>
	public GridCell GetNearestThoughtCell (GridCell source, ThoughtType thoughtType)
	{
		var nearestThought = GetNearestPatientThought (source, thoughtType);
		if (nearestThought != null) {
			return nearestThought.Cell;
		}
		return null;
	}

	/// <summary>
	/// Scans the type's list in order. Distances start from a 100000 sentinel, and the strict
	/// comparison keeps the earliest entry on ties. Null entries are skipped.
	/// </summary>
	public PatientThought GetNearestPatientThought (GridCell source, ThoughtType thoughtType)
	{
		if (this.AllThoughts == null || this.AllThoughts.Count == 0) {
			return null;
		}

		PatientThought nearest = null;
		var nearestDistance = 100000f;
		var sameThoughts = this.GetPatientThoughtsOfType (thoughtType);
		if (sameThoughts == null) {
			return null;
		}

		for (int i = 0; i < sameThoughts.Count; i++) {
			PatientThought tho = sameThoughts [i];
			if (tho == null) {
				continue;
			}
			var gd = tho.Cell.GridDistance (source);
			if (gd < nearestDistance) {
				nearestDistance = gd;
				nearest = tho;
			}
		}
		if (nearest == null) {
			return null;
		}

		return nearest;
	}
}
