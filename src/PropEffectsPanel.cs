/*
 * Shows a button for each walk bonus a prop has, and a short-lived bubble that explains the bonus.
 * Refresh reads the health-loss and happiness walk modifiers for a prop type and variation, shows
 * each button only when its modifier is above zero, and hides the bubble. Clicking a button sets
 * the bubble text, shows the bubble and moves it sideways under that button. Showing the bubble
 * restarts a single hide coroutine that closes it after 2.25 seconds, and disabling the panel
 * closes it at once.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PropEffectsPanel : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI effectsBubbleText;

	[SerializeField]
	private GameObject effectsPopupBubble;

	[SerializeField]
	private GameObject healthLossBonusButton;

	[SerializeField]
	private GameObject happinessLossBonusButton;

	/// <summary>
	/// Handle of the pending auto-hide, kept so that a new click can cancel the old timer.
	/// </summary>
	private Coroutine bubbleHideCoroutine;

	public void Refresh(PropType propType, int modelVariation)
	{
		int propHealthLossWalkModifier = PropDefinition.GetPropHealthLossWalkModifier(propType, modelVariation);
		int propHappinessWalkModifier = PropDefinition.GetPropHappinessWalkModifier(propType, modelVariation);
		ToggleHealthLossBonus(propHealthLossWalkModifier > 0);
		ToggleHappinessLossBonus(propHappinessWalkModifier > 0);
		ToggleEffectBubble(show: false);
	}

	private void ToggleHealthLossBonus(bool showButton)
	{
		if (healthLossBonusButton)
		{
			healthLossBonusButton.SetActive(showButton);
		}
	}

	private void ToggleHappinessLossBonus(bool showButton)
	{
		if (happinessLossBonusButton)
		{
			happinessLossBonusButton.SetActive(showButton);
		}
	}

	public void HealthLossButtonClicked()
	{
		UpdateEffectBubbleText(LocalizationManager.GetText("PROP_EFFECT_REDUCESHEALTHLOSS_TEXT"));
		ToggleEffectBubble(show: true);
		MoveEffectsBubble(healthLossBonusButton);
	}

	public void HappinessLossButtonClicked()
	{
		UpdateEffectBubbleText(LocalizationManager.GetText("PROP_EFFECT_REDUCESHAPPINESSLOSS_TEXT"));
		ToggleEffectBubble(show: true);
		MoveEffectsBubble(happinessLossBonusButton);
	}

	private void UpdateEffectBubbleText(string text)
	{
		if (effectsBubbleText)
		{
			effectsBubbleText.text = text;
		}
	}

	private void ToggleEffectBubble(bool show)
	{
		if (effectsPopupBubble)
		{
			effectsPopupBubble.SetActive(show);
		}
		if (show)
		{
			// Stopping the earlier timer keeps a second click from having its bubble closed before
			// the full 2.25 seconds.
			if (bubbleHideCoroutine != null)
			{
				StopCoroutine(bubbleHideCoroutine);
			}
			bubbleHideCoroutine = StartCoroutine(HideEffectBubble(2.25f));
		}
		else
		{
			// Hiding only drops the handle; when HideEffectBubble calls this, its own coroutine is
			// already finishing.
			bubbleHideCoroutine = null;
		}
	}

	private IEnumerator HideEffectBubble(float delay)
	{
		yield return new WaitForSeconds(delay);
		ToggleEffectBubble(show: false);
	}

	private void MoveEffectsBubble(GameObject target)
	{
		if (target == null || effectsPopupBubble.gameObject == null)
		{
			return;
		}
		RectTransform targetRect = target.GetComponent<RectTransform>();
		RectTransform bubbleRect = effectsPopupBubble.GetComponent<RectTransform>();
		if (targetRect == null || bubbleRect == null)
		{
			return;
		}
		// Only the x of the button's anchored position is copied; the bubble keeps its own y.
		bubbleRect.anchoredPosition = new Vector2(targetRect.anchoredPosition.x, bubbleRect.anchoredPosition.y);
	}

	private void OnDisable()
	{
		// Closes the bubble so that it is not still open when the panel is enabled again.
		ToggleEffectBubble(show: false);
	}
}
