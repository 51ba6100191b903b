using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brings regular patients in: new patients gather in a buffer outside and are admitted one by one
/// while the hospital is below its patient limit for the player's level. City patient groups
/// brought by the ambulance are admitted apart. Created on first use.
/// </summary>
public class PatientGenerator
{
    private static PatientGenerator instance;

    public static PatientGenerator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PatientGenerator();
                instance.Init(null);
            }
            return instance;
        }
    }

    /// <summary>
    /// Seed of the next generated patient; it moves on with every patient, so a save goes on with
    /// the same sequence.
    /// </summary>
    public int RandomSeed;
    /// <summary>
    /// No new dialog patient before this timer ends.
    /// </summary>
    public TimeObject NextDialogTime;

    private List<PatientContainer> admissionBuffer = new List<PatientContainer>();
    private Queue<PatientContainer> groupPatients = new Queue<PatientContainer>();
    private float generationTimer;
    private float admissionTimer;
    private float groupTimer;

    /// <summary>
    /// Restores the saved seed and dialog time; without a container a new hospital starts with its
    /// first patients waiting.
    /// </summary>
    public void Init(PatientGeneratorContainer container)
    {
        admissionBuffer.Clear();
        groupPatients.Clear();
        generationTimer = 0f;
        admissionTimer = 0f;
        groupTimer = 0f;
        if (container != null)
        {
            RandomSeed = container.GeneratorSeed;
            NextDialogTime = new TimeObject(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(container.NextDialogPatientTime));
        }
        else
        {
            RandomSeed = Random.Range(1, int.MaxValue);
            NextDialogTime = new TimeObject(TimeManager.Now, TimeManager.Now);
            for (int i = 0; i < GalvoviaSettings.NewHospitalInitialPatients && PlayerProfile.CurrentPlayer != null; i++)
            {
                admissionBuffer.Add(GenerateNextPatient());
            }
        }
    }

    public void UpdateStep()
    {
        UpdateStep(Time.deltaTime);
    }

    /// <summary>
    /// Advances the timers by the step (the time simulation passes its own step, which is not the
    /// frame's); while time is simulated, patients come faster.
    /// </summary>
    public void UpdateStep(float deltaTime)
    {
        if (GameStateManager.IsVisitingHospital || PlayerProfile.CurrentPlayer == null || Hospital.Instance == null || Hospital.Instance.HospitalEntrance == null)
        {
            return;
        }
        if (GameStateManager.IsSimulatingTime)
        {
            deltaTime *= GalvoviaSettings.TimeSimulationGenerationSpeedMod;
        }

        generationTimer += deltaTime;
        float generationInterval = GalvoviaSettings.TimePerNewPatientInBuffer / GalvoviaSettings.PatientGenerationSpeed;
        if (generationTimer >= generationInterval)
        {
            generationTimer = 0f;
            if (admissionBuffer.Count < GalvoviaSettings.AdmissionBufferLimit)
            {
                admissionBuffer.Add(GenerateNextPatient());
            }
        }

        admissionTimer += deltaTime;
        if (admissionTimer >= GalvoviaSettings.HospitalAdmissionSpeed && admissionBuffer.Count > 0 && CanAdmitPatient() && TutorialActionManager.ArePatientsEnabled())
        {
            admissionTimer = 0f;
            PatientContainer container = admissionBuffer[0];
            admissionBuffer.RemoveAt(0);
            AdmitPatientIntoHospital(container);
        }

        if (groupPatients.Count > 0)
        {
            groupTimer += deltaTime;
            if (groupTimer >= GalvoviaSettings.TimeBetweenPatientsInGroup)
            {
                groupTimer = 0f;
                AdmitPatientIntoHospital(groupPatients.Dequeue());
            }
        }
    }

    /// <summary>
    /// Regular patients (blocked ones only if the setting says so) must stay below the level's
    /// maximum.
    /// </summary>
    private bool CanAdmitPatient()
    {
        int count = 0;
        for (int i = 0; i < PersonManager.PatientsInHospital.Count; i++)
        {
            Patient patient = PersonManager.PatientsInHospital[i];
            if (patient.IsIllnessSpecial || patient.PatientClass == PatientClass.Vip || patient.CurrentPatientState == Patient.PatientState.Leaving)
            {
                continue;
            }
            if (patient.CurrentPatientState == Patient.PatientState.Blocked && !GalvoviaSettings.BlockedPatientsCountTowardsMax)
            {
                continue;
            }
            count++;
        }
        int[] maxPerLevel = GalvoviaSettings.MaxNumberOfPatientsPerLevel;
        int level = Mathf.Clamp(PlayerProfile.CurrentPlayer.Level, 0, maxPerLevel.Length - 1);
        return count < maxPerLevel[level];
    }

    /// <summary>
    /// A new regular patient: mostly an illness the hospital can fully treat, sometimes one whose
    /// room is still missing (the patient is then blocked until it is built).
    /// </summary>
    public PatientContainer GenerateNextPatient()
    {
        System.Random random = new System.Random(RandomSeed);
        RandomSeed = random.Next(1, int.MaxValue);

        IllnessManager.UpdateHospitalCurableIllnesses();
        List<IllnessType> pool = IllnessManager.GetFullyTreatableIllnesses();
        List<IllnessType> blockable = IllnessManager.GetBlockableIllnesses();
        bool pickBlockable = blockable.Count > 0 && random.NextDouble() < 0.2
            && PatientBlockerManager.Instance.GetRegularBlockedPatientsCount() < GalvoviaSettings.MaxNumberOfBlockedPatients;
        if (pool.Count == 0 || pickBlockable)
        {
            pool = blockable;
        }
        IllnessType illness = pool.Count > 0 ? pool[random.Next(pool.Count)] : IllnessType.CommonCold;
        return CreatePatientContainer(illness);
    }

    /// <summary>
    /// A new patient container with the illness, a name, starting health and happiness; the
    /// subclass follows the illness when none is given.
    /// </summary>
    public static PatientContainer CreatePatientContainer(IllnessType illnessType, PatientClass patientClass = PatientClass.None, PatientSubClass subClass = PatientSubClass.None)
    {
        PatientContainer container = new PatientContainer();
        container.IllnessType = illnessType;
        container.PatientClass = patientClass;
        if (subClass == PatientSubClass.None)
        {
            subClass = patientClass == PatientClass.Vip ? PatientSubClass.VIP : IllnessManager.GetPatientSubClassForIllness(illnessType);
        }
        container.PatientSubClass = subClass;
        container.Gender = GetGenderForSubClass(subClass);
        container.Info = PersonContainer.GenerateRandomInfo(container.Gender);
        container.Name = PersonContainer.FormName(container.Info);
        container.ItemId = Person.IdGenerator++;
        int level = PlayerProfile.CurrentPlayer != null ? PlayerProfile.CurrentPlayer.Level : 1;
        container.Difficulty = patientClass == PatientClass.None ? Random.Range(0, Mathf.Clamp(level / 4, 0, 3) + 1) : Random.Range(4, 7);
        container.SetInitialHealth();
        return container;
    }

    private static PersonGender GetGenderForSubClass(PatientSubClass subClass)
    {
        string name = subClass.ToString();
        if (name.Contains("Female"))
        {
            return PersonGender.Female;
        }
        if (name.Contains("Male") || name.Contains("Man"))
        {
            return PersonGender.Male;
        }
        return Random.value < 0.5f ? PersonGender.Male : PersonGender.Female;
    }

    /// <summary>
    /// The patient of the container appears at the entrance and starts its visit.
    /// </summary>
    public Patient AdmitPatientIntoHospital(PatientContainer container)
    {
        if (container == null || Hospital.Instance == null || Hospital.Instance.HospitalEntrance == null)
        {
            return null;
        }
        if (container.ItemId <= 0)
        {
            container.ItemId = Person.IdGenerator++;
        }
        Patient patient = container.CreatePatientFromContainer(false);
        if (patient == null)
        {
            return null;
        }
        patient.EnterHospital();
        PersonManager.AddPatient(patient);
        return patient;
    }

    /// <summary>
    /// The group's patients are admitted one after another, whatever the patient limit.
    /// </summary>
    public void AdmitPatientGroup(CityPatientGroup group)
    {
        if (group == null || group.IllnessTypes == null || group.IllnessTypes.Count == 0)
        {
            return;
        }
        for (int i = 0; i < group.GroupCount; i++)
        {
            IllnessType illness = group.IllnessTypes[i % group.IllnessTypes.Count];
            groupPatients.Enqueue(CreatePatientContainer(illness));
        }
        groupTimer = GalvoviaSettings.TimeBetweenPatientsInGroup;
    }
}
