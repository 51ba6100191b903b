/*
 * Extends the patient list row with the illness name, live health and happiness bars and a gain
 * animation. Refresh fills the base row and these extras, and FixedUpdate keeps redrawing the bars
 * so they follow the patient between refreshes. The go-to button moves the camera over the
 * patient, passes the patient to GameController.DetailsTapped and then updates the UI state.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DoozyUI;
using DG.Tweening;

public class PatientDetailedListItem : PatientListItem
{
	[SerializeField]
	private TextMeshProUGUI illnessName;
	[SerializeField]
	private LoaderBarWithIcon happinessBar;
	[SerializeField]
	private LoaderBarWithIcon healthBar;
	[SerializeField]
	private DOTweenAnimation boosterGainAnim;
	
	public override void Refresh()
	{
		base.Refresh ();

		RefreshIllnessName ();
		RefreshStatusBars ();
	}

	private void FixedUpdate()
	{
		RefreshStatusBars ();
	}

	private void RefreshIllnessName()
	{
		if (illnessName != null && Patient != null)
		{
			string illnessNameText = Patient.Illness.Name;
			illnessName.text = illnessNameText;
		}
	}

	private void RefreshStatusBars()
	{
		if (Patient == null)
		{
			return;
		}

		if (healthBar != null)
		{
			float health = Patient.Health;
			float maxHealth = Patient.MaxHealth;
			// The label is a fraction of the maximum: 30 of 40 gives 0.75, which "P0" formats as a
			// whole percent, about 75%, laid out for the current culture. The bar itself gets the
			// raw value and the maximum.
			float healthPercentage = health / maxHealth;
			healthBar.ChangeBarFill(health, maxHealth, false);
			string healthLabel = healthPercentage.ToString("P0");
			healthBar.ChangeText(healthLabel);
		}

		if (happinessBar != null)
		{
			float happiness = Patient.Happiness;
			float maxHappiness = Patient.MaxHappiness;
			float happinessPercentage = happiness / maxHappiness;
			happinessBar.ChangeBarFill(happinessPercentage);
			string happinessLabel = happinessPercentage.ToString("P0");
			happinessBar.ChangeText(happinessLabel);
		}
	}

	public void GoToButtonClicked()
	{
		if (Patient == null)
		{
			return;
		}

		CameraManager.Instance.AnimateCameraOverTarget(Patient.Position);
		GameController.Instance.DetailsTapped (Patient);
		UIController.Instance.UpdateUIState ();
	}

	public void PlayHealthGainAnim()
	{
		if (healthBar != null)
		{
			healthBar.StartIconAnimation();
		}
		// Both gain methods play the same shared tween, so only the bar icon animation tells a
		// health gain from a happiness gain.
		UIUtil.StartStopDoTweenAnim(boosterGainAnim, true);
	}

	public void PlayHappinessGainAnim()
	{
		if (happinessBar != null)
		{
			happinessBar.StartIconAnimation();
		}
		UIUtil.StartStopDoTweenAnim(boosterGainAnim, true);
	}
}
