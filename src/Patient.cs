using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A patient from admission to leaving: walks in, queues at the reception and at each room its
/// illness needs, is treated, and leaves cured or not. Health and happiness drop while waiting;
/// needs send the patient to vending machines and toilets. Special patients are diagnosed by hand
/// (manual cure); VIPs keep extra journey data.
/// </summary>
public class Patient : Person
{
    public enum PatientState
    {
        AwaitingAdmission,
        Waiting,
        Queued,
        RoomInteracting,
        Blocked,
        Leaving,
        CuredIdle1,
        CuredIdle2
    }

    /// <summary>
    /// The patient's needs (drinks, toilet): a value from 0 to 100 that drops over time, and
    /// whether the need was already met during the visit.
    /// </summary>
    public class PatientNeed
    {
        public PatientNeedType NeedType;
        public float Value = MaxNeedValue;
        public bool IsSated;
        public bool IsSatedSuccessfully;

        public PatientNeed(PatientNeedType needType)
        {
            NeedType = needType;
        }

        public void SateNeed(bool success)
        {
            IsSated = true;
            IsSatedSuccessfully = success;
            Value = MaxNeedValue;
        }

        public void UnsateNeed()
        {
            IsSated = false;
            IsSatedSuccessfully = false;
        }
    }

    public class PatientNeedController
    {
        public Dictionary<PatientNeedType, PatientNeed> PatientNeeds = new Dictionary<PatientNeedType, PatientNeed>();

        public PatientNeedController()
        {
            foreach (PatientNeedType type in EnumUtil.GetValues<PatientNeedType>())
            {
                PatientNeeds[type] = new PatientNeed(type);
            }
        }

        public float NeedValue(PatientNeedType type)
        {
            PatientNeed need;
            return PatientNeeds.TryGetValue(type, out need) ? need.Value : MaxNeedValue;
        }
    }

    public const float MaxNeedValue = 100f;
    /// <summary>
    /// Below this value an unmet need sends the patient looking for a vending machine or toilet.
    /// </summary>
    public const float NeedSeekThreshold = 30f;
    /// <summary>
    /// Need points lost per second: a full need runs out in three minutes.
    /// </summary>
    public const float NeedDecayPerSecond = MaxNeedValue / 180f;

    public PatientState CurrentPatientState = PatientState.AwaitingAdmission;
    public Illness Illness;
    public PatientClass PatientClass;
    public PatientSubClass PatientSubClass;
    public int LevelAdmitted;
    public int Difficulty;
    public HashSet<RoomType> VisitedRooms = new HashSet<RoomType>(new RoomTypeComparer());
    public List<ThoughtType> PatientThoughts = new List<ThoughtType>();
    private PatientBlocker currentBlocker;

    /// <summary>
    /// A new blocker replaces the one that holds the patient (held for a room, then by a dialog):
    /// the old block is lifted first, so the blocked list names the patient once.
    /// </summary>
    public PatientBlocker CurrentBlocker
    {
        get { return currentBlocker; }
        set
        {
            if (value != null && currentBlocker != null)
            {
                PatientBlockerManager.Instance.BlockedPatients.Remove(this);
            }
            currentBlocker = value;
        }
    }
    public PatientNeedController NeedController = new PatientNeedController();
    public bool IsCuredSuccessfully;
    public bool IsAngrilyLeaving;
    public bool SpecialPatientFinished;
    /// <summary>
    /// Special patients must be diagnosed before this timer runs out.
    /// </summary>
    public TimeObject HospitalLeaveTime;
    /// <summary>
    /// Special symptoms found so far (the first one is known on arrival).
    /// </summary>
    public List<SpecialSymptomType> SpecialSymptoms = new List<SpecialSymptomType>();
    public List<TreatmentType> TreatmentsReceived = new List<TreatmentType>();
    /// <summary>
    /// The last examination whose results have not been shown yet.
    /// </summary>
    public TreatmentType CurrentTreatment = TreatmentType.None;
    public PatientVipData VipData;

    private float health;
    private bool cureDecided;
    private bool dialogChecked;
    private bool resultsGranted;
    private TreatmentType pendingTreatment = TreatmentType.None;
    private IllnessType diagnosedIllness = IllnessType.None;
    private Room needRoom;
    private float curedIdleTimer;
    private float happinessLossTimer;
    private float healthLossTimer;
    private float waitTimer;

    protected override PersonType GetPersonType()
    {
        return PersonType.Patient;
    }

    #region Properties

    public float Health
    {
        get { return health; }
        set { health = Mathf.Clamp(value, GalvoviaSettings.MinPatientHealth, MaxHealth); }
    }

    public float MaxHealth
    {
        get { return GalvoviaSettings.MaxPatientHealth; }
    }

    public override float MaxHappiness
    {
        get { return GalvoviaSettings.MaxPatientHappiness; }
    }

    public bool IsIllnessSpecial
    {
        get { return Illness != null && (Illness.IllnessClass == IllnessClass.Special || IllnessManager.IsIllnessTypeSpecial(Illness.IllnessType)); }
    }

    public bool IsCured()
    {
        return cureDecided;
    }

    /// <summary>
    /// A special patient counts as cured once diagnosed.
    /// </summary>
    public bool IsSpecialCured()
    {
        return diagnosedIllness != IllnessType.None || SpecialPatientFinished;
    }

    public bool IsWalkerGrandma()
    {
        PatientModelType model = GetModelType();
        return model == PatientModelType.WalkerGrandma || model == PatientModelType.WalkerGrandmaBun;
    }

