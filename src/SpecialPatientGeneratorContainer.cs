/*
 * Saves the ambulance slots and pending special patients of a special patient generator and
 * restores them into a live generator. Null slots and patients are skipped on save. On load, slot
 * i reuses the generator's existing slot i or adds a new one, and saved patients are appended. An
 * unlocked generator is then topped up with new patients until there are as many patients as
 * slots.
 */
using Newtonsoft.Json;

public class SpecialPatientGeneratorContainer : DataContainer
{
	[JsonProperty ("ambulance_slots")]
	public System.Collections.Generic.List<AmbulanceSlotContainer> AmbulanceSlots;
	[JsonProperty ("special_patients")]
	public System.Collections.Generic.List<PatientContainer> SpecialPatients;

	[JsonConstructor]
	public SpecialPatientGeneratorContainer ()
	{
	}

	public SpecialPatientGeneratorContainer (SpecialPatientGenerator generator)
	{
		if (generator == null) {
			return;
		}
		AmbulanceSlots = new System.Collections.Generic.List<AmbulanceSlotContainer> ();
		for (int i = 0; i < generator.GetAmbulanceSlotsCount (); ++i) {
			AmbulanceSlot slot = generator.GetAmbulanceSlot (i);
			if (slot == null) {
				continue;
			}
			AmbulanceSlots.Add (new AmbulanceSlotContainer (slot));
		}
		SpecialPatients = new System.Collections.Generic.List<PatientContainer> ();
		for (int i = 0; i < generator.GetSpecialPatientsCount (); ++i) {
			PatientContainer container = generator.GetSpecialPatient (i);
			if (container == null) {
				continue;
			}
			SpecialPatients.Add (container);
		}
	}

	public void InitSpecialPatientGenerator (SpecialPatientGenerator generator)
	{
		if (generator == null) {
			return;
		}
		if (AmbulanceSlots != null) {
			for (int i = 0; i < AmbulanceSlots.Count; ++i) {
				AmbulanceSlotContainer slotContainer = AmbulanceSlots [i];
				// Saved slots beyond those the generator already has are created with the
				// generator's type and appended.
				AmbulanceSlot slot = generator.GetAmbulanceSlot (i);
				if (slot == null) {
					slot = new AmbulanceSlot (generator.GeneratorType);
					generator.AddAmbulanceSlot (slot);
				}
				if (slotContainer != null) {
					slotContainer.InitAmbulanceSlot (slot);
				}
			}
		}
		if (SpecialPatients != null) {
			for (int i = 0; i < SpecialPatients.Count; ++i) {
				PatientContainer patientContainer = SpecialPatients [i];
				generator.AddSpecialPatient (patientContainer);
			}
			// Example: two saved patients and three slots leave one patient to create below, but
			// only if the generator is unlocked.
			if (!generator.IsGeneratorLocked ()) {
				// If we can't load the needed amount of special patients, we create new ones.
				while (generator.GetSpecialPatientsCount() < generator.GetAmbulanceSlotsCount ()) {
					var newPatient = generator.CreateNewSpecialPatient ();
					generator.AddSpecialPatient (newPatient);
				}
			}
		}
	}
}
