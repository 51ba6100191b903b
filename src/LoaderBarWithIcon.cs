/*
 * Drives a progress bar made of a fill image, a number label, a title and an animated icon with a
 * glow. The fill and the label can be set directly, or animated by coroutines that lerp from the
 * last shown value to a new target over a short fixed time. Each restart stops the running
 * coroutine of the same kind and continues from the value it had reached. The animated paths and
 * the icon animation do nothing while the game's testing flag is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class LoaderBarWithIcon : MonoBehaviour
{
	public Image BarFillImage;
	public TextMeshProUGUI BarText;
	public TextMeshProUGUI BarTitleText;

	public Image BarIconGlow;
	public Image BarIcon;

	DOTweenAnimation iconAnim;
	DOTweenAnimation glowAnim;
	Coroutine iconAnimCoroutine;
	Coroutine barFillCoroutine;
	Coroutine textAnimCoroutine;

	/// <summary>
	/// Last value shown by the text animation, and currentBarAnimValue by the bar; -1 means nothing
	/// shown yet, so the first call with 0 or more always animates.
	/// </summary>
	long currentAnimValue = -1;
	long currentBarAnimValue = -1;

    /// <summary>
    /// Durations, in seconds, of the text and bar lerps.
    /// </summary>
    float textAnimTime = 0.1f;
    float barFillAnimTime = 0.25f;

    void Awake()
	{
		if(iconAnim == null && BarIcon != null)
		{
			iconAnim = BarIcon.GetComponent<DOTweenAnimation>();
		}
		if(glowAnim == null && BarIconGlow != null)
		{
			glowAnim = BarIconGlow.GetComponent<DOTweenAnimation>();
		}
	}

	#region Bar Fill
	public virtual void ChangeBarFill(float fill)
	{
		if(BarFillImage != null)
		{
			BarFillImage.fillAmount = fill;
		}
	}

	public virtual void ChangeBarFill(float min, float max, bool reverse = false)
	{
		float fill = 0f;
		// A zero max gives an empty bar instead of dividing by zero. For example, min 30 and max
		// 120 give 0.25, or 0.75 when reversed.
		if(max != 0)
		{
			fill = min / (float)max;
		}

		if(reverse)
		{
			fill = 1f - fill;
		}

		ChangeBarFill(fill);
	}

	public void ChangeBarFillColor(Color color)
	{
		if(BarFillImage != null)
		{
			BarFillImage.color = color;
		}
	}

	public void RestartBarFillAnimation(long targetValue, long fillStart, long fillEnd)
	{
		if (GalvoviaSettings.IsTesting)
			return;

		// Skips the restart when the bar's current animated value already equals the target.
		if(targetValue == currentBarAnimValue)
		{
			return;
		}

		if(barFillCoroutine != null)
		{
			StopCoroutine(barFillCoroutine);
		}
		barFillCoroutine = StartCoroutine(SimpleBarFillAnim(currentBarAnimValue, targetValue, fillStart, fillEnd));
	}

	IEnumerator SimpleBarFillAnim(long startingValue, long targetValue, long fillStart, long fillEnd)
	{
		float timer = 0f;
		// The fill maps the value into the fillStart to fillEnd range; for example, value 150 in
		// 100 to 300 gives 0.25. An empty range divides by 1 instead.
		float divisor = fillEnd - fillStart;
		if(divisor == 0)
		{
			divisor = 1;
		}
		while (timer < barFillAnimTime)
		{
			float progress = timer / barFillAnimTime;
			float lerp = Mathf.Lerp(startingValue, targetValue, progress);
			// Updated every frame so that an interrupted animation restarts from where it stopped.
			currentBarAnimValue = (long)lerp;
			float barFill = (lerp - fillStart) / divisor;
			ChangeBarFill(barFill);

			timer += Time.deltaTime;
			yield return null;
		}

		// The loop ends before progress reaches 1, so the exact final value is set here.
		currentBarAnimValue = targetValue;
		float finalFill = (currentBarAnimValue - fillStart) / divisor;
		ChangeBarFill(finalFill);
	}
	#endregion

	#region Text
	public void ChangeText(string newText)
	{
		if(BarText != null && newText != null)
		{
			BarText.text = newText;
		}
	}

	public void ChangeTitleText(string newText)
	{
		if(BarTitleText != null && newText != null)
		{
			BarTitleText.text = newText;
		}
	}

	public void RestartTextAnimation(long newAmount, long labelValue = -1, string textColor = null)
	{
		if (GalvoviaSettings.IsTesting)
			return;

		if(newAmount == currentAnimValue)
		{
			return;
		}

		if(textAnimCoroutine != null)
		{
			StopCoroutine(textAnimCoroutine);
		}
		textAnimCoroutine = StartCoroutine(SimpleTextChangeAnim(currentAnimValue, newAmount, labelValue, textColor));
		// StartCoroutine runs the coroutine up to its first yield before returning, so this
		// assignment replaces the start value it just wrote. Later frames overwrite it again with
		// lerped values.
		currentAnimValue = newAmount;
	}

	IEnumerator SimpleTextChangeAnim(long startingValue, long targetValue, long labelValue, string textColor)
	{
		float timer = 0f;
		while (timer < textAnimTime)
		{
			float progress = timer / textAnimTime;
			currentAnimValue = (long)Mathf.Lerp(startingValue, targetValue, progress);

			string text = NumberToLabeledText(currentAnimValue, labelValue, textColor);
			ChangeText(text);

			timer += Time.deltaTime;
			yield return null;
		}

		currentAnimValue = targetValue;
		ChangeText(NumberToLabeledText(currentAnimValue, labelValue, textColor));
	}

	public static string NumberToLabeledText(long number, long labelValue, string textColor)
	{
		string text = string.Empty;
		// A negative labelValue shows just the number. Otherwise the number is shown as a
		// fraction; for example, 7 and 10 give 7/10.
		if(labelValue < 0)
		{
			text = number.ToString();
		}
		else
		{
			text = number.ToString() + "/" + labelValue;
		}

		if(textColor != null)
		{
			text = UIUtil.GetColoredText(textColor, text);
		}

		return text;
	}
	#endregion

	#region Icon
	public void ChangeIcon(Sprite newIcon)
	{
		if(BarIcon != null && newIcon != null)
		{
			BarIcon.sprite = newIcon;
		}
	}

	public void StartIconAnimation(float delay = -1f)
	{
		if (GalvoviaSettings.IsTesting)
			return;

		if (iconAnimCoroutine != null)
		{
			StopCoroutine(iconAnimCoroutine);
		}

		iconAnimCoroutine = StartCoroutine(PlayDelayedIconAnim(delay));
	}

	IEnumerator PlayDelayedIconAnim(float delay)
	{
		if(delay > 0)
		{
			// A zero or negative delay, including the default of -1, starts the animations
			// immediately.
			yield return new WaitForSeconds(delay);
		}

		if(BarIcon != null)
		{
			UIUtil.StartStopDoTweenAnim(iconAnim, true);
		}
		if(BarIconGlow != null)
		{
			BarIconGlow.gameObject.SetActive(true);
			UIUtil.StartStopDoTweenAnim(glowAnim, true);
		}
	}

	public void StopIconAnimation()
	{
		if (GalvoviaSettings.IsTesting)
			return;

		if(iconAnimCoroutine != null)
		{
			StopCoroutine(iconAnimCoroutine);
		}
		if(BarIcon != null)
		{
			UIUtil.StartStopDoTweenAnim(iconAnim, false);
		}
		if(BarIconGlow != null)
		{
			UIUtil.StartStopDoTweenAnim(glowAnim, false);
			// The glow is hidden after its tween stops, and the next icon animation reactivates
			// it.
			BarIconGlow.gameObject.SetActive(false);
		}
	}
	#endregion
}