    public bool IsWheelchairGrandpa()
    {
        PatientModelType model = GetModelType();
        return model == PatientModelType.WheelchairGrandpa || model == PatientModelType.WheelchairGrandpaGlassesHair || model == PatientModelType.WheelchairGrandpaShortHair;
    }

    private PatientModelType GetModelType()
    {
        if (Illness != null && ResourceOptions.GetIllnessResourcesFolderName(Illness.IllnessType) != null)
        {
            return ResourceOptions.GetIllnessModelType(Illness.IllnessType);
        }
        return ResourceOptions.GetSubclassModelType(PatientSubClass);
    }

    #endregion

    #region Needs

    public void InitNeeds()
    {
        NeedController = new PatientNeedController();
        foreach (PatientNeed need in NeedController.PatientNeeds.Values)
        {
            if (GalvoviaSettings.AllNeedsStartSated)
            {
                need.SateNeed(true);
            }
            else
            {
                need.Value = Random.Range(NeedSeekThreshold + 10f, MaxNeedValue);
            }
        }
    }

    public void SetNeedValue(PatientNeedType needType, int value)
    {
        UpdateNeed(needType, value);
    }

    public void UpdateNeed(PatientNeedType needType, float value)
    {
        PatientNeed need;
        if (NeedController.PatientNeeds.TryGetValue(needType, out need))
        {
            need.Value = Mathf.Clamp(value, 0f, MaxNeedValue);
        }
    }

    /// <summary>
    /// The need is dealt with for this visit; met, it cheers the patient up.
    /// </summary>
    public void SateNeed(PatientNeedType needType, bool success)
    {
        PatientNeed need;
        if (NeedController.PatientNeeds.TryGetValue(needType, out need))
        {
            need.SateNeed(success);
            if (success)
            {
                Happiness += GalvoviaSettings.MetNeedHappinessBonus;
            }
        }
    }

    public bool IsNeedSated(PatientNeedType needType)
    {
        PatientNeed need;
        return NeedController.PatientNeeds.TryGetValue(needType, out need) && need.IsSated;
    }

    public bool IsNeedSatedSuccessfully(PatientNeedType needType)
    {
        PatientNeed need;
        return NeedController.PatientNeeds.TryGetValue(needType, out need) && need.IsSated && need.IsSatedSuccessfully;
    }

    /// <summary>
    /// Needs drop while queued; a low unmet need sends the patient (not near the head of the queue)
    /// to a vending machine or toilet, or leaves a complaint when there is none.
    /// </summary>
    private void NeedsStep()
    {
        foreach (PatientNeed need in NeedController.PatientNeeds.Values)
        {
            if (!need.IsSated)
            {
                need.Value = Mathf.Max(0f, need.Value - NeedDecayPerSecond * UpdateDeltaTime);
            }
        }
        if (CurrentPatientState != PatientState.Queued || CurrentRoomSlot != null || CurrentTargetProp != null || needRoom != null || CurrentTargetRoom == null)
        {
            return;
        }
        bool farInQueue = CurrentTargetRoom.GetPersonQueuePosition(this) >= GalvoviaSettings.MaxQueuePositionForNeeds;
        foreach (PatientNeed need in NeedController.PatientNeeds.Values)
        {
            // Near the head of the queue only an urgent need makes the patient go.
            if (!need.IsSated && need.Value < NeedSeekThreshold && (farInQueue || need.Value <= 0f))
            {
                SeekNeed(need.NeedType);
                return;
            }
        }
    }

    private void SeekNeed(PatientNeedType needType)
    {
        if (needType == PatientNeedType.Drinks)
        {
            Prop machine = FindClosestProp(p => p.IsVendingMachine && p.HasQueueRoom(), GalvoviaSettings.MaxNeedPropSeekDistance);
            if (machine != null)
            {
                AddPatientThought(ThoughtType.GoingToDrinks);
                GoToProp(machine);
            }
            else
            {
                SateNeed(needType, false);
                AddPatientThought(ThoughtType.NoDrink);
            }
        }
        else if (needType == PatientNeedType.Toilet)
        {
            Room toilet = null;
            List<Room> toilets = RoomManager.GetPlacedRoomsOfType(RoomType.Toilet);
            for (int i = 0; toilets != null && i < toilets.Count; i++)
            {
                if (toilets[i].IsRoomActive && toilets[i].RoomExit != null && (toilet == null || CurrentCell.GridDistance(toilets[i].RoomExit) < CurrentCell.GridDistance(toilet.RoomExit)))
                {
                    toilet = toilets[i];
                }
            }
            if (toilet != null)
            {
                AddPatientThought(ThoughtType.GoingToToilet);
                needRoom = toilet;
                CurrentDestination = toilet.RoomExit;
            }
            else
            {
                SateNeed(needType, false);
                AddPatientThought(ThoughtType.NoToilet);
            }
        }
    }

    private Prop FindClosestProp(System.Predicate<Prop> match, int maxDistance)
    {
        Prop closest = null;
        int closestDistance = int.MaxValue;
        for (int i = 0; i < PropManager.PlacedProps.Count; i++)
        {
            Prop prop = PropManager.PlacedProps[i];
            GridCell cell = prop.CurrentInteractionCell;
            if (cell == null || CurrentCell == null || !match(prop))
            {
                continue;
            }
            int distance = CurrentCell.GridDistance(cell);
            if ((maxDistance < 0 || distance <= maxDistance) && distance < closestDistance)
            {
                closest = prop;
                closestDistance = distance;
            }
        }
        return closest;
    }

