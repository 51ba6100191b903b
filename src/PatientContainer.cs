/*
 * Converts a patient between its live object and a JSON record: illness, health, needs, room and
 * queue position, treatment timing, blocker, special-illness data and VIP data. The Patient
 * constructor splits saving into base, special and VIP parts, and InitPerson mirrors them on load.
 * The parameterless constructor, used by Json.NET and for new patients, fills empty lists and
 * rolls random health and happiness, which saved values then overwrite. CreatePatientFromContainer
 * builds the patient, registers it, and for server data calls InitPatientState to put it back in
 * queues, treatment slots or out of the hospital.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

public class PatientContainer : PersonContainer
{
	[JsonProperty("illness_type")]
	public IllnessType IllnessType;
	[JsonProperty("health")]
	public int Health;
	[JsonProperty("visited_rooms")]
	public List<RoomType> VisitedRooms;
	[JsonProperty("patient_class")]
	public PatientClass PatientClass;
	[JsonProperty("patient_subclass")]
	public PatientSubClass PatientSubClass;
	[JsonProperty("queue_position", NullValueHandling = NullValueHandling.Ignore)]
	public int? QueuePosition;
	[JsonProperty("treatment_end_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long TreatmentEndTime;
	[JsonProperty("state")]
	public Patient.PatientState PatientState;
	[JsonProperty("blocker_type", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public int PatientBlockerType;
	[JsonProperty("level_admitted")]
	public int LevelAdmitted;
	[JsonProperty("difficulty", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public int Difficulty;
	[JsonProperty("col_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public int CollectionTime;
	[JsonProperty("patient_thoughts", NullValueHandling = NullValueHandling.Ignore)]
	public List<ThoughtType> PatientThoughts;
	[JsonProperty("needs")]
	public List<int> PatientNeeds;
	[JsonProperty("needs_sated")]
	public List<int> SatedNeeds;
	[JsonProperty("leave_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long HospitalLeaveTime;
	[JsonProperty("special_symptoms", NullValueHandling = NullValueHandling.Ignore)]
	public List<SpecialSymptomType> SpecialSymptoms;
	[JsonProperty("received_treatments", NullValueHandling = NullValueHandling.Ignore)]
	public List<TreatmentType> TreatmentsReceived;
	[JsonProperty("cured", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool IsCuredSuccessfully = false;
	[JsonProperty("current_treatment", NullValueHandling = NullValueHandling.Ignore)]
	public TreatmentType? CurrentTreatment;
	[JsonProperty("vip_data", NullValueHandling = NullValueHandling.Ignore)]
	public PatientVipDataContainer VipData;

	[JsonConstructor]
	public PatientContainer()
	{
		Init();
	}

	public PatientContainer(Patient patient) : base(patient)
	{
		if (patient == null) return;

		SaveBasePatientData(patient);
		SaveSpecialPatientData(patient);
		SaveVipPatientData(patient);
	}

	void SaveBasePatientData(Patient patient)
	{
		IllnessType = patient.Illness.IllnessType;
		Health = (int)patient.Health;

		VisitedRooms = new List<RoomType>(patient.VisitedRooms);
		int roomIndex = 0;
		foreach (RoomType type in patient.VisitedRooms)
		{
			VisitedRooms[roomIndex] = type;
			roomIndex++;
		}

		if (patient.PatientThoughts != null)
		{
			PatientThoughts = new List<ThoughtType>(patient.PatientThoughts.Count);
			for (int i = 0; i < patient.PatientThoughts.Count; i++)
			{
				PatientThoughts.Add(patient.PatientThoughts[i]);
			}
		}

		PatientNeeds = new List<int>();
		SatedNeeds = new List<int>();
		foreach (PatientNeedType type in EnumUtil.GetValues<PatientNeedType>())
		{
			bool needIsSated = patient.IsNeedSated(type);
			if (needIsSated)
			{
				bool isSuccessfullyCured = patient.IsNeedSatedSuccessfully(type);
				if (isSuccessfullyCured)
					SatedNeeds.Add((int)type);
				else
					SatedNeeds.Add(-(int)type);
			}

			PatientNeeds.Add((int)patient.NeedController.NeedValue(type));
		}

		PatientClass = patient.PatientClass;
		PatientSubClass = patient.PatientSubClass;
		PatientState = patient.CurrentPatientState;

		// Queue position is saved only when the patient is queued and has a target room.
		if (patient.CurrentTargetRoom != null && patient.CurrentPatientState == Patient.PatientState.Queued)
		{
			int queuePos = patient.CurrentTargetRoom.PersonQueue.IndexOf(patient);
			QueuePosition = queuePos;
		}
		else QueuePosition = null;

		if (patient.CurrentTargetRoom != null && patient.CurrentRoomSlot != null)
		{
			// Saving starts a treatment timer on a slot that has none, using the room's total
			// treatment time, so the live slot gets a timer as a side effect.
			if (patient.CurrentRoomSlot.SlotTimer == null)
			{
				DateTime treatmentEndTime = TimeManager.GetFutureDateTime((float)patient.CurrentTargetRoom.GetTotalTreatmentTime());
				patient.CurrentRoomSlot.InitSlotTimer(treatmentEndTime);
			}
			TreatmentEndTime = TimeManager.DateTimeToUnixTimeStamp(patient.CurrentRoomSlot.SlotTimer.EndTime);
		}

		if (patient.CurrentBlocker != null)
		{
			PatientBlockerType = (int)patient.CurrentBlocker.GetBlockerType();
		}
		else PatientBlockerType = (int)BlockerType.None;

		LevelAdmitted = patient.LevelAdmitted;

		Difficulty = patient.Difficulty;
	}

	void SaveSpecialPatientData(Patient patient)
	{
		// Special-illness data is saved only for patients whose illness is special.
		if (patient == null || !patient.IsIllnessSpecial) return;

		if (patient.HospitalLeaveTime != null) HospitalLeaveTime = TimeManager.DateTimeToUnixTimeStamp(patient.HospitalLeaveTime.EndTime);

		if (patient.IsCuredSuccessfully) IsCuredSuccessfully = true;

		if (patient.SpecialSymptoms != null)
		{
			SpecialSymptoms = new List<SpecialSymptomType>();
			for (int i = 0; i < patient.SpecialSymptoms.Count; i++)
			{
				SpecialSymptoms.Add(patient.SpecialSymptoms[i]);
			}
		}
		else SpecialSymptoms = null;

		if (patient.TreatmentsReceived != null)
		{
			TreatmentsReceived = new List<TreatmentType>();
			for (int i = 0; i < patient.TreatmentsReceived.Count; i++)
			{
				TreatmentsReceived.Add(patient.TreatmentsReceived[i]);
			}
		}
		else TreatmentsReceived = null;

		CurrentTreatment = null;
		if (patient.CurrentTreatment != TreatmentType.None) CurrentTreatment = patient.CurrentTreatment;
	}

	void SaveVipPatientData(Patient patient)
	{
		if (patient == null || patient.VipData == null) return;

		VipData = new PatientVipDataContainer(patient.VipData);
	}

	public void Init()
	{
		if (PatientThoughts == null) PatientThoughts = new List<ThoughtType>();
		if (PatientNeeds == null) PatientNeeds = new List<int>();
		if (SpecialSymptoms == null) SpecialSymptoms = new List<SpecialSymptomType>();
		if (VisitedRooms == null) VisitedRooms = new List<RoomType>();
		if (TreatmentsReceived == null) TreatmentsReceived = new List<TreatmentType>();

		PatientState = Patient.PatientState.AwaitingAdmission;

		// 0 means unset, so the player's current level is used.
		if (LevelAdmitted == 0)
			LevelAdmitted = PlayerProfile.CurrentPlayer.Level;

		SetInitialHealth();

		SetInitialHappiness();
	}

	public void SetInitialHealth()
	{
		float initialHealth = 0f;
		// With illness-defined health, health is the illness's average plus a random deviation,
		// halved for VIPs: average 60 with deviation 10 gives 50 to 70, or 25 to 35 for a VIP.
		// Otherwise it falls in the global min-to-max range.
		if (GalvoviaSettings.IllnessDefinedInitialHealth && IllnessType != IllnessType.None)
		{
			float totalDeviation = GalvoviaSettings.IllnessInitialHealthDeviation;

			Illness illness = IllnessManager.GetIllnessByType(IllnessType);
			// An unknown illness returns early and leaves Health as it was.
			if (illness == null) return;
			float avgHealth = illness.AverageStartingHealth;

			initialHealth = avgHealth + UnityEngine.Random.Range(-totalDeviation, totalDeviation);

			if (PatientClass == PatientClass.Vip) initialHealth /= 2;
		}
		else
		{
			initialHealth = UnityEngine.Random.Range(GalvoviaSettings.MinPatientInitialHealth, GalvoviaSettings.MaxPatientInitialHealth);
		}

		Health = (int)initialHealth;
	}

	void SetInitialHappiness()
	{
		//For the sake of leveling up in the beginning of the game
		if (PlayerProfile.CurrentPlayer.Level <= GalvoviaSettings.MaxPlayerLevelForCertainCure)
		{
			// For early player levels, happiness is fixed at 90% of the maximum, for example 90 of
			// 100, with no random spread.
			Happiness = (int)(GalvoviaSettings.MaxPatientHappiness * 0.9f);
			return;
		}

		float initialHappiness = GalvoviaSettings.InitialPatientHappiness;
		float initialHappinessDeviation = GalvoviaSettings.InitialPatientHappinessDeviation;
		float finalHappiness = initialHappiness + UnityEngine.Random.Range(-initialHappinessDeviation, initialHappinessDeviation);
		Happiness = (int)finalHappiness;
	}

	public Patient CreatePatientFromContainer(bool loadedFromServer = false)
	{
		Patient patient = PersonManager.NewPatient(this);
		InitPerson(patient);

		PersonManager.AddPatient(patient);

		//Have to do this after the patient has been added to the queue, to avoid errors
		if (loadedFromServer)
			InitPatientState(patient);

		return patient;
	}

	public override void InitPerson(Person person)
	{
		base.InitPerson(person);

		if (person == null) return;
		Patient patient = person as Patient;
		if (patient == null) return;

		InitBasePatientData(patient);
		InitSpecialPatient(patient);
		InitVipPatient(patient);

		patient.ModelController.ReplaceModelMaterial();
	}

	void InitBasePatientData(Patient patient)
	{
		patient.Health = Health;
		patient.PatientClass = PatientClass;
		patient.PatientSubClass = PatientSubClass;
		patient.Illness = IllnessManager.GetIllnessByType(IllnessType);
		patient.LevelAdmitted = LevelAdmitted;
		patient.Difficulty = Difficulty;
		patient.IsCuredSuccessfully = IsCuredSuccessfully;

		// Needs are initialised before saved values and sated flags are applied on top.
		patient.InitNeeds();

		if (patient.IsWalkerGrandma())
		{
			patient.MovementSpeed = GalvoviaSettings.GrandmaMovementSpeed;
		}
		else if (patient.IsWheelchairGrandpa())
		{
			patient.MovementSpeed = GalvoviaSettings.GrandpaMovementSpeed;
		}

		if (PatientThoughts != null && PatientThoughts.Count > 0)
		{
			for (int i = 0; i < PatientThoughts.Count; i++)
				patient.PatientThoughts.Add(PatientThoughts[i]);
		}

		if (PatientNeeds != null && PatientNeeds.Count > 0)
		{
			for (int i = 0; i < PatientNeeds.Count; i++)
			{
				PatientNeedType need = (PatientNeedType)i;
				int value = PatientNeeds[i];
				patient.SetNeedValue(need, value);
			}
		}
		if (SatedNeeds != null && SatedNeeds.Count > 0)
		{
			for (int i = 0; i < SatedNeeds.Count; i++)
			{
				int enumVal = Math.Abs(SatedNeeds[i]);
				PatientNeedType need = (PatientNeedType)enumVal;

				bool wasSatedSuccessfully = SatedNeeds[i] > 0;

				// Needs are re-sated with the success flag given by the saved sign; the first need
				// type, 0, has no sign and comes back unsuccessful.
				patient.SateNeed(need, wasSatedSuccessfully);
			}
		}

		if (VisitedRooms != null)
			patient.VisitedRooms = new HashSet<RoomType>(VisitedRooms, new RoomTypeComparer());
		else
			patient.VisitedRooms = new HashSet<RoomType>(new RoomTypeComparer());

		patient.CurrentPatientState = PatientState;

		// Only the random item dialog and tutorial dialog blockers are restored; the random dialog
		// is chosen again rather than restored as saved.
		if (PatientBlockerType != (int)BlockerType.None && PatientBlockerType > (int)BlockerType.None)
		{
			BlockerType blockerType = (BlockerType)PatientBlockerType;

			if (blockerType == BlockerType.RandomItemDialog)
			{
				PatientDialogBlocker blocker = PatientDialogBlocker.GetRandomDialog(this);
				PatientBlockerManager.Instance.BlockPatient(patient, blocker);
			}
			else if (blockerType == BlockerType.TutorialDialog)
			{
				PatientBlockerManager.Instance.BlockPatientFromBlockerType(patient, blockerType);
			}
		}
	}

	void InitSpecialPatient(Patient patient)
	{
		if (patient == null || !patient.IsIllnessSpecial) return;

		// The leave timer restarts from now and runs to the saved end time.
		patient.HospitalLeaveTime = new TimeObject(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(HospitalLeaveTime));

		patient.SpecialSymptoms = new List<SpecialSymptomType>();
		if (SpecialSymptoms != null && !SpecialSymptoms.IsEmpty())
		{
			for (int i = 0; i < SpecialSymptoms.Count; i++)
			{
				// Symptoms and treatments are filtered through validity checks, so codes that no
				// longer exist are dropped on load.
				if (SpecialSymptomManager.IsSymptomValid((int)SpecialSymptoms[i]))
					patient.SpecialSymptoms.Add(SpecialSymptoms[i]);
			}
		}

		if (TreatmentsReceived != null)
		{
			patient.TreatmentsReceived = new List<TreatmentType>();
			for (int i = 0; i < TreatmentsReceived.Count; i++)
			{
				if (TreatmentManager.IsTreatmentCodeValid((int)TreatmentsReceived[i]))
					patient.TreatmentsReceived.Add(TreatmentsReceived[i]);
			}
		}

		patient.CurrentTreatment = CurrentTreatment == null ? TreatmentType.None : CurrentTreatment.GetValueOrDefault();
	}

	void InitVipPatient(Patient patient)
	{
		if (VipData == null || patient == null) return;

		// Saved VIP numbers are copied onto the patient's VIP data before rewards are generated.
		VipData.InitVipData(patient.VipData);
		patient.VipData.GenerateRewards();
	}

	public void InitPatientState(Patient patient)
	{
		if (patient == null) return;

		// Cured-idle-1 and awaiting-admission patients are left as they are; leaving, cured-idle-2
		// and any state not listed here send the patient out of the hospital.
		switch (patient.CurrentPatientState)
		{
			case Patient.PatientState.AwaitingAdmission:
				break;
			case Patient.PatientState.CuredIdle1:
				break;
			case Patient.PatientState.Leaving:
			case Patient.PatientState.CuredIdle2:
				patient.LeftTheHospital();
				break;
			case Patient.PatientState.Waiting:
			case Patient.PatientState.Blocked:
				if (patient.CurrentTargetProp != null)
				{
					patient.GoToProp(patient.CurrentTargetProp);
				}
				break;
			case Patient.PatientState.RoomInteracting:
				if (patient.CurrentTargetRoom != null)
				{
					patient.CurrentCell = patient.CurrentTargetRoom.PatientTargetCell;
					patient.CurrentPersonState = Person.PersonState.RoomInteracting;
					patient.PositionModelForRoomInteraction();
					// A free slot is claimed, treatment begins, and its timer is set to the saved
					// end time, not a fresh duration.
					RoomTreatmentSlot roomSlot = patient.CurrentTargetRoom.NextAvailableSlot();
					patient.CurrentRoomSlot = roomSlot;
					if (roomSlot != null)
					{
						roomSlot.InitSlot(patient);
						roomSlot.BeginTreatment();

						DateTime treatmentEndTime = TimeManager.UnixTimeStampToDateTime(TreatmentEndTime);
						roomSlot.InitSlotTimer(treatmentEndTime);
					}
				}
				else
				{
					// A patient that was interacting with no room falls back to waiting and idle.
					UnityEngine.Debug.LogError("Patient " + patient.GetName() + " is interacting with room, but they don't have a room!");
					patient.CurrentPatientState = Patient.PatientState.Waiting;
					patient.CurrentPersonState = Person.PersonState.Idle;
				}
				break;
			case Patient.PatientState.Queued:

				bool isPropTarget = false;
				if (patient.CurrentTargetProp != null)
				{
					isPropTarget = true;
					// Queueable props take the patient at the saved position; other props are
					// walked to instead.
					if (patient.CurrentTargetProp.IsQueueable)
					{
						patient.CurrentTargetProp.EnqueuePerson(patient, QueuePosition.GetValueOrDefault());
						patient.WaitNearCurrentProp();
					}
					else
					{
						patient.GoToProp(patient.CurrentTargetProp);
					}
				}
				if (patient.CurrentTargetRoom != null)
				{
					patient.CurrentTargetRoom.EnqueuePerson(patient, QueuePosition.GetValueOrDefault());
					// Patients in both a prop queue and a room queue wait near the prop, not the
					// room.
					if (!isPropTarget) patient.WaitNearCurrentRoom();
				}
				break;
			default:
				patient.LeftTheHospital();
				break;
		}
	}

	public override UnityEngine.Sprite GetPortrait()
	{
		return PersonManager.GetPatientPortrait(PatientSubClass, IllnessType);
	}
}
