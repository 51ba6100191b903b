/*
 * Shows a floating amount, such as a money, happiness, energy, health or experience change, and
 * moves it toward a point offset from where it spawned. Init sets lifetime, colour, sign, icon and
 * font size. Update then accelerates the text toward target each frame until it gets close or
 * rises past it.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class WorldParticleText : WorldParticle
{
	public const int DefaultTextSize = 72;
	public const float DefaultScale = 1f;
	public const float DefaultLifetime = 0.5f;
	private float lifetime;
	
	public Vector3 target;
	private float gravityIntensity = 15f;
	private float targetTreshold = 0.05f;
	private Vector3 coinSpeed = Vector3.zero;
	
	private TextMeshProUGUI particleText;
	
	protected override float LifeTime
	{
		get
		{
			return lifetime;
		}
	}
	
    protected override void OnAwake()
    {
        base.OnAwake();

        if(particleText == null)
		{
			particleText = GetComponentInChildren<TextMeshProUGUI>();
		}
    }

    public void Init(WorldVFXType textType, int amount, Vector3 worldPos, float textScale, float lifetime)
	{
        this.lifetime = lifetime;
		Init(textType, worldPos);
		
		// The target sits 0.6 units further on every axis, so upward motion ends the effect no
		// later than crossing that height.
		target = worldPos + new Vector3(0.6f, 0.6f, 0.6f);
		
		// Negative amounts are red and others green, while money is always light gold. Only
		// positive amounts get a plus sign, so zero shows as a bare 0.
		string hex = amount < 0 ?  Constants.HexColorRed : Constants.HexColorGreen;
		if (ParticleType == WorldVFXType.WorldMoneyStringUp)
		{
			hex = Constants.HexColorLightGold;
		}
		string sign = amount <= 0 ? string.Empty : "+";
		string prefix = UIUtil.GetColoredText(hex, sign, Mathf.RoundToInt(amount).ToString());

		UIUtil.IconType iconType = UIUtil.IconType.Heart;
		if (ParticleType == WorldVFXType.WorldHappinessUp)
		{
			iconType = amount <= 0 ? UIUtil.IconType.BrokenHeart : UIUtil.IconType.Heart;
		}
		else if (ParticleType == WorldVFXType.WorldEnergyLossUp)
		{
			iconType = UIUtil.IconType.Energy;
		}
		else if (ParticleType == WorldVFXType.WorldHealthUp)
		{
			iconType = UIUtil.IconType.RedCross;
		}
        else if (ParticleType == WorldVFXType.WorldExpStringUp)
        {
            iconType = UIUtil.IconType.Star;
        }

        // Money text gets no icon; types not listed above keep the heart.
        string fullMessage = ParticleType != WorldVFXType.WorldMoneyStringUp ? prefix + UIUtil.GetInlineIcon(iconType) : prefix;
		
		if(particleText != null)
		{
			particleText.text = fullMessage;
            // textScale multiplies the 72-point default, so 0.5 gives 36.
            particleText.fontSize = textScale * WorldParticleText.DefaultTextSize;
        }
		
		coinSpeed = Vector3.zero;
        endedEffect = false;
    }
	
	protected override void Update()
	{
		base.Update();
		
		if (!endedEffect)
		{
			// Position moves by the current speed first, then the speed grows by 15 units per
			// second squared toward target.
			transform.position += coinSpeed * Time.deltaTime;
			coinSpeed += gravityIntensity * (target - transform.position).normalized * Time.deltaTime;
		
			// Stops when within 0.05 of target or above its height.
			if (Vector3.Distance(target, transform.position) < targetTreshold || transform.position.y > target.y)
			{
                endedEffect = true;
            }
		}
	}
}
