/*
 * Fills one item card with a sprite, a name and optional "new" and "one more" banners, then
 * activates it. SetMaterial applies one material to both the background and the item image. Each
 * unassigned UI reference is skipped, so a card may leave any of them empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SimpleItemDisplayCard : MonoBehaviour 
{
	public Image CardImage;
	public TextMeshProUGUI CardName;
	public GameObject NewObjectBanner;
	public GameObject OneMoreBanner;
	public Image BgImage;
	public TextMeshProUGUI BannerNewText;

	public void Init(Sprite sprite, string name, bool isNew, bool isOneMore)
	{
		if (CardImage != null)
		{
			CardImage.sprite = sprite;
		}

		if (CardName != null)
		{
			CardName.text = name;
		}

		if (BannerNewText != null)
		{
			BannerNewText.text = LocalizationManager.GetText("GENERIC_NEW_TEXT");
		}

		if (NewObjectBanner != null)
		{
			NewObjectBanner.SetActive(isNew);
		}

		if (OneMoreBanner != null)
		{
			OneMoreBanner.SetActive(isOneMore);
		}

		gameObject.SetActive(true);
	}

	public void SetMaterial(Material mat)
	{
		if (BgImage != null)
		{
			BgImage.material = mat;
		}

		if (CardImage != null)
		{
			CardImage.material = mat;
		}
	}
}
