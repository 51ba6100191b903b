/*
 * Tracks at most one speech-bubble comment per patient, keyed by PersonId, and creates comments on
 * two independent countdown timers. UpdateStep runs the timers only while the game loop allows it.
 * When a timer drops below zero, it is reset to its configured interval and a comment is created
 * for a patient picked from those who are queued or leaving and have no comment yet. Illness
 * comments come from keys per illness type and random comments from a fixed key list. Thought
 * comments are set from outside through SetPatientThoughtComment, which replaces any existing
 * comment; every text is localized before it is stored, and storing it shows the patient's bubble.
 */
using System.Collections.Generic;


public class PatientCommentManager
{
    /// <summary>
    /// Lazily created by Instance; nothing else assigns it.
    /// </summary>
    private static PatientCommentManager instance = null;

    /// <summary>
    /// Both timers start at zero, so the first running UpdateStep with a positive deltaTime drives
    /// them negative and fires both comment kinds on that step.
    /// </summary>
    private float nextIllnessCommentTimer;
    private float nextRandomCommentTimer;

    /// <summary>
    /// Created only by Init, so Init must run before any method that reads or writes comments, or
    /// PatientHasComment calls ContainsKey on null.
    /// </summary>
    private Dictionary<long, string> PatientComments; //<key: patient id, value: comment text>

    /// <summary>
    /// Localization keys rather than display text; CreateRandomComment passes the chosen key
    /// through LocalizationManager.GetText.
    /// </summary>
    private static readonly List<string> randomCommentsList = new List<string>()
    {
        "PATIENT_COMMENT_RANDOM_01" ,
        "PATIENT_COMMENT_RANDOM_02" ,
        "PATIENT_COMMENT_RANDOM_03" ,
        "PATIENT_COMMENT_RANDOM_04" ,
        "PATIENT_COMMENT_RANDOM_05" ,
        "PATIENT_COMMENT_RANDOM_06" ,
        "PATIENT_COMMENT_RANDOM_07" ,
        "PATIENT_COMMENT_RANDOM_08" ,
        "PATIENT_COMMENT_RANDOM_09" ,
        "PATIENT_COMMENT_RANDOM_10" ,
    };

    /// <summary>
    /// Only the two illness types listed here produce illness comments; CreateIllnessComment gives
    /// patients with any other illness nothing.
    /// </summary>
    private static readonly Dictionary<IllnessType, List<string>> illnessCommentsDict = new Dictionary<IllnessType, List<string>>()
    {
        {IllnessType.InfluenzaB, new List<string>(){
            "PATIENT_COMMENT_COMMONCOLD_01" ,
            "PATIENT_COMMENT_COMMONCOLD_02" ,
            "PATIENT_COMMENT_COMMONCOLD_03"}},

        {IllnessType.InfluenzaA, new List<string>(){
            "PATIENT_COMMENT_FLU_01",
            "PATIENT_COMMENT_FLU_02",
            "PATIENT_COMMENT_FLU_03"}}
    };


    /// <summary>
    /// Keyed by ThoughtType; SetPatientThoughtComment ignores thought types that have no entry
    /// here.
    /// </summary>
    private static readonly Dictionary<ThoughtType, List<string>> thoughtCommentsDict = new Dictionary<ThoughtType, List<string>>()
    {
        {ThoughtType.MissingChair, new List<string>(){
            "PATIENT_COMMENT_NOBENCH_01" ,
            "PATIENT_COMMENT_NOBENCH_02" ,
            "PATIENT_COMMENT_NOBENCH_03",
            "PATIENT_COMMENT_NOBENCH_04"}},

        {ThoughtType.FilthyFloor, new List<string>(){
            "PATIENT_COMMENT_FILTHYFLOOR_01",
            "PATIENT_COMMENT_FILTHYFLOOR_02",
            "PATIENT_COMMENT_FILTHYFLOOR_03",
            "PATIENT_COMMENT_FILTHYFLOOR_04"
        }},

        {ThoughtType.MissingDrink, new List<string>(){
            "PATIENT_COMMENT_NODRINK_01",
            "PATIENT_COMMENT_NODRINK_02",
            "PATIENT_COMMENT_NODRINK_03",
            "PATIENT_COMMENT_NODRINK_04"
        }},

        {ThoughtType.MissingToilet, new List<string>(){
            "PATIENT_COMMENT_NOTOILET_01",
            "PATIENT_COMMENT_NOTOILET_02",
            "PATIENT_COMMENT_NOTOILET_03"
        }},

        {ThoughtType.MissingCafe, new List<string>(){
            "PATIENT_COMMENT_NOCAFE_01" ,
            "PATIENT_COMMENT_NOCAFE_02" ,
            "PATIENT_COMMENT_NOCAFE_03",
        }},

        {ThoughtType.LongQueue, new List<string>(){
            "PATIENT_COMMENT_LONGQUEUE_01" ,
            "PATIENT_COMMENT_LONGQUEUE_02" ,
        }},

    };

