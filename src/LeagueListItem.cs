/*
 * Fills one scroller cell that describes a league: a medal chosen by the cell's list position, the
 * league name, and up to three bonus badges. Refresh is the only entry point and does nothing for
 * a null league. Each part skips any label that is not assigned in the inspector.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeagueListItem : EnhancedScrollerCellView 
{
	[SerializeField] private Image LeagueSprite;
	[SerializeField] private TextMeshProUGUI LeagueName;
    [SerializeField] private TextMeshProUGUI GiftBoxBonusText;
	[SerializeField] private TextMeshProUGUI IncomeBonusText;
	[SerializeField] private TextMeshProUGUI ProductionBonusText;

	/// <summary>
	/// listIndex selects the medal, so the order of the league list has to match the order of the
	/// medal sprites.
	/// </summary>
	public void Refresh (LeagueContainer league, int listIndex)
	{
		if (league == null) return;

		RefreshLeagueSprite(listIndex);
		RefreshLeagueName(league);
		RefreshLeagueBonuses(league);
	}

	private void RefreshLeagueSprite (int listIndex)
	{
		if (LeagueSprite != null)
		{
			LeagueSprite.sprite = ResourcesManager.Instance.GetLeagueMedal(listIndex);
		}
	}

	private void RefreshLeagueName(LeagueContainer league)
	{
		if (LeagueName != null)
		{
			LeagueName.text = league.Name;
		}
	}

	private void RefreshLeagueBonuses(LeagueContainer league)
	{
		if (IncomeBonusText != null)
		{
			float incomeBonus = league.LeagueBonuses.IncomeBonus;
			if (incomeBonus > 0f)
			{
				// The 0% custom format scales by 100 and shows no decimals, so a bonus of 0.15 is
				// displayed as +15%.
				string text = string.Format("+{0:0%}", incomeBonus);
				IncomeBonusText.text = text;
			}
			// The badge's parent object is hidden when the bonus is zero or negative, so the text
			// only needs updating for positive values.
			IncomeBonusText.transform.parent.gameObject.SetActive(incomeBonus > 0f);
		}
		
		if (GiftBoxBonusText != null)
		{
			float giftBoxBonus = league.LeagueBonuses.GiftBoxBonus;
			if (giftBoxBonus > 0f)
			{
				string text = string.Format("+{0:0%}", giftBoxBonus);
				GiftBoxBonusText.text = text;
			}
			GiftBoxBonusText.transform.parent.gameObject.SetActive(giftBoxBonus > 0f);
		}

		if (ProductionBonusText != null)
		{
			float productionBonus = league.LeagueBonuses.ProductionTimeBonus;
			if (productionBonus > 0f)
			{
				string text = string.Format("+{0:0%}", productionBonus);
				ProductionBonusText.text = text;
			}
			ProductionBonusText.transform.parent.gameObject.SetActive(productionBonus > 0f);
		}
	}
}
