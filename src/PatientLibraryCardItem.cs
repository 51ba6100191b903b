/*
 * Draws one illness card in the patient library and tracks which card is selected. Init sets the
 * illness, and Refresh shows its name and, once the illness is discovered, its patient portrait;
 * otherwise it shows an unknown image. Clicking a discovered card tells the library panel and
 * selects the card, while clicking an undiscovered one shows a message and plays the
 * invalid-placement sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PatientLibraryCardItem : MonoBehaviour
{
	/// <summary>
	/// Shared by all cards; SetSelectedCard turns the previous card blue before marking the new one
	/// green.
	/// </summary>
	private static PatientLibraryCardItem SelectedCard;

	public Image BgImage;
	public Image IllnessImage;
	public Image UnknownIllnessImage;
	public TextMeshProUGUI IllnessName;
	public IllnessType IllnessType;

	public Sprite BlueCardBg;
	public Sprite GreenCardBg;

	void Awake()
	{
		// Each card starts with the blue background.
		SetSelected (false);
	}

	public void Init(IllnessType illnessType)
	{
		IllnessType = illnessType;

		Refresh ();
	}

	public void Refresh()
	{
		Illness illness = IllnessManager.GetIllnessByType (IllnessType);

		// An unknown illness type leaves the card as it was.
		if (illness == null)
		{
			return;
		}

		if (IllnessName != null)
		{
			IllnessName.text = illness.Name;
		}

		if (IllnessImage != null)
		{
			if (IllnessManager.IsIllnessDiscovered (IllnessType))
			{
				PatientSubClass patientSubClass = IllnessManager.GetPatientSubClassForIllness(IllnessType);
				Sprite icon = PersonManager.GetPatientPortrait(patientSubClass, IllnessType);
				IllnessImage.sprite = icon;

				IllnessImage.gameObject.SetActive (true);
				UnknownIllnessImage.gameObject.SetActive (false);
			}
			else
			{
				IllnessImage.gameObject.SetActive (false);
				UnknownIllnessImage.gameObject.SetActive (true);
			}
		}
	}

	public void OnClick()
	{
		if (IllnessManager.IsIllnessDiscovered (IllnessType))
		{
			UISingleton<PatientLibraryPanel>.Instance.PatientCardClicked (IllnessType);
			SetSelectedCard (this);
		}
		else
		{
			string message = LocalizationManager.GetText ("UI_LIBRARY_NOTDISCOVERED_ILLNESS_TEXT");
			UIController.Instance.ShowInfoMessage (message);
			AudioManager.Instance.PlaySoundFX (AudioManager.SoundFXType.InvalidPlacement);
		}
	}

	public void SetSelected(bool flag)
	{
		Sprite bgSprite = null;

		if (flag)
		{
			bgSprite = GreenCardBg;
		}
		else
		{
			bgSprite = BlueCardBg;
		}

		if (BgImage != null)
		{
			BgImage.sprite = bgSprite;
		}
	}

	/// <summary>
	/// Passing null clears the selection by turning the previous card blue.
	/// </summary>
	public static void SetSelectedCard(PatientLibraryCardItem card)
	{
		if (SelectedCard != null)
		{
			SelectedCard.SetSelected (false);
		}

		SelectedCard = card;

		if (SelectedCard != null)
		{
			SelectedCard.SetSelected (true);
		}
	}
}