    public static PatientCommentManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PatientCommentManager();
            }
            return instance;
        }
    }

    public void Init()
    {
        PatientComments = new Dictionary<long, string>();
    }

    /// <summary>
    /// Each timer fires on its own. On firing, the timer is set back to the full interval rather
    /// than having the interval added, so any overshoot is dropped. Example: with interval 10, a
    /// timer at 0.01 and deltaTime 0.02 reaches -0.01, fires, and restarts at 10.
    /// </summary>
    public void UpdateStep(float deltaTime)
    {
        // While this gate is closed the timers do not advance at all.
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        nextIllnessCommentTimer -= deltaTime;
        nextRandomCommentTimer -= deltaTime;

        if (nextIllnessCommentTimer < 0)
        {
            nextIllnessCommentTimer = GalvoviaSettings.IllnessCommentInterval;
            CreateIllnessComment();
        }

        if (nextRandomCommentTimer < 0)
        {
            nextRandomCommentTimer = GalvoviaSettings.RandomCommentInterval;
            CreateRandomComment();
        }

    }

    /// <summary>
    /// The patient is chosen before the illness check. If that patient's illness has no entry, this
    /// turn passes with no comment, and the timer has already been reset.
    /// </summary>
    private void CreateIllnessComment()
    {
        List<Patient> patientsWithoutComments = GetPossibleCommentPatients();

        // GetPossibleCommentPatients returns null when there are no patients and an empty list
        // when none qualify; both cases end here.
        if (patientsWithoutComments is null || patientsWithoutComments.IsEmpty())
        {
            return;
        }

        Patient patient = patientsWithoutComments.Choose();

        if (illnessCommentsDict.ContainsKey(patient.Illness.IllnessType))
        {
            List<string> commentsList = illnessCommentsDict[patient.Illness.IllnessType];
            string commentLocalizedText = LocalizationManager.GetText(commentsList.Choose());
            AddPatientComment(patient, commentLocalizedText);
        }
    }

    private void CreateRandomComment()
    {     
        List<Patient> patientsWithoutComments = GetPossibleCommentPatients();

        if (patientsWithoutComments is null || patientsWithoutComments.IsEmpty())
        {
            return;
        }

        Patient patient = patientsWithoutComments.Choose();
        // The patient's illness plays no part in which key is picked.
        string commentLocalizedText = LocalizationManager.GetText(randomCommentsList.Choose());
        AddPatientComment(patient, commentLocalizedText);
    }

    /// <summary>
    /// Unlike the timer paths, this overwrites. The old comment is removed first because
    /// AddPatientComment refuses a patient who already has one. The patient's state is not checked
    /// here.
    /// </summary>
    public void SetPatientThoughtComment(Patient patient, ThoughtType thought)
    {
        if (patient == null || thought == ThoughtType.None)
        {
            return;
        }
        if (!thoughtCommentsDict.ContainsKey(thought))
        {
            return;
        }

        List<string> commentsList = thoughtCommentsDict[thought];
        string commentLocalizedText = LocalizationManager.GetText(commentsList.Choose());

        RemovePatientComment(patient);
        AddPatientComment(patient, commentLocalizedText);
    }

    /// <summary>
    /// Candidates are non-null patients without a comment whose state is Queued or Leaving; every
    /// other state is skipped.
    /// </summary>
    private List<Patient> GetPossibleCommentPatients()
    {
       
        if (PersonManager.PatientCount == 0)
        {
            return null;
        }
        List<Patient> patientsWithoutComments = new List<Patient>(10);

        // Walks PersonManager.PatientsInHospital by index, up to PatientCount.
        for (int i = 0; i < PersonManager.PatientCount; i++)
        {
            Patient patient = PersonManager.PatientsInHospital[i];

            if (patient == null || 
                PatientHasComment(patient) || 
                (patient.CurrentPatientState != Patient.PatientState.Queued && 
                patient.CurrentPatientState != Patient.PatientState.Leaving))
            {
                continue;
            }

            patientsWithoutComments.Add(patient);
        }
        return patientsWithoutComments;
    }

    /// <summary>
    /// Keeps at most one comment per patient: an existing entry is left as it is, which also keeps
    /// Dictionary.Add from throwing on a duplicate PersonId. The bubble is shown only when text is
    /// actually stored.
    /// </summary>
    public void AddPatientComment(Patient patient, string comment)
    {
        if (patient == null || comment == null)
        {
            return;
        }

        if (PatientHasComment(patient))
        {
            return;
        }

        PatientComments.Add(patient.PersonId, comment);
        patient.PersonUIController.ShowCommentBubble();
    }

    /// <summary>
    /// Only drops the stored text; a null patient, or one without a comment, is ignored.
    /// </summary>
    public void RemovePatientComment(Patient patient)
    {
        if (PatientHasComment(patient))
        {
            PatientComments.Remove(patient.PersonId);
        }
    }

    /// <summary>
    /// Returns string.Empty for a null patient or for one without a comment.
    /// </summary>
    public string GetPatientComment(Patient patient)
    {
        return (PatientHasComment(patient)) ? PatientComments[patient.PersonId] : string.Empty;
    }

    public bool PatientHasComment(Patient patient)
    {
        return patient != null && PatientComments.ContainsKey(patient.PersonId);
    }
}
