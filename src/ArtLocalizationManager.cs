/*
 * Builds a sprite table once per Awake by joining the current language code with a fixed base name
 * for each art code and looking the result up in one sprite atlas loaded from Resources;
 * GetLocalizedSprite then reads from that static table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ArtLocalizationManager : MonoBehaviour
{
	/// <summary>
	/// Every LocalizedArtCode except None needs an entry here, because the loader indexes this
	/// table directly.
	/// </summary>
	private static Dictionary<LocalizedArtCode, string> LocalizedArtNames = new Dictionary<LocalizedArtCode, string>()
	{
		{ LocalizedArtCode.LevelUp, "level_up" },
		{ LocalizedArtCode.GreatJob, "great_job" },
		{ LocalizedArtCode.QuestComplete, "quest_complete" }
	};

	private static Dictionary<LocalizedArtCode, Sprite> LocalizedArt;
	
	void Awake()
	{	
		LoadCurrentLanguageArt();
	}

	static private void LoadCurrentLanguageArt()
	{
		LanguageType currentLanguage = LocalizationManager.CurrentLanguage;
		string spriteAtlasPath = "sprite_atlases/localization"; // SPRITE_ATLAS_DIRECTORY
		SpriteAtlas atlas = Resources.Load<SpriteAtlas>(spriteAtlasPath);
		LocalizedArt = new Dictionary<LocalizedArtCode, Sprite>();

		// for every art 
		LocalizedArtCode[] allArt = EnumUtil.GetValues<LocalizedArtCode>();
		foreach (LocalizedArtCode aArt in allArt)
		{
			if (aArt == LocalizedArtCode.None)
				continue;

			// With a language code of fr, LevelUp becomes fr_level_up.
			string spriteName = LocalizationManager.GetCurrentLanguageCode() + "_" + LocalizedArtNames[aArt];

			Sprite sprite = atlas.GetSprite(spriteName);
			if (sprite != null)
			{
				LocalizedArt[aArt] = sprite;
			}
			else
			{
				Debug.Log("could not find art with name " + spriteName + " for code " + aArt);
			}
		}
	}

	static public Sprite GetLocalizedSprite(LocalizedArtCode artCode)
	{
		// Codes whose sprite was missing from the atlas, and None, have no entry and yield null.
		if (LocalizedArt.ContainsKey(artCode))
		{
			return LocalizedArt[artCode];
		}
		else
		{
			return null;
		}
	}
}
