/*
 * Tracks one diagnosis in progress: the hidden illness, the symptoms found so far, the rooms
 * scanned, and two candidate maps that are rebuilt from these after each scan.
 */
using System.Collections.Generic;
using UnityEngine;
using SIProcessor;

namespace SIProcessor
{
	public class MC_IllnessDiscoveryData
	{
		public MC_IllnessRecord illnessToDiscover;
		public List<MC_SymptomsCore> discoveredSymptomsList;
		public Dictionary<MC_IllnessRecord, int> candidateIllness;
		public Dictionary<MC_RoomCore, int> candidateRooms;
		public List<MC_RoomCore> visitedRooms;
		public MC_IllnessDiscoveryData (MC_IllnessRecord illnessToD)
		{
			illnessToDiscover = illnessToD;
			discoveredSymptomsList = new List<MC_SymptomsCore> ();
			candidateIllness = new Dictionary<MC_IllnessRecord, int> ();
			candidateRooms = new Dictionary<MC_RoomCore, int> ();
			visitedRooms = new List<MC_RoomCore> ();
		}
		public void GetPossibleIllnesses(MC_IllnessEncyclopedia illEnc){
			candidateIllness.Clear ();

			foreach (MC_IllnessRecord ill in illEnc.illnessPool) {
				int matchNumber = 0;
				int negativeMatchnumber = 0;
				foreach (MC_SymptomsCore symCore in discoveredSymptomsList) {
					if ( ill.symptomsList.Contains(symCore)) {
						matchNumber++;
					} else {
						// Every symptom found belongs to the hidden illness, so that illness
						// always has zero misses and enters the map once two of its symptoms are
						// found.
						negativeMatchnumber++;
					}
				}
				// Example: with Cough, Fever and Chills found, Pneumonia scores 3-0=3 and
				// CommonCold scores 2-1=1, while an illness with one hit or two misses is left
				// out.
				if (matchNumber > 1) {
					if (negativeMatchnumber < 2) {
						if (!candidateIllness.ContainsKey (ill)) {
							candidateIllness.Add (ill, (matchNumber - negativeMatchnumber));
						}
					}
				}
			}

		}

		public void GetPossibleRooms(MC_RoomClassDefinition mcrcd){
			candidateRooms.Clear ();
			Dictionary<MC_RoomCore, int> tempRoomC = mcrcd.GetRoomsForSymptoms (this);
			candidateRooms = tempRoomC;
		}

	}
}
