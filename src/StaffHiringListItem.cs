/*
 * Fills one row of the staff hiring list from a StaffContainer: portrait, name, three attribute
 * bars, hire cost and button label. Init stores the container and redraws the row. Awake wires the
 * child button so that a click passes the stored container to the callback set through
 * AddOnClickAction. Only one callback is kept, so a later AddOnClickAction replaces the earlier
 * one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StaffHiringListItem : MonoBehaviour
{
	public Image Portrait;
	public TextMeshProUGUI Name;
	public LoaderBarWithIcon SkillBar;
	public LoaderBarWithIcon CharismaBar;
	public LoaderBarWithIcon StaminaBar;
	public TextMeshProUGUI HireCost;
	public TextMeshProUGUI HireButtonText;

	private Action<StaffContainer> onClickAction;
	private StaffContainer assignedContainer;

	private void Awake()
	{
		var button = GetComponentInChildren<Button>();
		button.onClick.AddListener(OnClick);
	}

	/// <summary>
	/// A null container leaves the row's previous container and display untouched.
	/// </summary>
	public void Init(StaffContainer container)
	{
		if(container == null)
		{
			return;
		}
		this.assignedContainer = container;
		this.Refresh();
	}

	private void Refresh()
	{
		HireButtonText.text = LocalizationManager.GetText("UI_HIRINGLIST_BUTTON_HIRE_TEXT");

		if(assignedContainer == null)
		{
			return;
		}

		if(Portrait != null)
		{
			Sprite portrait = PersonManager.GetStaffPortrait(assignedContainer.PersonType, assignedContainer.Gender, assignedContainer.GetPortraitIndex());
			Portrait.sprite = portrait;
		}

		if(Name != null)
		{
			Name.text = assignedContainer.GetName();
		}

		if(SkillBar != null)
		{
			SkillBar.ChangeText(string.Format(LocalizationManager.GetText("STAFF_STATS_SKILL_TEXT"), assignedContainer.Skill));
			// Each bar maps its attribute from the MinStaffAttribute..MaxStaffAttribute range onto
			// 0..1, while the text shows the raw value. For example, with a 1..10 range a skill of
			// 7 fills (7-1)/9 ≈ 0.67.
			var skillPercent = (float)(assignedContainer.Skill - GalvoviaSettings.MinStaffAttribute) / (float)(GalvoviaSettings.MaxStaffAttribute - GalvoviaSettings.MinStaffAttribute);
			SkillBar.ChangeBarFill(skillPercent);
		}

		if(CharismaBar != null)
		{
			CharismaBar.ChangeText(string.Format(LocalizationManager.GetText("STAFF_STATS_CHARISMA_TEXT"), assignedContainer.Charisma));
			var charismaPercent = (float)(assignedContainer.Charisma - GalvoviaSettings.MinStaffAttribute) / (float)(GalvoviaSettings.MaxStaffAttribute - GalvoviaSettings.MinStaffAttribute);
			CharismaBar.ChangeBarFill(charismaPercent);
		}

		if(StaminaBar != null)
		{
			StaminaBar.ChangeText(string.Format(LocalizationManager.GetText("STAFF_STATS_STAMINA_TEXT"), assignedContainer.Stamina));
			var max = GalvoviaSettings.MaxStaffAttribute;
			var min = GalvoviaSettings.MinStaffAttribute;
			var staminaPercent = (float)(assignedContainer.Stamina - min) / (float)(max - min);
			StaminaBar.ChangeBarFill(staminaPercent);
		}

		if(HireCost != null)
		{
			string textColor = Constants.HexColorWhite;
			string text = string.Empty;
			if(assignedContainer != null)
			{
				// UIUtil builds the displayed cost text, colored by money, from the container's
				// regular-currency staff cost.
				text = UIUtil.GetMoneyBasedColoredText(assignedContainer.GetStaffCost(), Currency.Regular);
			}
			HireCost.text = text;
		}
	}

	/// <summary>
	/// A click before Init passes a null container; a click before any callback is set does
	/// nothing.
	/// </summary>
	private void OnClick()
	{
		if(onClickAction != null)
		{
			onClickAction(assignedContainer);
		}
	}

	public void AddOnClickAction(Action<StaffContainer> action)
	{
		onClickAction = action;
	}
}
