/*
 * Pairs an illness type with a list copied from its params symptoms, and with no Equals override
 * the dictionary keys compare by reference.
 */
using UnityEngine;
using SIProcessor;
using System.Collections.Generic;

namespace SIProcessor
{
	public class MC_IllnessRecord
	{
		public MC_IllnessCore illnessType;
		public List<MC_SymptomsCore> symptomsList;
		public MC_IllnessRecord (MC_IllnessCore illnessName, params MC_SymptomsCore[] symptomsSet)
		{
			illnessType = illnessName;
			symptomsList = new List<MC_SymptomsCore> (symptomsSet);
		}
		
	}
}
