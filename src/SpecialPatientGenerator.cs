using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Special patients (ambulance) and VIPs (helicopter), one generator per class. The city map offers
/// waiting patients; sending a free vehicle for one brings them in after the collection time. The
/// ambulance also fetches city patient groups.
/// </summary>
public class SpecialPatientGenerator
{
    private static Dictionary<PatientClass, SpecialPatientGenerator> generators = new Dictionary<PatientClass, SpecialPatientGenerator>();

    public PatientClass GeneratorType;

    private List<AmbulanceSlot> ambulanceSlots = new List<AmbulanceSlot>();
    private List<PatientContainer> specialPatients = new List<PatientContainer>();
    private float newPatientTimer;

    public SpecialPatientGenerator(PatientClass generatorType)
    {
        GeneratorType = generatorType;
    }

    public static SpecialPatientGenerator GetGenerator(PatientClass generatorType)
    {
        SpecialPatientGenerator generator;
        if (!generators.TryGetValue(generatorType, out generator))
        {
            generator = new SpecialPatientGenerator(generatorType);
            generators[generatorType] = generator;
        }
        return generator;
    }

    /// <summary>
    /// A hospital is loaded into empty generators: its save adds back its vehicles and patients.
    /// </summary>
    public static void Clear()
    {
        generators.Clear();
    }

    #region Unlocking

    private int UnlockLevel
    {
        get { return GeneratorType == PatientClass.Vip ? GalvoviaSettings.HelicopterUnlockLevel : GalvoviaSettings.AmbulanceUnlockLevel; }
    }

    private int MaxSlots
    {
        get { return GeneratorType == PatientClass.Vip ? 1 : GalvoviaSettings.MaxAmbulanceSlots; }
    }

    private int MaxOffered
    {
        get { return GeneratorType == PatientClass.Vip ? 1 : GalvoviaSettings.MaxSpecialPatientsOffered; }
    }

    public bool IsGeneratorLocked()
    {
        return PlayerProfile.CurrentPlayer == null || PlayerProfile.CurrentPlayer.Level < UnlockLevel;
    }

    /// <summary>
    /// The first vehicle comes free with the unlock, and patients are offered at once.
    /// </summary>
    private void Unlock()
    {
        if (ambulanceSlots.Count == 0)
        {
            AddAmbulanceSlot(new AmbulanceSlot(GeneratorType));
        }
        FillSpecialPatients();
    }

    /// <summary>
    /// The manual cure lesson comes with the ambulance, when it is the next tutorial due.
    /// </summary>
    public static void AmbulanceBecameUnlocked()
    {
        SpecialPatientGenerator generator = GetGenerator(PatientClass.Special);
        generator.Unlock();
        if (TutorialManager.Instance.CurrentTutorialIndex == TutorialManager.ManualCureTutorial && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            // The lesson examines its patient with the tutorial's treatment, so the patient has
            // an illness with the symptom it looks for.
            SpecialSymptomType symptom = TreatmentManager.GetTreatmentExaminedSymptoms(TutorialManager.ManualCureTutorialTreatmentType)[0];
            List<IllnessType> illnesses = IllnessManager.SpecialIllnesses.FindAll(type => ((SpecialIllness)IllnessManager.GetIllnessByType(type)).HasSymptom(symptom));
            generator.StartTutorialWithPatient(TutorialManager.ManualCureTutorial, PatientGenerator.CreatePatientContainer(illnesses.Choose(), PatientClass.Special));
        }
    }

    /// <summary>
    /// The VIP lesson comes with the helicopter until it has been played.
    /// </summary>
    public static void HelicopterBecameUnlocked()
    {
        SpecialPatientGenerator generator = GetGenerator(PatientClass.Vip);
        generator.Unlock();
        if (!TutorialManager.Instance.IsVipTutorialCompleted() && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            generator.StartTutorialWithPatient(TutorialManager.VipTutorial, generator.GetSpecialPatient(0));
        }
    }

    /// <summary>
    /// The lesson shows a patient of the class in the hospital: the first vehicle brings the
    /// patient in at once, and the lesson starts.
    /// </summary>
    private void StartTutorialWithPatient(int tutorial, PatientContainer container)
    {
        AmbulanceSlot slot = GetAmbulanceSlot(0);
        if (slot == null || !slot.IsAvailable || container == null)
        {
            return;
        }
        specialPatients.Remove(container);
        slot.SendForPatient(container, 0);
        slot.ReturnWithPatient();
        TutorialManager.Instance.StartTutorial(tutorial);
    }

    /// <summary>
    /// Each further ambulance costs the base price times the ambulances already owned.
    /// </summary>
    public int GetAmbulanceSlotUnlockCost()
    {
        return GalvoviaSettings.AmbulanceSlotBasePrice * Mathf.Max(1, GetGenerator(PatientClass.Special).GetAmbulanceSlotsCount());
    }

