/*
 * Refreshes four score bars (health, happiness, beauty and total) from a patient's VIP data. All
 * four go through one formatter that clamps the score to 0..1, shows a whole percentage rounded
 * down and sets the fill. A missing VIP data object or an unassigned bar is skipped.
 */
using UnityEngine;

public class VipPatientScorePanel : MonoBehaviour
{
	[SerializeField]
	public LoaderBarWithIcon HealthScoreBar;
	[SerializeField]
	public LoaderBarWithIcon HappinessScoreBar;
	[SerializeField]
	public LoaderBarWithIcon BeautyScoreBar;
	[SerializeField]
	public LoaderBarWithIcon TotalScoreBar;

	public void Refresh(Patient patient)
	{
		if(patient == null)
		{
			return;
		}

		RefreshHealthScore(patient.VipData);
		RefreshHappinessScore(patient.VipData);
		RefreshBeautyScore(patient.VipData);
		RefreshTotalScore(patient.VipData);
	}

	private void RefreshHealthScore(PatientVipData vipData)
	{
		if(vipData == null)
		{
			return;
		}
		float healthScore = vipData.GetHealthScore();
		this.RefreshScoreBar(healthScore, HealthScoreBar);
	}

	private void RefreshHappinessScore(PatientVipData vipData)
	{
		if(vipData == null)
		{
			return;
		}
		float happinessScore = vipData.GetHappinessScore();
		this.RefreshScoreBar(happinessScore, HappinessScoreBar);
	}

	private void RefreshBeautyScore(PatientVipData vipData)
	{
		if(vipData == null)
		{
			return;
		}
		float beautyScore = vipData.GetBeautyScore();
		this.RefreshScoreBar(beautyScore, BeautyScoreBar);
	}

	private void RefreshTotalScore(PatientVipData vipData)
	{
		if(vipData == null)
		{
			return;
		}
		float totalScore = vipData.GetTotalScore();
		this.RefreshScoreBar(totalScore, TotalScoreBar);
	}

	private void RefreshScoreBar(float score, LoaderBarWithIcon bar)
	{
		if(bar == null)
		{
			return;
		}
		score = Mathf.Clamp(score, 0, 1);
		// Flooring keeps the text from rounding up: 0.996 becomes 0.99 and shows "99%" rather than
		// "100%".
		float floatPercent = Mathf.Floor(score * 100); //used to round 0.xx
		floatPercent /= 100;
		string scoreText = string.Format("{0:0%}", floatPercent);
		float percent = 0f;
		// The fill uses the clamped but unfloored score, so 0.996 fills the bar to 0.996 while the
		// text reads 99%.
		if(score != 0)
		{
			percent = score / 1f;
		}
		bar.ChangeText(scoreText);
		bar.ChangeBarFill(percent);
	}
}