    #endregion

    #region Steps

    public override void UpdateStep(float deltaTime)
    {
        // The guided tutorial holds the patients still on the frame that introduces them.
        if (!TutorialActionManager.CanPatientsMove())
        {
            return;
        }
        base.UpdateStep(deltaTime);
        if (CurrentPatientState == PatientState.Leaving || CurrentPatientState == PatientState.AwaitingAdmission)
        {
            return;
        }

        if (CurrentPersonState == PersonState.RoomInteracting && CurrentRoomSlot != null)
        {
            CurrentPatientState = PatientState.RoomInteracting;
        }
        // Called into a room: a need trip is dropped.
        if (CurrentRoomSlot != null && (CurrentTargetProp != null || needRoom != null))
        {
            needRoom = null;
            FinishPropInteraction();
            CurrentDestination = CurrentTargetRoom != null ? CurrentTargetRoom.PatientTargetCell : null;
        }

        if (!cureDecided && (CurrentPatientState == PatientState.CuredIdle1 || CurrentPatientState == PatientState.CuredIdle2 || CurrentBlocker is PatientDialogBlocker))
        {
            // A loaded patient who had finished the rooms.
            cureDecided = true;
            dialogChecked = true;
            // A dialog patient's answer settles the visit.
            if (!IsIllnessSpecial && !IsCuredSuccessfully && !(CurrentBlocker is PatientDialogBlocker))
            {
                IsCuredSuccessfully = RollCure();
            }
        }
        if (CurrentPatientState == PatientState.CuredIdle1 || CurrentPatientState == PatientState.CuredIdle2)
        {
            CuredIdleStep();
            return;
        }

        if (IsIllnessSpecial && !IsCured() && CheckRemainingPatientTime())
        {
            return;
        }

        if (CurrentPatientState != PatientState.RoomInteracting && !IsCured())
        {
            StatLossStep();
        }
        NeedsStep();
    }

    protected override void IdleStep()
    {
        // Waiting patients stroll a little around the place they wait at.
        if (CurrentPatientState != PatientState.Waiting && CurrentPatientState != PatientState.Queued && CurrentPatientState != PatientState.Blocked)
        {
            return;
        }
        if (CurrentRoomSlot != null || CurrentTargetProp != null || needRoom != null)
        {
            return;
        }
        waitTimer -= UpdateDeltaTime;
        if (waitTimer > 0f)
        {
            return;
        }
        waitTimer = GalvoviaSettings.PatientQueueWanderingInterval * Random.Range(1f, 3f);
        if (CurrentTargetRoom != null)
        {
            WaitNearCurrentRoom();
        }
        else
        {
            WaitInsideHospital();
        }
    }

    /// <summary>
    /// Happiness drops at the interval of the patient's subclass (unless an active timed booster
    /// blocks it, and a happiness booster raises it) and health at the illness's; too little
    /// happiness makes the patient leave angrily, no health kills them.
    /// </summary>
    private void StatLossStep()
    {
        if (!GalvoviaSettings.PatientStatLossOverTime || IsIllnessSpecial)
        {
            return;
        }

        happinessLossTimer += UpdateDeltaTime;
        float happinessInterval = PlayerStatsManager.CalculatePatientHappinessLossInterval(PatientSubClass);
        if (happinessInterval > 0f && happinessLossTimer >= happinessInterval)
        {
            happinessLossTimer = 0f;
            // An active timed happiness booster gives back its share of the maximum happiness each step.
            bool lossBlocked = HospitalGlobalEffects.Instance.PatientHappinessLossBlocked;
            Happiness -= (lossBlocked ? 0f : GalvoviaSettings.HappinessLossAmount) - HospitalGlobalEffects.Instance.PatientHappinessBoost * MaxHappiness;
            if (!lossBlocked && Happiness < GalvoviaSettings.UnhappyPatientThreshold && PatientClass != PatientClass.Vip)
            {
                IsAngrilyLeaving = true;
                LeaveHospital();
                return;
            }
        }

        if (Illness != null && Illness.HealthLossInterval > 0f)
        {
            healthLossTimer += UpdateDeltaTime;
            float healthInterval = PlayerStatsManager.CalculatePatientHealthLossInterval(Illness.HealthLossInterval);
            if (healthLossTimer >= healthInterval)
            {
                healthLossTimer = 0f;
                float loss = Illness.HealthLossAmount;
                if (CurrentCell != null)
                {
                    loss *= 1f - CurrentCell.HealthLossModifier / 100f;
                }
                // An active timed health booster gives back its share of the maximum health each step.
                Health -= loss - HospitalGlobalEffects.Instance.PatientHealthBoost * MaxHealth;
                if (Health <= GalvoviaSettings.MinPatientHealth && GalvoviaSettings.PatientDeath)
                {
                    Die();
                }
            }
        }
    }

    private void Die()
    {
        PlayerStatsManager.PatientDied(this);
        FilthManager.CreateDeathFilth(CurrentCell);
        if (GalvoviaSettings.ReputationLossAllowed)
        {
            PlayerProfile.CurrentPlayer.ReceiveReputation(GalvoviaSettings.PatientDeathRepLoss);
        }
        if (!GameStateManager.IsSimulatingTime && HospitalAlertManager.Instance != null)
        {
            HospitalAlertManager.Instance.AddPatientDiedAlert();
        }
        Debug.Log("Patient died: " + GetDebugDesc());
        resultsGranted = true;
        LeaveHospital();
        LeftTheHospital();
    }

