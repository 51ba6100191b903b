/*
 * Pairs a room type with the symptoms a scan there can reveal, copying the params array into a
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using SIProcessor;

namespace SIProcessor
{
		public class MC_RoomSymptomsData
		{
		public MC_RoomCore roomType;
		public List<MC_SymptomsCore> symptomsList;
			public MC_RoomSymptomsData (MC_RoomCore roomName, params MC_SymptomsCore[] symptomsSet)
			{
			roomType = roomName;
			symptomsList = new List<MC_SymptomsCore> (symptomsSet);
			}

		}
}
