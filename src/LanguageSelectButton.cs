/*
 * Labels a language button with that language's name from LanguagesData and, on click, makes the
 * language current and asks the game loop to close and reload the hospital scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LanguageSelectButton : MonoBehaviour 
{
	TextMeshProUGUI LanguageNameLabel;
	Image FlagImage;

	public LanguageType ButtonLanguage;

	// Use this for initialization
	void Start () 
	{
		LanguageNameLabel = transform.GetComponentInChildren<TextMeshProUGUI>();
		if(LanguageNameLabel != null)
		{
			LanguageNameLabel.text = LanguagesData.GetLanguageLocalizedName(ButtonLanguage);
		}

		Button button = GetComponent<Button>();
		if(button != null)
		{
			button.onClick.AddListener(OnClick);
		}
	}

	void OnClick()
	{
		// The language is set first, so it is already current when the reload starts.
		LocalizationManager.CurrentLanguage = ButtonLanguage;
		GameLoopController.Instance.CloseHospitalSceneAndReload();
	}
}