    private void CuredIdleStep()
    {
        curedIdleTimer -= UpdateDeltaTime;
        if (curedIdleTimer > 0f)
        {
            return;
        }
        if (CurrentPatientState == PatientState.CuredIdle1)
        {
            CurrentPatientState = PatientState.CuredIdle2;
            curedIdleTimer = GalvoviaSettings.CuredIdleStep2Duration;
        }
        else
        {
            LeaveHospital();
        }
    }

    /// <summary>
    /// True once a special patient's time in the hospital is up; the patient then leaves uncured.
    /// </summary>
    public bool CheckRemainingPatientTime()
    {
        if (HospitalLeaveTime == null || !HospitalLeaveTime.HasFinished)
        {
            return false;
        }
        if (CurrentPatientState != PatientState.Leaving && !IsCured())
        {
            LeaveHospital();
        }
        return true;
    }

    public override void CellWalkedOver(GridCell cell)
    {
        if (cell == null)
        {
            return;
        }
        if (VipData != null)
        {
            VipData.CellWalkedOver(cell);
        }
        if (GameStateManager.IsSimulatingTime)
        {
            return;
        }
        TutorialActionManager.PatientMoved(this, cell.Position);
        if (cell.IsReallyFilthy && CurrentPatientState != PatientState.Leaving)
        {
            TutorialActionManager.PatientWalkedOverFilth(this);
            AddPatientThought(ThoughtType.FilthyFloor);
        }
        else if (cell.CanGetFilthy && Random.value < GalvoviaSettings.PatientWalkFilthChance)
        {
            cell.Filth += GalvoviaSettings.PatientWalkFilthAmount;
        }
    }

    #endregion

    #region Hospital

