using System.Collections.Generic;

/// <summary>
/// The examinations of the manual cure: each one examines a special symptom in the room that
/// serves the symptom's body group. Treatment codes start at 1 with the cough examination; the
/// other symptoms follow in symptom order.
/// </summary>
public static class TreatmentManager
{
    private class TreatmentDefinition
    {
        public TreatmentType Type;
        public SpecialSymptomType Symptom;
        public RoomType RoomType;
    }

    /// <summary>
    /// The room examining each symptom group; the GP examines the rest, the throat among them, as
    /// the manual cure tutorial examines its patient's cough in the starting hospital.
    /// </summary>
    private static readonly Dictionary<SpecialSymptomGroup, RoomType> GroupRooms = new Dictionary<SpecialSymptomGroup, RoomType>()
    {
        { SpecialSymptomGroup.Head, RoomType.Psychologist },
        { SpecialSymptomGroup.Lab, RoomType.Lab },
        { SpecialSymptomGroup.Chest, RoomType.XRay },
        { SpecialSymptomGroup.General, RoomType.GP },
        { SpecialSymptomGroup.Abdomen, RoomType.Ultrasound },
        { SpecialSymptomGroup.Temperature, RoomType.GP },
    };

    /// <summary>
    /// Cards offered for one symptom slot.
    /// </summary>
    private const int MaxPossibleTreatments = 3;

    private static Dictionary<TreatmentType, TreatmentDefinition> treatments;

    private static Dictionary<TreatmentType, TreatmentDefinition> Treatments
    {
        get
        {
            if (treatments == null)
            {
                treatments = new Dictionary<TreatmentType, TreatmentDefinition>();
                List<SpecialSymptomType> symptoms = new List<SpecialSymptomType> { SpecialSymptomType.Cough };
                foreach (SpecialSymptomType symptom in EnumUtil.GetValues<SpecialSymptomType>())
                {
                    if (symptom != SpecialSymptomType.None && symptom != SpecialSymptomType.Cough)
                    {
                        symptoms.Add(symptom);
                    }
                }
                for (int i = 0; i < symptoms.Count; i++)
                {
                    SpecialSymptomGroup group = SpecialSymptomManager.GetSymptomGroup(symptoms[i]);
                    RoomType room;
                    if (!GroupRooms.TryGetValue(group, out room))
                    {
                        room = RoomType.GP;
                    }
                    TreatmentType type = (TreatmentType)(i + 1);
                    treatments[type] = new TreatmentDefinition { Type = type, Symptom = symptoms[i], RoomType = room };
                }
            }
            return treatments;
        }
    }

    private static TreatmentDefinition GetDefinition(TreatmentType treatment)
    {
        TreatmentDefinition definition;
        return Treatments.TryGetValue(treatment, out definition) ? definition : null;
    }

    public static bool IsTreatmentCodeValid(int code)
    {
        return Treatments.ContainsKey((TreatmentType)code);
    }

    public static TreatmentType GetTreatmentForSymptom(SpecialSymptomType symptom)
    {
        foreach (TreatmentDefinition definition in Treatments.Values)
        {
            if (definition.Symptom == symptom)
            {
                return definition.Type;
            }
        }
        return TreatmentType.None;
    }

    public static List<SpecialSymptomType> GetTreatmentExaminedSymptoms(TreatmentType treatment)
    {
        TreatmentDefinition definition = GetDefinition(treatment);
        List<SpecialSymptomType> symptoms = new List<SpecialSymptomType>();
        if (definition != null)
        {
            symptoms.Add(definition.Symptom);
        }
        return symptoms;
    }

    public static RoomType GetTreatmentRoomType(TreatmentType treatment)
    {
        TreatmentDefinition definition = GetDefinition(treatment);
        return definition != null ? definition.RoomType : RoomType.None;
    }

    public static string GetTreatmentName(TreatmentType treatment)
    {
        TreatmentDefinition definition = GetDefinition(treatment);
        if (definition == null)
        {
            return string.Empty;
        }
        return string.Format(LocalizationManager.GetText("MANUALCURE_TREATMENT_NAME"), SpecialSymptomManager.GetSymptomName(definition.Symptom));
    }