    /// <summary>
    /// Buys another vehicle with diamonds; returns the diamonds spent (0 when nothing was bought).
    /// </summary>
    public int TryUnlockNewSlot()
    {
        if (IsGeneratorLocked() || ambulanceSlots.Count >= MaxSlots)
        {
            return 0;
        }
        int cost = GetAmbulanceSlotUnlockCost();
        if (!PlayerProfile.CurrentPlayer.Pay(cost, Currency.Premium))
        {
            return 0;
        }
        AddAmbulanceSlot(new AmbulanceSlot(GeneratorType));
        return cost;
    }

    #endregion

    #region Slots and offered patients

    public void AddAmbulanceSlot(AmbulanceSlot slot)
    {
        if (slot != null && !ambulanceSlots.Contains(slot))
        {
            ambulanceSlots.Add(slot);
        }
    }

    public AmbulanceSlot GetAmbulanceSlot(int index)
    {
        return index >= 0 && index < ambulanceSlots.Count ? ambulanceSlots[index] : null;
    }

    public int GetAmbulanceSlotsCount()
    {
        return ambulanceSlots.Count;
    }

    public bool AvailableSlots()
    {
        return GetAvailableSlot() != null;
    }

    private AmbulanceSlot GetAvailableSlot()
    {
        return ambulanceSlots.Find(slot => slot.IsAvailable);
    }

    public void AddSpecialPatient(PatientContainer container)
    {
        if (container != null && !specialPatients.Contains(container))
        {
            specialPatients.Add(container);
        }
    }

    public PatientContainer GetSpecialPatient(int index)
    {
        return index >= 0 && index < specialPatients.Count ? specialPatients[index] : null;
    }

    public int GetSpecialPatientsCount()
    {
        return specialPatients.Count;
    }

    /// <summary>
    /// A new patient of the generator's class waiting in the city: a special illness for the
    /// ambulance, a treatable illness for the helicopter.
    /// </summary>
    public PatientContainer CreateNewSpecialPatient()
    {
        IllnessType illness = IllnessManager.GetCustomIllnessForClass(GeneratorType);
        return PatientGenerator.CreatePatientContainer(illness, GeneratorType);
    }

    private void FillSpecialPatients()
    {
        while (specialPatients.Count < MaxOffered)
        {
            AddSpecialPatient(CreateNewSpecialPatient());
        }
    }

    /// <summary>
    /// Seconds a vehicle needs to bring the patient in.
    /// </summary>
    public static int GetPatientCollectionTime(PatientContainer container)
    {
        if (container != null && container.PatientClass == PatientClass.Vip)
        {
            return GalvoviaSettings.VipPatientRequestTime;
        }
        return GalvoviaSettings.SpecialPatientRequestTime;
    }

    /// <summary>
    /// A vehicle is free and the hospital still has room for another patient of the class.
    /// </summary>
    public bool CanSendSpecialRequest()
    {
        if (IsGeneratorLocked() || !AvailableSlots())
        {
            return false;
        }
        int inHospital = GeneratorType == PatientClass.Vip ? PersonManager.VipPatientCount : PersonManager.SpecialPatientCount;
        int max = GeneratorType == PatientClass.Vip ? GalvoviaSettings.MaxVipPatientsInHospital : GalvoviaSettings.MaxSpecialPatientsInHospital;
        return inHospital < max;
    }

    /// <summary>
    /// Sends a free vehicle for the offered patient at the index; the offer leaves the map.
    /// </summary>
    public void SendSpecialRequest(int index)
    {
        PatientContainer container = GetSpecialPatient(index);
        AmbulanceSlot slot = GetAvailableSlot();
        if (container == null || slot == null)
        {
            return;
        }
        specialPatients.Remove(container);
        slot.SendForPatient(container, index);
    }

    public void SendGroupRequest(CityPatientGroup group)
    {
        AmbulanceSlot slot = GetAvailableSlot();
        if (group == null || slot == null)
        {
            return;
        }
        slot.SendForGroup(group);
    }

    #endregion

    /// <summary>
    /// Vehicles come back; a vehicle whose patient has left is free again, and the map gets a new
    /// offer every request interval.
    /// </summary>
    public void UpdateStep()
    {
        if (IsGeneratorLocked() || GameStateManager.IsVisitingHospital)
        {
            return;
        }
        if (ambulanceSlots.Count == 0)
        {
            Unlock();
        }
        for (int i = 0; i < ambulanceSlots.Count; i++)
        {
            AmbulanceSlot slot = ambulanceSlots[i];
            slot.UpdateStep();
            if (slot.TrackedPatient != null && !PersonManager.PatientsInHospital.Contains(slot.TrackedPatient))
            {
                slot.Reset();
            }
        }

        if (specialPatients.Count < MaxOffered)
        {
            newPatientTimer += Time.deltaTime;
            float interval = GeneratorType == PatientClass.Vip ? GalvoviaSettings.VipPatientRequestInterval : GalvoviaSettings.SpecialPatientRequestInterval;
            if (newPatientTimer >= interval)
            {
                newPatientTimer = 0f;
                AddSpecialPatient(CreateNewSpecialPatient());
            }
        }
        else
        {
            newPatientTimer = 0f;
        }
    }
}