    /// <summary>
    /// The patient appears at the entrance and heads for the first room (or waits, for special
    /// patients).
    /// </summary>
    public void EnterHospital()
    {
        CurrentCell = Hospital.Instance.HospitalEntrance;
        CurrentPatientState = PatientState.Waiting;
        PlayerStatsManager.PatientAdmitted(this);
        if (!GameStateManager.IsSimulatingTime)
        {
            IllnessManager.PatientEnteredHospital(this);
            TutorialActionManager.PatientEnteredHospital(this);
        }
        if (IsIllnessSpecial)
        {
            if (HospitalLeaveTime == null || HospitalLeaveTime.HasFinished)
            {
                HospitalLeaveTime = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(GalvoviaSettings.TimeToCureSpecialPatients));
            }
            SpecialIllness special = Illness as SpecialIllness;
            if (special != null && SpecialSymptoms.Count == 0 && special.SpecialSymptoms.Count > 0)
            {
                SpecialSymptoms.Add(special.GetInitialSymptom());
            }
        }
        TryToEnqueueForTreatment();
    }

    /// <summary>
    /// Picks the next room the patient needs and queues there (the least busy active room of the
    /// type). With no working room of that type the patient is blocked until one opens. Special
    /// patients wait to be examined; a patient with every room visited is done.
    /// </summary>
    public bool TryToEnqueueForTreatment()
    {
        if (CurrentPatientState == PatientState.Leaving || IsCured())
        {
            return false;
        }

        RoomType nextRoom = GetNextRoomType();
        if (nextRoom == RoomType.None)
        {
            if (IsIllnessSpecial)
            {
                // Undiagnosed, the patient waits for the manual cure; a diagnosed illness that
                // needs no treatment room ends the visit at once.
                if (diagnosedIllness == IllnessType.None)
                {
                    WaitForManualCure();
                    return false;
                }
                SpecialPatientFinished = true;
            }
            AllRoomsVisited();
            return false;
        }

        Room best = GetBestRoomOfType(nextRoom);
        if (best != null && EnqueueAtRoom(best))
        {
            return true;
        }
        CurrentTargetRoom = null;
        PatientBlockerManager.Instance.BlockPatientSpecificRoom(this, nextRoom);
        WaitInsideHospital();
        return false;
    }

    private RoomType GetNextRoomType()
    {
        if (IsIllnessSpecial)
        {
            if (diagnosedIllness == IllnessType.None)
            {
                return RoomType.None;
            }
            Illness diagnosed = IllnessManager.GetIllnessByType(diagnosedIllness);
            RoomType treatmentRoom = diagnosed != null ? diagnosed.TreatmentRoomType : RoomType.None;
            return VisitedRooms.Contains(treatmentRoom) ? RoomType.None : treatmentRoom;
        }
        if (!VisitedRooms.Contains(RoomType.Reception) && RoomManager.GetPlacedRoomsCount(RoomType.Reception) > 0)
        {
            return RoomType.Reception;
        }
        if (Illness != null)
        {
            for (int i = 0; i < Illness.RoomsToVisit.Count; i++)
            {
                if (!VisitedRooms.Contains(Illness.RoomsToVisit[i]))
                {
                    return Illness.RoomsToVisit[i];
                }
            }
        }
        return RoomType.None;
    }

    public static Room GetBestRoomOfType(RoomType roomType)
    {
        Room best = null;
        List<Room> rooms = RoomManager.GetPlacedRoomsOfType(roomType);
        for (int i = 0; rooms != null && i < rooms.Count; i++)
        {
            Room room = rooms[i];
            if (!room.IsRoomActive || !room.HasQueueRoom())
            {
                continue;
            }
            if (best == null || room.PersonQueue.Count < best.PersonQueue.Count)
            {
                best = room;
            }
        }
        return best;
    }

    /// <summary>
    /// Joins the room's queue and waits near it until called in.
    /// </summary>
    public bool EnqueueAtRoom(Room room)
    {
        if (room == null || CurrentPatientState == PatientState.Leaving)
        {
            return false;
        }
        if (CurrentTargetRoom != null && CurrentTargetRoom != room)
        {
            CurrentTargetRoom.DequeuePerson(this);
        }
        if (!room.PersonQueue.Contains(this))
        {
            if (!room.CanEnqueuePerson(this))
            {
                return false;
            }
            room.EnqueuePerson(this);
        }
        RemoveBlocker();
        CurrentTargetRoom = room;
        CurrentPatientState = PatientState.Queued;
        if (room.PersonQueue.Count > GalvoviaSettings.MaxQueuePositionForMedicalRooms && room.RoomType != RoomType.Reception)
        {
            AddPatientThought(ThoughtType.LongQueue);
        }
        WaitNearCurrentRoom();
        return true;
    }

    private void RemoveBlocker()
    {
        if (CurrentBlocker != null || CurrentPatientState == PatientState.Blocked)
        {
            CurrentBlocker = null;
            PatientBlockerManager.Instance.BlockedPatients.Remove(this);
        }
    }

    private void WaitForManualCure()
    {
        if (CurrentPatientState != PatientState.Blocked)
        {
            CurrentTargetRoom = null;
            PatientBlockerManager.Instance.BlockPatientSpecial(this);
        }
        WaitInsideHospital();
    }

    /// <summary>
    /// Walks to a free cell near the target room (or to the door when none is known).
    /// </summary>
    public void WaitNearCurrentRoom()
    {
        if (CurrentTargetRoom == null)
        {
            WaitInsideHospital();
            return;
        }
        if (CurrentRoomSlot != null)
        {
            CurrentDestination = CurrentTargetRoom.PatientTargetCell;
            return;
        }
        List<GridCell> cells = PathManager.Instance.GetRoomReachableNeighbourhood(CurrentTargetRoom);
        GridCell cell = cells != null && cells.Count > 0 ? cells.Choose() : CurrentTargetRoom.RoomExit;
        if (cell != null)
        {
            CurrentDestination = cell;
        }
    }

    /// <summary>
    /// Waits near the target prop (a vending machine queue) until the prop calls the patient.
    /// </summary>
    public void WaitNearCurrentProp()
    {
        Prop prop = CurrentTargetProp;
        if (prop == null || prop.CurrentInteractionCell == null)
        {
            CurrentTargetProp = null;
            WaitInsideHospital();
            return;
        }
        if (prop.InteractingPerson == this)
        {
            CurrentDestination = prop.CurrentInteractionCell;
            return;
        }
        List<GridCell> cells = AStarPathfinder.ReachableNeighbourhood(prop.CurrentInteractionCell, GalvoviaSettings.PatientPropWaitDistance);
        cells.Remove(prop.CurrentInteractionCell);
        cells.RemoveAll(c => c.IsRoomOwned);
        if (cells.Count > 0)
        {
            CurrentDestination = cells.Choose();
        }
    }

    /// <summary>
    /// Goes on waiting near the room the patient queues for, or anywhere close by in the hall.
    /// </summary>
    public void WaitInsideHospital()
    {
        if (CurrentTargetRoom != null && CurrentPatientState == PatientState.Queued)
        {
            WaitNearCurrentRoom();
            return;
        }
        GridCell origin = CurrentCell != null ? CurrentCell : Hospital.Instance.HospitalEntrance;
        if (origin == null)
        {
            return;
        }
        List<GridCell> cells = AStarPathfinder.ReachableNeighbourhood(origin, GalvoviaSettings.PatientRoomWaitDistance);
        cells.RemoveAll(c => c.IsRoomOwned || c.IsOutside);
        if (cells.Count > 0)
        {
            CurrentDestination = cells.Choose();
        }
    }

    public override void GoToProp(Prop prop)
    {
        if (prop == null)
        {
            return;
        }
        CurrentTargetProp = prop;
        isInteractingWithProp = false;
        if (prop.IsQueueable)
        {
            prop.EnqueuePerson(this);
            WaitNearCurrentProp();
        }
        else if (prop.CurrentInteractionCell != null)
        {
            CurrentDestination = prop.CurrentInteractionCell;
        }
    }

    /// <summary>
    /// The prop has served the patient: a vending machine cheers the patient by its happiness on use
    /// and meets the drinks need. The patient goes back to waiting.
    /// </summary>
    public override void FinishPropInteraction()
    {
        Prop prop = CurrentTargetProp;
        base.FinishPropInteraction();
        if (prop == null || CurrentPatientState == PatientState.Leaving)
        {
            return;
        }
        if (prop.IsVendingMachine && CurrentCell == prop.CurrentInteractionCell)
        {
            int expected = PlayerReputationManager.GetPlayerReputationLevel(PlayerProfile.CurrentPlayer.Reputation).GetExpectedNeedQuality(PatientNeedType.Drinks);
            bool success = prop.ModelVariation + 1 >= expected;
            Happiness += PropDefinition.GetPropHappinessOnUseValue(prop.PropType, prop.ModelVariation);
            SateNeed(PatientNeedType.Drinks, success);
            AddPatientThought(success ? ThoughtType.Drink : ThoughtType.NoDrink, prop);
        }
        if (CurrentRoomSlot == null)
        {
            WaitInsideHospital();
        }
    }

    public override void ArrivedAtDestination()
    {
        if (CurrentPatientState == PatientState.Leaving)
        {
            if (CurrentCell == Hospital.Instance.HospitalEntrance)
            {
                LeftTheHospital();
            }
            return;
        }
        if (needRoom != null && CurrentRoomSlot == null)
        {
            // The toilet visit itself: the need is met at the door.
            needRoom = null;
            SateNeed(PatientNeedType.Toilet, true);
            AddPatientThought(ThoughtType.Toilet);
            WaitInsideHospital();
            return;
        }
        if (CurrentTargetProp != null && CurrentCell == CurrentTargetProp.CurrentInteractionCell)
        {
            isInteractingWithProp = true;
        }
    }

    public override void RemakePath()
    {
        base.RemakePath();
        if (CurrentPatientState == PatientState.Leaving)
        {
            CurrentDestination = Hospital.Instance.HospitalEntrance;
        }
        else if (CurrentRoomSlot != null && CurrentTargetRoom != null)
        {
            CurrentDestination = CurrentTargetRoom.PatientTargetCell;
        }
        else if (CurrentDestination != null)
        {
            CurrentDestination = CurrentDestination;
        }
    }

    #endregion

    #region Treatment

    /// <summary>
    /// A treatment at a room is over: the room's doctor and equipment change health and happiness,
    /// the room counts as visited and the patient moves on to the next room.
    /// </summary>
    public void TreatedAtRoom(RoomType roomType)
    {
        Room room = CurrentTargetRoom != null && CurrentTargetRoom.RoomType == roomType ? CurrentTargetRoom : null;
        if (room != null)
        {
            room.DequeuePerson(this);
            ApplyRoomEffects(room);
        }
        VisitedRooms.Add(roomType);
        CurrentTargetRoom = null;
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson == this)
        {
            CurrentRoomSlot.ClearSlot();
        }
        CurrentRoomSlot = null;
        CurrentPersonState = PersonState.Idle;
        CurrentPatientState = PatientState.Waiting;
        if (CurrentCell != null && CurrentCell.IsRoomOwned && room != null && room.RoomExit != null)
        {
            CurrentCell = room.RoomExit;
        }

        if (IsIllnessSpecial)
        {
            if (pendingTreatment != TreatmentType.None)
            {
                TreatmentType treatment = pendingTreatment;
                pendingTreatment = TreatmentType.None;
                VisitedRooms.Remove(roomType);
                TreatmentManager.ApplyTreatmentToPatient(treatment, this);
                CurrentTreatment = treatment;
            }
        }
        TryToEnqueueForTreatment();
    }

    private void ApplyRoomEffects(Room room)
    {
        float healthGain = room.GetTotalTreatmentHealthBonus();
        float happinessGain = room.GetTotalTreatmentHappinessBonus();
        Doctor doctor = room.CurrentDoctor;
        if (doctor != null && !IsIllnessSpecial)
        {
            healthGain += doctor.SkillCheck();
            int charisma = doctor.CharismaCheck();
            if (PlayerProfile.CurrentPlayer.Level >= GalvoviaSettings.MinPlayerLevelForDoctorThoughts)
            {
                if (charisma > 0)
                {
                    AddPatientThought(ThoughtType.NiceDoctor, room);
                }
                else if (charisma < 0)
                {
                    AddPatientThought(charisma < -1 ? ThoughtType.BadDoctor : ThoughtType.UnkindDoctor, room);
                }
            }
        }
        Health += healthGain;
        Happiness += happinessGain;
    }

    /// <summary>
    /// A special patient is sent to the room of an examination chosen in the manual cure; the
    /// results are applied when the examination is done.
    /// </summary>
    public bool EnqueueForSpecialTreatment(TreatmentType treatment, Room room)
    {
        if (room == null || treatment == TreatmentType.None || CurrentPatientState == PatientState.Leaving)
        {
            return false;
        }
        if (!EnqueueAtRoom(room))
        {
            return false;
        }
        pendingTreatment = treatment;
        return true;
    }

    /// <summary>
    /// The player's diagnosis of a special patient: right or wrong, the patient goes on to the
    /// treatment room of the chosen illness and then leaves; only the right one cures.
    /// </summary>
    public bool Diagnose(IllnessType illnessType)
    {
        bool correct = Illness != null && Illness.IllnessType == illnessType;
        diagnosedIllness = illnessType;
        IsCuredSuccessfully = correct;
        if (!correct)
        {
            AddPatientThought(ThoughtType.WrongSpecialIllness);
        }
        RemoveBlocker();
        CurrentPatientState = PatientState.Waiting;
        TryToEnqueueForTreatment();
        return correct;
    }

    /// <summary>
    /// Every needed room is done: a dialog may hold the patient, whose answer then settles the
    /// visit; otherwise the result is settled (special patients by their diagnosis, others by a
    /// cure roll on their health), then the patient rests a moment and leaves.
    /// </summary>
    public void AllRoomsVisited()
    {
        if (CurrentPatientState == PatientState.Leaving)
        {
            return;
        }
        bool rollCure = !cureDecided && !IsIllnessSpecial;
        cureDecided = true;
        if (!dialogChecked)
        {
            dialogChecked = true;
            if (PatientBlockerManager.Instance.CheckBlockPatient(this))
            {
                CurrentTargetRoom = null;
                WaitInsideHospital();
                return;
            }
        }
        if (rollCure)
        {
            IsCuredSuccessfully = RollCure();
        }
        CurrentTargetRoom = null;
        CurrentPatientState = PatientState.CuredIdle1;
        curedIdleTimer = GalvoviaSettings.CuredIdleStepDuration;
        CurrentDestination = null;
    }

    /// <summary>
    /// Health share plus a bonus that shrinks with the player's level; the first levels always
    /// cure.
    /// </summary>
    private bool RollCure()
    {
        int level = PlayerProfile.CurrentPlayer.Level;
        if (level <= GalvoviaSettings.MaxPlayerLevelForCertainCure)
        {
            return true;
        }
        float bonus = Mathf.Max(GalvoviaSettings.MinCureChanceBonus, GalvoviaSettings.MaxCureChanceBonus - level * GalvoviaSettings.CureChanceBonussLossPerLevel);
        float chance = Health / MaxHealth + bonus;
        return Random.value < chance;
    }

    #endregion

    #region Blocking

    public bool CanUnblock()
    {
        return CurrentBlocker != null && CurrentBlocker.CanUnblock(this);
    }

    public bool TryToUnblock()
    {
        if (CurrentBlocker == null)
        {
            return true;
        }
        if (!CurrentBlocker.Unblock(this))
        {
            return false;
        }
        CurrentBlocker = null;
        if (CurrentPatientState == PatientState.Blocked)
        {
            CurrentPatientState = PatientState.Waiting;
            TryToEnqueueForTreatment();
        }
        return true;
    }

    #endregion

    #region Leaving

    /// <summary>
    /// Gives up every queue and walks to the entrance.
    /// </summary>
    public void LeaveHospital()
    {
        if (CurrentPatientState == PatientState.Leaving)
        {
            return;
        }
        if (CurrentTargetRoom != null)
        {
            CurrentTargetRoom.DequeuePerson(this);
        }
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson == this)
        {
            CurrentRoomSlot.ClearSlot();
        }
        CurrentRoomSlot = null;
        CurrentTargetRoom = null;
        needRoom = null;
        base.FinishPropInteraction();
        if (CurrentBlocker != null || PatientBlockerManager.Instance.BlockedPatients.Contains(this))
        {
            CurrentBlocker = null;
            PatientBlockerManager.Instance.BlockedPatients.Remove(this);
        }
        if (!cureDecided)
        {
            IsCuredSuccessfully = false;
        }
        CurrentPatientState = PatientState.Leaving;
        CurrentPersonState = PersonState.Idle;
        GridCell entrance = Hospital.Instance != null ? Hospital.Instance.HospitalEntrance : null;
        if (entrance == null || CurrentCell == entrance)
        {
            LeftTheHospital();
            return;
        }
        CurrentDestination = entrance;
    }

    /// <summary>
    /// The patient is gone: the visit's results are granted and the patient is removed.
    /// </summary>
    public override void LeftTheHospital()
    {
        CurrentPatientState = PatientState.Leaving;
        CurrentBlocker = null;
        PatientBlockerManager.Instance.BlockedPatients.Remove(this);
        DeletePerson();
        PatientCommentManager.Instance.RemovePatientComment(this);
        GrantVisitResults();
    }

    private void GrantVisitResults()
    {
        if (resultsGranted)
        {
            return;
        }
        resultsGranted = true;
        bool success = cureDecided && IsCuredSuccessfully && !IsAngrilyLeaving && (IsIllnessSpecial || Health > GalvoviaSettings.MinPatientHealth);
        IsCuredSuccessfully = success;
        cureDecided = true;
        PlayerStatsManager.PatientCured(this, success);
        if (!success)
        {
            if (GalvoviaSettings.ReputationLossAllowed)
            {
                PlayerProfile.CurrentPlayer.ReceiveReputation(-GalvoviaSettings.HappyCuredPatientRepReward);
            }
            return;
        }

        int level = PlayerProfile.CurrentPlayer.Level;
        int exp;
        int money = 0;
        float repMultiplier = 1f;
        if (PatientClass == PatientClass.Vip)
        {
            exp = (int)(GalvoviaSettings.BaseVipPatientExpReward + level * GalvoviaSettings.VipPatientExpRewardPlayerLevelMod);
            money = (int)(GalvoviaSettings.BaseVipPatientMoneyReward + level * GalvoviaSettings.VipPatientMoneyRewardPlayerLevelMod);
            repMultiplier = GalvoviaSettings.VipPatientReputationRewardMultiplier;
        }
        else if (IsIllnessSpecial)
        {
            exp = (int)(GalvoviaSettings.BaseSpecialPatientExpReward + level * GalvoviaSettings.SpecialPatientExpRewardPlayerLevelMod);
            money = (int)(GalvoviaSettings.BaseSpecialPatientMoneyReward + level * GalvoviaSettings.SpecialPatientMoneyRewardPlayerLevelMod);
            repMultiplier = GalvoviaSettings.SpecialPatientReputationRewardMultiplier;
        }
        else
        {
            exp = (int)(GalvoviaSettings.BaseRegularPatientExpReward + level * GalvoviaSettings.RegularPatientExpRewardPlayerLevelMod);
        }
        PlayerProfile.CurrentPlayer.ReceiveExp(exp);
        if (money > 0)
        {
            PlayerProfile.CurrentPlayer.ReceiveMoney(money);
        }
        if (Happiness >= GalvoviaSettings.HappyPatientThreshold || IsIllnessSpecial || PatientClass == PatientClass.Vip)
        {
            PlayerProfile.CurrentPlayer.ReceiveReputation((int)(GalvoviaSettings.HappyCuredPatientRepReward * repMultiplier));
        }

        if (GameStateManager.IsVisitingHospital)
        {
            return;
        }
        CityEventManager.PatientCured(this);
        if (GiftManager.Instance != null)
        {
            GiftManager.Instance.PatientCured(this);
        }
        if (!GameStateManager.IsSimulatingTime)
        {
            TutorialActionManager.PatientCured(this);
        }
    }

    protected override void Unregister()
    {
        PersonManager.RemovePatient(this);
    }

    #endregion

    #region Thoughts and info

    /// <summary>
    /// The patient thinks about something: happiness changes by the thought's amount, the thought is
    /// recorded for the hospital and may show in a bubble.
    /// </summary>
    public void AddPatientThought(ThoughtType thoughtType, GridItem linkedItem = null)
    {
        if (thoughtType == ThoughtType.None)
        {
            return;
        }
        if (!GalvoviaSettings.MultipleSameThoughtsAllowed && PatientThoughts.Contains(thoughtType))
        {
            return;
        }
        PatientThoughts.Add(thoughtType);
        PatientThoughtManager.PatientThoughtDefinition definition = PatientThoughtManager.GetPatientThought(thoughtType);
        Happiness += definition.HappinessModifier;
        if (PatientThoughtManager.Instance.AllThoughts == null)
        {
            // Nothing else starts the hospital's thought record.
            PatientThoughtManager.Instance.Init();
        }
        if (CurrentCell != null && PatientThoughtManager.Instance.ShouldAddThought(thoughtType, CurrentCell))
        {
            PatientThoughtManager.Instance.AddThought(CurrentCell, thoughtType, linkedItem);
        }
        if (GameStateManager.IsSimulatingTime)
        {
            return;
        }
        if (PersonUIController != null && (!GalvoviaSettings.OnlyShowNegativeThoughtBubbles || !definition.IsPositive))
        {
            PersonUIController.ShowThoughtBubble(definition.IsPositive, PatientThoughtManager.GetSpriteForThought(thoughtType));
        }
        PatientCommentManager.Instance.SetPatientThoughtComment(this, thoughtType);
    }

    public override Sprite GetPortrait()
    {
        return PersonManager.GetPatientPortrait(PatientSubClass, Illness != null ? Illness.IllnessType : IllnessType.None);
    }

    public override string GetShortDescription()
    {
        switch (CurrentPatientState)
        {
            case PatientState.Queued:
                if (CurrentTargetRoom != null)
                {
                    return string.Format(LocalizationManager.GetText("PATIENT_STATUS_WAITING_FOR_TEXT"), RoomDefinition.GetRoomName(CurrentTargetRoom.RoomType));
                }
                return LocalizationManager.GetText("PATIENT_STATUS_WAITING_TEXT");
            case PatientState.RoomInteracting:
                if (CurrentTargetRoom != null)
                {
                    return string.Format(LocalizationManager.GetText("PATIENT_STATUS_IN_ROOM_TEXT"), RoomDefinition.GetRoomName(CurrentTargetRoom.RoomType));
                }
                return LocalizationManager.GetText("PATIENT_STATUS_IN_TREATMENT_TEXT");
            case PatientState.Blocked:
                return CurrentBlocker != null ? CurrentBlocker.GetReason(this) : LocalizationManager.GetText("PATIENT_STATUS_BLOCKED_TEXT");
            case PatientState.Leaving:
                if (IsAngrilyLeaving)
                {
                    return LocalizationManager.GetText("PATIENT_STATUS_LEAVING_ANGRY_TEXT");
                }
                return LocalizationManager.GetText(IsCuredSuccessfully ? "PATIENT_STATUS_LEAVING_CURED_TEXT" : "PATIENT_STATUS_LEAVING_TEXT");
            case PatientState.CuredIdle1:
            case PatientState.CuredIdle2:
                return LocalizationManager.GetText(IsCuredSuccessfully ? "PATIENT_STATUS_CURED_TEXT" : "PATIENT_STATUS_NOT_CURED_TEXT");
            default:
                return LocalizationManager.GetText("PATIENT_STATUS_WAITING_TEXT");
        }
    }

    /// <summary>
    /// The status with markup: blockers give their rich reason, special patients their time left.
    /// </summary>
    public string GetRichDescription()
    {
        if (CurrentPatientState == PatientState.Blocked && CurrentBlocker != null)
        {
            return CurrentBlocker.GetRichReason(this);
        }
        string description = GetShortDescription();
        if (IsIllnessSpecial && HospitalLeaveTime != null && !IsCured() && CurrentPatientState != PatientState.Leaving)
        {
            description += " " + UIUtil.GetColoredText(Constants.HexColorYellow, StringUtil.GetTimeString(HospitalLeaveTime.TimeRemaining));
        }
        return description;
    }

    public override string GetDebugDesc()
    {
        return base.GetDebugDesc() + ", " + (Illness != null ? Illness.IllnessType.ToString() : "no illness") + ", state " + CurrentPatientState
            + ", health " + Health + ", happiness " + Happiness;
    }

    #endregion
}