    /// <summary>
    /// The examinations offered for a symptom slot: the one for the slot's symptom and others of
    /// the same body group, always the same ones for the same illness and slot.
    /// </summary>
    public static List<TreatmentType> GetPossibleTreatments(SpecialIllness illness, int symptomIndex)
    {
        List<TreatmentType> result = new List<TreatmentType>();
        if (illness == null || symptomIndex < 0 || symptomIndex >= illness.SpecialSymptoms.Count)
        {
            return result;
        }
        SpecialSymptomType symptom = illness.SpecialSymptoms[symptomIndex];
        SpecialSymptomGroup group = SpecialSymptomManager.GetSymptomGroup(symptom);
        List<TreatmentType> others = new List<TreatmentType>();
        foreach (TreatmentDefinition definition in Treatments.Values)
        {
            if (definition.Symptom != symptom && SpecialSymptomManager.GetSymptomGroup(definition.Symptom) == group)
            {
                others.Add(definition.Type);
            }
        }
        System.Random random = new System.Random((int)illness.IllnessType * 31 + symptomIndex);
        result.Add(GetTreatmentForSymptom(symptom));
        while (result.Count < MaxPossibleTreatments && others.Count > 0)
        {
            int index = random.Next(others.Count);
            result.Add(others[index]);
            others.RemoveAt(index);
        }
        result.Sort((a, b) => ((int)a).CompareTo((int)b));
        return result;
    }

    /// <summary>
    /// An examination can be done while an active room of its type is placed.
    /// </summary>
    public static bool IsTreatmentPossible(TreatmentType treatment)
    {
        RoomType roomType = GetTreatmentRoomType(treatment);
        if (roomType == RoomType.None)
        {
            return false;
        }
        List<Room> rooms = RoomManager.GetPlacedRoomsOfType(roomType);
        return rooms != null && rooms.Exists(room => room.IsRoomActive);
    }

    /// <summary>
    /// The active room of the type with the shortest queue (the patient's own room if it is
    /// already queued there).
    /// </summary>
    public static Room GetBestRoomForTreatment(TreatmentType treatment, Patient patient)
    {
        RoomType roomType = GetTreatmentRoomType(treatment);
        if (patient != null && patient.CurrentTargetRoom != null && patient.CurrentTargetRoom.RoomType == roomType)
        {
            return patient.CurrentTargetRoom;
        }
        return Patient.GetBestRoomOfType(roomType);
    }

    public static bool TryToEnqueuePatientForTreatment(TreatmentType treatment, Patient patient)
    {
        if (patient == null || !IsTreatmentPossible(treatment))
        {
            return false;
        }
        Room room = GetBestRoomForTreatment(treatment, patient);
        return patient.EnqueueForSpecialTreatment(treatment, room);
    }

    /// <summary>
    /// The examination is recorded; the symptoms it examines that the patient really has are now
    /// found.
    /// </summary>
    public static void ApplyTreatmentToPatient(TreatmentType treatment, Patient patient)
    {
        if (patient == null || treatment == TreatmentType.None)
        {
            return;
        }
        if (!patient.TreatmentsReceived.Contains(treatment))
        {
            patient.TreatmentsReceived.Add(treatment);
        }
        SpecialIllness illness = patient.Illness as SpecialIllness;
        if (illness == null)
        {
            return;
        }
        List<SpecialSymptomType> examined = GetTreatmentExaminedSymptoms(treatment);
        for (int i = 0; i < examined.Count; i++)
        {
            if (illness.HasSymptom(examined[i]) && !patient.SpecialSymptoms.Contains(examined[i]))
            {
                patient.SpecialSymptoms.Add(examined[i]);
            }
        }
    }

    public static bool WasTreatmentEffective(TreatmentType treatment, List<SpecialSymptomType> foundSymptoms)
    {
        if (foundSymptoms == null)
        {
            return false;
        }
        List<SpecialSymptomType> examined = GetTreatmentExaminedSymptoms(treatment);
        return examined.Exists(symptom => foundSymptoms.Contains(symptom));
    }

    /// <summary>
    /// The cures that reveal a symptom without an examination; the same patient with the same
    /// found symptoms always asks for the same items.
    /// </summary>
    public static Dictionary<WarehouseItemType, int> GetSpecialTreatmentRandomItems(Patient patient)
    {
        if (patient == null)
        {
            return new Dictionary<WarehouseItemType, int>();
        }
        int seed = PatientManager.GetDialogSeedFromPatient(patient.Name) + patient.SpecialSymptoms.Count;
        System.Random random = new System.Random(seed);
        int level = PlayerProfile.CurrentPlayer != null ? PlayerProfile.CurrentPlayer.Level : 1;
        return WarehouseItemDefinition.GetRandomStoreItemsSelection(2, 3, level, random);
    }
}
