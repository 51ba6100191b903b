using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates people from their containers and keeps the patients in the hospital (all of them, and
/// the special and VIP ones apart). Also answers the shared person look-ups: portraits, names of
/// person types and the cost of instant treatments.
/// </summary>
public static class PersonManager
{
    public static List<Patient> PatientsInHospital = new List<Patient>();
    public static List<Patient> SpecialPatientsInHospital = new List<Patient>();
    public static List<Patient> VipPatientsInHospital = new List<Patient>();

    public static int PatientCount
    {
        get { return PatientsInHospital.Count; }
    }

    public static int SpecialPatientCount
    {
        get { return SpecialPatientsInHospital.Count; }
    }

    public static int VipPatientCount
    {
        get { return VipPatientsInHospital.Count; }
    }

    #region Creation

    /// <summary>
    /// A new patient object for the container; the container's InitPerson fills it in.
    /// </summary>
    public static Patient NewPatient(PatientContainer container)
    {
        Patient patient = new Patient();
        if (container != null)
        {
            patient.PatientClass = container.PatientClass;
            patient.PatientSubClass = container.PatientSubClass;
            patient.Gender = container.Gender;
        }
        if (patient.PatientClass == PatientClass.Vip)
        {
            patient.VipData = new PatientVipData(patient);
        }
        InitControllers(patient);
        return patient;
    }

    public static Doctor NewDoctorOrNurse(DoctorContainer container)
    {
        Doctor doctor = new Doctor();
        if (container != null)
        {
            doctor.IsNurse = container.IsNurse;
            doctor.Gender = container.Gender;
        }
        InitControllers(doctor);
        return doctor;
    }

    public static Handyman NewHandyman(HandymanContainer container)
    {
        Handyman handyman = new Handyman();
        if (container != null)
        {
            handyman.Gender = container.Gender;
        }
        InitControllers(handyman);
        return handyman;
    }

    /// <summary>
    /// People are simulated without models here, so they get the headless model and UI
    /// controllers.
    /// </summary>
    private static void InitControllers(Person person)
    {
        PersonModelControllerDummy model = new PersonModelControllerDummy();
        model.Init(person);
        person.ModelController = model;
        WorldUI.PatientUIControllerDummy ui = new WorldUI.PatientUIControllerDummy();
        ui.Init(person);
        person.PersonUIController = ui;
    }

    #endregion

    #region Patients in the hospital

    /// <summary>
    /// Adding a patient already in the hospital does nothing.
    /// </summary>
    public static void AddPatient(Patient patient)
    {
        if (patient == null || PatientsInHospital.Contains(patient))
        {
            return;
        }
        PatientsInHospital.Add(patient);
        if (patient.IsIllnessSpecial || patient.PatientClass == PatientClass.Special)
        {
            SpecialPatientsInHospital.Add(patient);
        }
        if (patient.PatientClass == PatientClass.Vip)
        {
            VipPatientsInHospital.Add(patient);
        }
    }

    public static void RemovePatient(Patient patient)
    {
        PatientsInHospital.Remove(patient);
        SpecialPatientsInHospital.Remove(patient);
        VipPatientsInHospital.Remove(patient);
    }

    public static Patient GetPatientById(long id)
    {
        return PatientsInHospital.Find(patient => patient.PersonId == id);
    }

    public static List<Patient> GetPatientsWithIllness(IllnessType illnessType)
    {
        return PatientsInHospital.FindAll(patient => patient.Illness != null && patient.Illness.IllnessType == illnessType);
    }

    /// <summary>
    /// Patients standing on cells the item now covers are put on the nearest free cell and go on
    /// with what they were doing.
    /// </summary>
    public static void ScatterPatientsAroundGridItem(GridItem item)
    {
        List<Person> people = new List<Person>(PatientsInHospital.Count);
        for (int i = 0; i < PatientsInHospital.Count; i++)
        {
            people.Add(PatientsInHospital[i]);
        }
        ScatterPeopleAroundGridItem(item, people);
    }

    /// <summary>
    /// Moves people off the cells of a placed item, unless they are inside the room they use.
    /// </summary>
    public static void ScatterPeopleAroundGridItem(GridItem item, List<Person> people)
    {
        if (item == null || item.OverlappingCells == null || item.OverlappingCells.Count == 0)
        {
            return;
        }
        for (int i = 0; i < people.Count; i++)
        {
            Person person = people[i];
            GridCell cell = person.CurrentCell;
            if (cell == null || !item.OverlappingCells.Contains(cell))
            {
                continue;
            }
            if (person.CurrentPersonState == Person.PersonState.RoomInteracting && (GridItem)person.CurrentTargetRoom == item)
            {
                continue;
            }
            if (item is Room && cell.OwningRoomId == item.ItemId && (GridItem)person.CurrentTargetRoom == item)
            {
                continue;
            }
            GridCell freeCell = item.GetNearestValidCell(cell.Position);
            if (freeCell == null || !AStarPathfinder.IsCellWalkable(freeCell))
            {
                freeCell = Hospital.Instance.HospitalEntrance;
            }
            GridCell destination = person.CurrentDestination;
            person.CurrentCell = freeCell;
            if (destination != null)
            {
                person.CurrentDestination = destination;
            }
        }
    }

    #endregion

    #region Look-ups

    public static Sprite GetPatientPortrait(PatientSubClass subClass, IllnessType illnessType)
    {
        if (ResourcesManager.Instance == null)
        {
            return null;
        }
        if (subClass == PatientSubClass.None && illnessType != IllnessType.None)
        {
            subClass = IllnessManager.GetPatientSubClassForIllness(illnessType);
        }
        return ResourcesManager.Instance.GetSubclassPortrait(subClass);
    }

    public static Sprite GetStaffPortrait(PersonType personType, PersonGender gender, int portraitIndex)
    {
        if (ResourcesManager.Instance == null)
        {
            return null;
        }
        return ResourcesManager.Instance.GetStaffPortrait(personType, gender, portraitIndex);
    }

    /// <summary>
    /// The localized name of a person type, e.g. "Doctor" or "doctors" (plural) or "a doctor"
    /// (with article).
    /// </summary>
    public static string GetPersonTypeLocalizedString(PersonType personType, bool plural = false, bool withArticle = false)
    {
        string key = "PERSON_TYPE_" + personType.ToString().ToUpperInvariant();
        if (plural)
        {
            key += "_PLURAL";
        }
        else if (withArticle)
        {
            key += "_ARTICLE";
        }
        return LocalizationManager.GetText(key);
    }

    /// <summary>
    /// Diamonds to finish a treatment now: the time left times the cost per second, rounded up,
    /// at least one diamond; free in the tutorials that teach it.
    /// </summary>
    public static int GetInstantTreatmentCost(float remainingTime)
    {
        if (remainingTime <= 0f || TutorialActionManager.ShouldInstantTreatmentBeFree())
        {
            return 0;
        }
        return Mathf.Max(1, Mathf.CeilToInt(remainingTime * GalvoviaSettings.InstantTreatmentCostPerSecond));
    }

    #endregion
}
