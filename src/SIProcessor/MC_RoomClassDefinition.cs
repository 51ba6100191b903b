/*
 * Maps each room to the symptoms a scan there can reveal and applies that map to a diagnosis in
 * progress. RoomScanner marks a room visited and adds each symptom of the hidden illness that the
 * room lists. GetRoomsForSymptoms then scores the unvisited rooms against the symptoms found.
 * MC_IllnessDiscoveryData.GetPossibleRooms calls that second method, so a scan should come first.
 */
using System.Collections.Generic;
using UnityEngine;
using SIProcessor;

namespace SIProcessor
{
	public class MC_RoomClassDefinition
	{
		/// <summary>
		/// If a room type appeared twice, RoomScanner would keep the last match, which would shadow
		/// the earlier one.
		/// </summary>
		List<MC_RoomSymptomsData> roomPool;
		public MC_RoomClassDefinition ()
		{
			roomPool = new List<MC_RoomSymptomsData> ();
			// The symptoms listed here are the first ones the player sees, because
			// MC_IllnessProcessor.Start scans GP.
			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.GP, MC_SymptomsCore.AnklePain, MC_SymptomsCore.ArmPain, MC_SymptomsCore.BluredVision,
				MC_SymptomsCore.Bruising, MC_SymptomsCore.Chills, MC_SymptomsCore.Conjuctivits, MC_SymptomsCore.Cough, MC_SymptomsCore.CrackedSkin, MC_SymptomsCore.Dizziness,
				MC_SymptomsCore.DryMouth, MC_SymptomsCore.DrySkin, MC_SymptomsCore.Fainting, MC_SymptomsCore.Fatigue, MC_SymptomsCore.Fever, MC_SymptomsCore.FlushedSkin,
				MC_SymptomsCore.HairLoss, MC_SymptomsCore.Headache, MC_SymptomsCore.Hives, MC_SymptomsCore.JointPain, MC_SymptomsCore.LegPain, MC_SymptomsCore.MouthSores,
				MC_SymptomsCore.MusclePain, MC_SymptomsCore.Nausea, MC_SymptomsCore.Numbness, MC_SymptomsCore.PaleSkin, MC_SymptomsCore.ReducedApetite,
				MC_SymptomsCore.RunnyNose, MC_SymptomsCore.SkinBlisters, MC_SymptomsCore.SkinDiscoloration, MC_SymptomsCore.SkinItching, MC_SymptomsCore.SkinRash,
				MC_SymptomsCore.Sneezing, MC_SymptomsCore.Tenderness, MC_SymptomsCore.Vomiting, MC_SymptomsCore.WeightLoss));

			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Lab, MC_SymptomsCore.Anemia, MC_SymptomsCore.Bacteria, MC_SymptomsCore.HighBloodPressure, MC_SymptomsCore.HighHolesterolLevel,
				MC_SymptomsCore.HighSugarLevel,MC_SymptomsCore.HighWhiteBloodCells,MC_SymptomsCore.Hormonedisbalance,MC_SymptomsCore.LABAlopecia,MC_SymptomsCore.LABCholesterol,
															 MC_SymptomsCore.LABSugar,MC_SymptomsCore.LowHemoglobine,MC_SymptomsCore.LowRedBloodCells,MC_SymptomsCore.Virus));

			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Orl, MC_SymptomsCore.Cough, MC_SymptomsCore.DifficultySwallowing, MC_SymptomsCore.DryMouth,
				MC_SymptomsCore.EarPain, MC_SymptomsCore.Fever, MC_SymptomsCore.Hoarsness, MC_SymptomsCore.MouthSores, MC_SymptomsCore.RapidBreathing, MC_SymptomsCore.SoreThroat,
				MC_SymptomsCore.Swelling, MC_SymptomsCore.SwollenLymphNeckNodes,
				MC_SymptomsCore.SwollenTonsils));
			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Xray, MC_SymptomsCore.Apendicitis, MC_SymptomsCore.BladderCloud, MC_SymptomsCore.BlockedArtheries, MC_SymptomsCore.BoneDamage,
				MC_SymptomsCore.CloudyAbdomen, MC_SymptomsCore.CloudyLiver, MC_SymptomsCore.CloudyLungs, MC_SymptomsCore.ColonCloud, MC_SymptomsCore.Enlargedheart, MC_SymptomsCore.KidneyCloud,
															MC_SymptomsCore.LungInfection));
			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Pulmo, MC_SymptomsCore.ChestPain, MC_SymptomsCore.Chesttightness, MC_SymptomsCore.Cough, MC_SymptomsCore.DifficultyBreathing,
				MC_SymptomsCore.Dizziness, MC_SymptomsCore.Fatigue, MC_SymptomsCore.RapidBreathing,
				MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.Wheezing));

			// RapidHeartbeat is listed three times, but Contains ignores repeats, so it counts
			// once in scans and room scores.
			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Cardio, MC_SymptomsCore.AbdominalPain, MC_SymptomsCore.ChestPain, MC_SymptomsCore.Chesttightness, MC_SymptomsCore.Cough, 
				MC_SymptomsCore.DifficultyBreathing, MC_SymptomsCore.Fainting, MC_SymptomsCore.Fatigue, MC_SymptomsCore.MusclePain, MC_SymptomsCore.Palpitations, MC_SymptomsCore.RapidBreathing, 
				MC_SymptomsCore.RapidHeartbeat, MC_SymptomsCore.RapidHeartbeat, MC_SymptomsCore.RapidHeartbeat, MC_SymptomsCore.ShortnessofBreath, MC_SymptomsCore.SlowHeartBeat));

			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Psy, MC_SymptomsCore.BluredVision, MC_SymptomsCore.Confusion, MC_SymptomsCore.DifficultyConcetrating,
				MC_SymptomsCore.DifficultySpeaking, MC_SymptomsCore.Dizziness, MC_SymptomsCore.Headache, MC_SymptomsCore.Helplessnes,MC_SymptomsCore.Insomnia,MC_SymptomsCore.Irritability,MC_SymptomsCore.Panic,
															  MC_SymptomsCore.TroubleSleeping,MC_SymptomsCore.WeightLoss));

			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Gastro, MC_SymptomsCore.AbdominalPain, MC_SymptomsCore.Bloating, MC_SymptomsCore.ChestPain, MC_SymptomsCore.Chesttightness,
				MC_SymptomsCore.Cough, MC_SymptomsCore.Diarrhea, MC_SymptomsCore.DifficultySwallowing, MC_SymptomsCore.Frequentpee, MC_SymptomsCore.FrequentStools, MC_SymptomsCore.Heartburn,
				MC_SymptomsCore.MusclePain,MC_SymptomsCore.Nausea, MC_SymptomsCore.ReducedApetite, MC_SymptomsCore.Stomachache, MC_SymptomsCore.Vomiting,
				MC_SymptomsCore.WeightLoss));
			
			roomPool.Add (new MC_RoomSymptomsData (MC_RoomCore.Infirmary, MC_SymptomsCore.AnklePain, MC_SymptomsCore.ArmPain, MC_SymptomsCore.LegPain,
				MC_SymptomsCore.WristPain));
		}

		public void RoomScanner(MC_RoomCore roomC, ref MC_IllnessDiscoveryData ilda){
			// The room is recorded before the lookup, so even a room type missing from the pool
			// drops out of later suggestions.
			ilda.visitedRooms.Add (roomC);
			// This placeholder has an empty symptom list, and found shows whether a real entry
			// replaced it.
			MC_RoomSymptomsData roomH = new MC_RoomSymptomsData (MC_RoomCore.GP);
			bool found = false;
			foreach (MC_RoomSymptomsData item in roomPool) {
				if (item.roomType == roomC) {
					roomH = item;
					found = true;
				}
			}
			if (!found) {
				return;
			}
			// The loop walks the hidden illness's list rather than the room's, so found symptoms
			// keep that illness's order, and the Contains check stops a repeated scan from adding
			// duplicates.
			foreach (MC_SymptomsCore symp in ilda.illnessToDiscover.symptomsList) {
				if (roomH.symptomsList.Contains (symp)) {
					if (!ilda.discoveredSymptomsList.Contains (symp)) {
						ilda.discoveredSymptomsList.Add (symp);

					}
				}
			}
		}

		public Dictionary<MC_RoomCore, int> GetRoomsForSymptoms(MC_IllnessDiscoveryData ildd){
			Dictionary<MC_RoomCore, int> returnRooms = new Dictionary<MC_RoomCore, int> ();
			foreach (MC_RoomSymptomsData item in roomPool) {
				// Visited rooms are skipped, so a room button disappears once it has been used.
				if (!ildd.visitedRooms.Contains (item.roomType)) {
					int numberRight = 0;
					foreach (MC_SymptomsCore symp in ildd.discoveredSymptomsList) {
						if (item.symptomsList.Contains (symp)) {
							numberRight++;
						}
					}
					// A room's score counts found symptoms it lists, not symptoms it could still
					// reveal. Example with Cough, Fever and Chills found: Orl 2, Pulmo 1, Cardio 1
					// and Gastro 1, while Lab, Xray, Psy and Infirmary score 0 and are left out.
					if (numberRight > 0) {
						if (!returnRooms.ContainsKey (item.roomType)) {
							returnRooms.Add (item.roomType, numberRight);
						}
					}
				}
			}
			// The result is a new map on each call, and it is empty when nothing has been found or
			// every matching room is visited.
			return returnRooms;
		}
	}
}
