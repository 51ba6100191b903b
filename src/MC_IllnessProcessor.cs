/*
 * Runs one round of a diagnosis game on a Unity UI. A random illness is hidden, each room the
 * player picks reveals the symptoms of that illness which the room lists, and the player either
 * tries another room or commits to a diagnosis. All progress lives in one MC_IllnessDiscoveryData
 * that is rescanned and rescored after every room. DoButtons copies the candidates into the dia
 * and roo fields that the press handlers read. Start must run first, because it builds the shared
 * tables and the hidden illness.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using SIProcessor;
public class MC_IllnessProcessor : MonoBehaviour {
	MC_IllnessEncyclopedia illnessHolder;
	MC_RoomClassDefinition roomHolder;
	MC_IllnessDiscoveryData testIllness;
	public Text displayT;
	/// <summary>
	/// Slots 0 and 1 are diagnosis buttons and slots 2 to 4 are room buttons, so at least five must
	/// be assigned.
	/// </summary>
	public Button [] buttonList;
	/// <summary>
	/// These hold the last values DoButtons copied from the candidate maps, and the press handlers
	/// read them instead of the maps.
	/// </summary>
	MC_IllnessCore dia1;
	MC_IllnessCore dia2;
	MC_RoomCore roo1;
	MC_RoomCore roo2;
	MC_RoomCore roo3;
	public Text diagText;
	// Use this for initialization
	void Start () {
		displayT.text = string.Empty;
		illnessHolder = new MC_IllnessEncyclopedia ();
		roomHolder = new MC_RoomClassDefinition ();
		testIllness = new MC_IllnessDiscoveryData (illnessHolder.GetRandomIllness ());
		// The opening scan is GP, which also marks GP visited, so GP is never offered as a room
		// button.
		LetsDoThis (MC_RoomCore.GP);

	}
	void Test(){
		// Example: with Pneumonia hidden, the GP scan finds Cough, Fever and Chills (3), and the
		// Pulmo scan then adds ShortnessofBreath (4).
		testIllness = new MC_IllnessDiscoveryData (illnessHolder.GetIllness (MC_IllnessCore.Pneumonia));
		roomHolder.RoomScanner (MC_RoomCore.GP, ref testIllness);
		int numbuddy = testIllness.discoveredSymptomsList.Count;
		Debug.Log (numbuddy.ToString ());
		testIllness.GetPossibleIllnesses (illnessHolder);
		testIllness.GetPossibleRooms (roomHolder);
		PopulateUI ();

		roomHolder.RoomScanner (MC_RoomCore.Pulmo, ref testIllness);
		Debug.Log (testIllness.discoveredSymptomsList.Count.ToString());
		testIllness.GetPossibleIllnesses (illnessHolder);
		testIllness.GetPossibleRooms (roomHolder);
		Debug.Log ("---");
		PopulateUI ();

	}
	void LetsDoThis(MC_RoomCore romcr){
		roomHolder.RoomScanner (romcr, ref testIllness);
		testIllness.GetPossibleIllnesses (illnessHolder);
		testIllness.GetPossibleRooms (roomHolder);
		// The text shows the symptoms found rather than scores, but the buttons still come from
		// the recomputed candidates.
		PopulateUIWithSymptoms ();

	}
	void PopulateUI(){
		displayT.text = string.Empty;
		foreach (KeyValuePair<MC_IllnessRecord, int> item in testIllness.candidateIllness) {
			Debug.Log (item.Key.illnessType.ToString () + " " + item.Value.ToString ());
			displayT.text += item.Key.illnessType.ToString () + " " + item.Value.ToString () + "\n";
		}
		foreach (KeyValuePair<MC_RoomCore, int> item in testIllness.candidateRooms) {
			Debug.Log (item.Key.ToString () + " " + item.Value.ToString ());
			displayT.text += item.Key.ToString () + " " + item.Value.ToString () + "\n";
		}
		DoButtons ();
	}
	void PopulateUIWithSymptoms(){
		displayT.text = string.Empty;
		foreach (MC_SymptomsCore symp in testIllness.discoveredSymptomsList) {

			displayT.text += symp.ToString () + "\n";
		}
		DoButtons ();
	}
	/// <summary>
	/// Buttons take the first entries in dictionary order, not the highest scores. Slots without a
	/// candidate are hidden until enough candidates exist again.
	/// </summary>
	void DoButtons(){
		List<MC_RoomCore> keyRoom = new List<MC_RoomCore> (testIllness.candidateRooms.Keys);
		List<MC_IllnessRecord> keyIlle = new List<MC_IllnessRecord> (testIllness.candidateIllness.Keys);

		buttonList [2].gameObject.SetActive (keyRoom.Count > 0);
		if (keyRoom.Count > 0) {
			roo1 = keyRoom [0];
			buttonList [2].GetComponentInChildren<Text> ().text = roo1.ToString ();
		}
		buttonList [3].gameObject.SetActive (keyRoom.Count > 1);
		if (keyRoom.Count > 1) {
			roo2 = keyRoom [1];
			buttonList [3].GetComponentInChildren<Text> ().text = roo2.ToString ();
		}
		buttonList [4].gameObject.SetActive (keyRoom.Count > 2);
		if (keyRoom.Count > 2) {
			roo3 = keyRoom [2];
			buttonList [4].GetComponentInChildren<Text> ().text = roo3.ToString ();
		}
		buttonList [0].gameObject.SetActive (keyIlle.Count > 0);
		if (keyIlle.Count > 0) {
			dia1 = keyIlle [0].illnessType;
			buttonList [0].GetComponentInChildren<Text> ().text = dia1.ToString ();
		}
		buttonList [1].gameObject.SetActive (keyIlle.Count > 1);
		if (keyIlle.Count > 1) {
			dia2 = keyIlle [1].illnessType;
			buttonList [1].GetComponentInChildren<Text> ().text = dia2.ToString ();
		}
	}

	public void Button1Press(){
		// Only the illness type is compared, and the press just sets the result text without
		// resetting the round.
		if (dia1 == testIllness.illnessToDiscover.illnessType) {
			diagText.text = "SUCCESS! CONGRATULATIONS!";
		} else {
			diagText.text = "OH NO PATIENT DIED!";
		}
	}
	public void Button2Press(){
		if (dia2 == testIllness.illnessToDiscover.illnessType) {
			diagText.text = "SUCCESS! CONGRATULATIONS!";
		} else {
			diagText.text = "OH NO PATIENT DIED!";
		}
	}
	public void Button3Press(){
		// The scan marks roo1 visited, so it drops out of the next room buttons.
		LetsDoThis (roo1);
	}
	public void Button4Press(){
		LetsDoThis (roo2);
	}
	public void Button5Press(){
		LetsDoThis (roo3);
	}
	// Update is called once per frame
	void Update () {

	}
}
