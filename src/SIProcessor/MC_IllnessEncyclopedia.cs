/*
 * Builds the fixed table of illnesses that can be hidden and scored, each an illness type plus its
 * symptoms, and offers lookup by type and a random pick. GetPossibleIllnesses walks illnessPool in
 * this order, and RoomScanner reveals the symptoms of the hidden illness in the order they are
 * written here.
 */
using UnityEngine;
using SIProcessor;
using System.Collections.Generic;
using System;

namespace SIProcessor
{
	public class MC_IllnessEncyclopedia
	{
		/// <summary>
		/// Each record is created once here, and the candidate map is keyed on these objects, so
		/// every lookup must reuse them.
		/// </summary>
		public List<MC_IllnessRecord> illnessPool;
		public MC_IllnessEncyclopedia ()
		{
			illnessPool = new List<MC_IllnessRecord> ();
			// An illness scores only after two of its listed symptoms are found, so an entry whose
			// symptoms sit in a single room can qualify after one scan.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.AcidReflux, MC_SymptomsCore.Heartburn, MC_SymptomsCore.DifficultySwallowing, MC_SymptomsCore.ChestPain, MC_SymptomsCore.Cough,
				MC_SymptomsCore.SoreThroat));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Allergy, MC_SymptomsCore.RunnyNose, MC_SymptomsCore.Conjuctivits, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Cough,
				MC_SymptomsCore.Swelling));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Anemia, MC_SymptomsCore.Fatigue, MC_SymptomsCore.RapidHeartbeat, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Headache,
				MC_SymptomsCore.Dizziness));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Angina, MC_SymptomsCore.ChestPain, MC_SymptomsCore.Sweating, MC_SymptomsCore.Nausea, MC_SymptomsCore.Fatigue,
				MC_SymptomsCore.ShortnessofBreath));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Anxiety, MC_SymptomsCore.Panic, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Palpitations, MC_SymptomsCore.DryMouth,
				MC_SymptomsCore.Numbness));
			// Hidden Appendix: the opening GP scan finds ReducedApetite, Nausea, Fever and
			// Vomiting, while AbdominalPain and Bloating need Gastro.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Appendix, MC_SymptomsCore.AbdominalPain, MC_SymptomsCore.ReducedApetite, MC_SymptomsCore.Nausea, MC_SymptomsCore.Fever,
				MC_SymptomsCore.Vomiting, MC_SymptomsCore.Bloating));
			// Anemia here is the MC_SymptomsCore value found in Lab, a different value from the
			// MC_IllnessCore.Anemia entry above, and BoneDamage is listed only by Xray.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Arthritis, MC_SymptomsCore.Fatigue, MC_SymptomsCore.JointPain, MC_SymptomsCore.Anemia, MC_SymptomsCore.Fever, 
				MC_SymptomsCore.BoneDamage));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Arythmia, MC_SymptomsCore.RapidHeartbeat, MC_SymptomsCore.ChestPain, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Sweating));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Asthma, MC_SymptomsCore.Cough, MC_SymptomsCore.DifficultyBreathing, MC_SymptomsCore.Chesttightness,
				MC_SymptomsCore.ShortnessofBreath));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.CeliacDisease, MC_SymptomsCore.ReducedApetite, MC_SymptomsCore.Diarrhea, MC_SymptomsCore.Vomiting, MC_SymptomsCore.Fatigue));
			// With only two symptoms, this entry scores only once ChestPain (Pulmo, Cardio or
			// Gastro) and LABCholesterol (Lab) are both found.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Cholesterol, MC_SymptomsCore.ChestPain, MC_SymptomsCore.LABCholesterol));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.CommonCold, MC_SymptomsCore.RunnyNose, MC_SymptomsCore.SoreThroat, MC_SymptomsCore.Cough, MC_SymptomsCore.Fever));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Crone, MC_SymptomsCore.Diarrhea, MC_SymptomsCore.Fever, MC_SymptomsCore.Fatigue, MC_SymptomsCore.AbdominalPain,
				MC_SymptomsCore.ReducedApetite));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Dengue, MC_SymptomsCore.Fever, MC_SymptomsCore.Headache, MC_SymptomsCore.MusclePain, MC_SymptomsCore.Fatigue,
				MC_SymptomsCore.SkinRash));
			// Hidden Depression: GP finds only Fatigue, and Psy adds DifficultyConcetrating and
			// Helplessnes.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Depression, MC_SymptomsCore.DifficultyConcetrating, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Helplessnes));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Dermatitis, MC_SymptomsCore.DrySkin, MC_SymptomsCore.Hives, MC_SymptomsCore.SkinItching));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Diabetes, MC_SymptomsCore.Fatigue, MC_SymptomsCore.BluredVision, MC_SymptomsCore.WeightLoss, MC_SymptomsCore.Numbness));
			// The first argument is the MC_IllnessCore value, and the MC_SymptomsCore.Diarrhea
			// used by CeliacDisease and Crone is a separate value of another enum.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Diarrhea, MC_SymptomsCore.FrequentStools, MC_SymptomsCore.AbdominalPain, MC_SymptomsCore.Fever, MC_SymptomsCore.Bloating));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.EarInfaction, MC_SymptomsCore.EarPain, MC_SymptomsCore.Fever, MC_SymptomsCore.ReducedApetite, MC_SymptomsCore.TroubleSleeping));
			// Hidden Flu: GP finds Fever, Cough, RunnyNose and Fatigue, so Flu scores 4 and
			// CommonCold 3-1=2, and Virus appears only after a Lab scan.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Flu, MC_SymptomsCore.Fever, MC_SymptomsCore.Cough, MC_SymptomsCore.SoreThroat, MC_SymptomsCore.RunnyNose, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Virus));
			// Hidden Gout: GP finds only JointPain, so Gout cannot score until Orl adds Swelling.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Gout, MC_SymptomsCore.Swelling, MC_SymptomsCore.JointPain));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.HeartFailure, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Swelling, MC_SymptomsCore.RapidHeartbeat, 
				MC_SymptomsCore.Cough));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Heartburn, MC_SymptomsCore.DifficultySwallowing, MC_SymptomsCore.Cough, MC_SymptomsCore.AbdominalPain, MC_SymptomsCore.SoreThroat,
				MC_SymptomsCore.Hoarsness));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.HeatStroke, MC_SymptomsCore.Fever, MC_SymptomsCore.Nausea, MC_SymptomsCore.Vomiting, MC_SymptomsCore.FlushedSkin,
				MC_SymptomsCore.RapidBreathing));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Hemorrhage, MC_SymptomsCore.Headache, MC_SymptomsCore.Nausea, MC_SymptomsCore.Vomiting, MC_SymptomsCore.BluredVision,
				MC_SymptomsCore.DifficultySpeaking));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Hepatitis, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Nausea, MC_SymptomsCore.Vomiting, MC_SymptomsCore.AbdominalPain,
				MC_SymptomsCore.Fever));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Hyperglycemia, MC_SymptomsCore.Headache, MC_SymptomsCore.DifficultyConcetrating, MC_SymptomsCore.BluredVision, MC_SymptomsCore.Fatigue,
				MC_SymptomsCore.LABSugar));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Hypertension, MC_SymptomsCore.Headache, MC_SymptomsCore.Dizziness, MC_SymptomsCore.BluredVision, MC_SymptomsCore.ChestPain,
				MC_SymptomsCore.ShortnessofBreath));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Malaria, MC_SymptomsCore.Chills, MC_SymptomsCore.Fever, MC_SymptomsCore.Sweating, MC_SymptomsCore.Headache,
				MC_SymptomsCore.Anemia));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Meningitis, MC_SymptomsCore.Fever, MC_SymptomsCore.Vomiting, MC_SymptomsCore.Confusion, MC_SymptomsCore.MusclePain, MC_SymptomsCore.Headache));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Myocardialinfraction, MC_SymptomsCore.Nausea, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Dizziness, 
				MC_SymptomsCore.AbdominalPain));
			// Hidden Pneumonia: after GP it ties Tuberculosis at 3, and once Pulmo adds
			// ShortnessofBreath it scores 4 while Tuberculosis drops to 3-1=2.
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Pneumonia, MC_SymptomsCore.Cough, MC_SymptomsCore.Fever, MC_SymptomsCore.Chills, MC_SymptomsCore.ShortnessofBreath));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.SkinRash, MC_SymptomsCore.SkinItching, MC_SymptomsCore.DrySkin, MC_SymptomsCore.SkinBlisters));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.SprainedAnkle, MC_SymptomsCore.Swelling, MC_SymptomsCore.Tenderness, MC_SymptomsCore.Bruising, MC_SymptomsCore.JointPain, MC_SymptomsCore.SkinDiscoloration));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.StrepThroat, MC_SymptomsCore.SoreThroat, MC_SymptomsCore.DifficultySwallowing, MC_SymptomsCore.Fever, MC_SymptomsCore.SwollenLymphNeckNodes, 
				MC_SymptomsCore.Bacteria));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Tonsils, MC_SymptomsCore.SwollenTonsils, MC_SymptomsCore.SoreThroat, MC_SymptomsCore.DifficultySwallowing, MC_SymptomsCore.Fever,
				MC_SymptomsCore.SwollenLymphNeckNodes));
			illnessPool.Add (new MC_IllnessRecord (MC_IllnessCore.Tuberculosis, MC_SymptomsCore.Cough, MC_SymptomsCore.ChestPain, MC_SymptomsCore.WeightLoss, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Fever,
				MC_SymptomsCore.Chills));
			illnessPool.Add(new MC_IllnessRecord(MC_IllnessCore.YellowFever, MC_SymptomsCore.Headache, MC_SymptomsCore.MusclePain, MC_SymptomsCore.ReducedApetite, MC_SymptomsCore.Vomiting));
		}

		/// <summary>
		/// A linear scan returns the first record of that type, or null when none matches; each
		/// type appears once in the pool.
		/// </summary>
		public MC_IllnessRecord GetIllness(MC_IllnessCore ilnessC){
			foreach (MC_IllnessRecord item in illnessPool) {
				if (item.illnessType == ilnessC) {
					return item;
				}
			}
			// A null passed on to MC_IllnessDiscoveryData makes RoomScanner throw when it reads
			// the symptom list.
			return null;
		}

		public MC_IllnessRecord GetRandomIllness(){
			System.Random randomH = new System.Random ();
			// The upper bound of Next is exclusive, so the index runs from 0 to Count-1, which is
			// 0 to 37 for these 38 entries.
			int index = randomH.Next (0, illnessPool.Count);
			return illnessPool [index];
		}
	}
}
