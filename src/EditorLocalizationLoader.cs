/*
 * In the editor only, loads the saved language at Awake if no language is loaded yet.
 */
using UnityEngine;

public class EditorLocalizationLoader : MonoBehaviour {
	void Awake () {
		if (!LocalizationManager.IsLanguageLoaded () && Application.isEditor) {
			LocalizationManager.LoadSavedLanguage ();
		}
	}
}
