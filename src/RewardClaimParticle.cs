/*
 * A pooled screen-space reward icon that waits a short random delay and then flies toward a target
 * point. On arrival, it credits the matching currency counter or plays the store animation on the
 * main UI. Init must be called after the object is taken from the pool, because Update does
 * nothing until Init sets initialized. FinishClaim returns the object to the pool and clears that
 * flag again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardClaimParticle : MonoPoolObject
{
    public ClaimVFXType claimType;

    public Vector3 target;

    private Vector3 coinSpeed;

    /// <summary>
    /// Seconds to wait before moving. It is randomized once in OnAwake and counted down in Update.
    /// </summary>
    private float delayStart = 0;
    /// <summary>
    /// Records whether the target started below the particle. Update then ends the flight as soon
    /// as the particle crosses the target's height in that direction.
    /// </summary>
    private bool movingDownward;
    /// <summary>
    /// Acceleration toward the target in units per second squared. SetParticleSpeed overwrites this
    /// default with a value between 1000 and 1200.
    /// </summary>
    private float gravityIntensity = 700f;
    /// <summary>
    /// Distance to the target below which the flight counts as arrived.
    /// </summary>
    private float targetTreshold = 40f;

    public int amount;

    private Animator animator;

    private bool initialized = false;

    /// <summary>
    /// Animator state played for each claim type. Init looks the type up with the indexer, so a
    /// type missing from this map throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<ClaimVFXType, string> ClaimParticleAnimNames =
        new Dictionary<ClaimVFXType, string>()
        {
            { ClaimVFXType.Coin, "coin_fly_anim" },
            { ClaimVFXType.Heart, "heart_fly_anim" },
            { ClaimVFXType.Diamond, "diamond_fly_anim" },
            { ClaimVFXType.Star, "star_fly_anim" },
            { ClaimVFXType.RoomStorage, "box_fly" }
        };

    protected override void OnAwake()
    {
        base.OnAwake();

        delayStart = UnityEngine.Random.Range(0.05f, 0.35f);

        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }

        // Passing true keeps the world position while moving under the shared claim-particle
        // parent.
        transform.SetParent( VFXManager.Instance.ClaimParticlesParent, true );
        transform.localScale = new Vector3( 1.25f, 1.25f, 1.25f );
    }

    public void Init( ClaimVFXType claimType, Vector3 screenPos, Vector3 target, int amount )
    {
        this.claimType = claimType;
        this.amount = amount;

        transform.position = screenPos;

        this.target = target;
        this.SetParticleSpeed();
        this.gameObject.SetActive(true);
        
        if (this.animator != null)
        {
            animator.Play(ClaimParticleAnimNames[this.claimType]);
        }

        initialized = true;
    }

    private void SetParticleSpeed()
    {
        this.gravityIntensity = UnityEngine.Random.Range(1000f, 1200);

        var verticalSpeed = 35;
        this.movingDownward = false;

        // The starting velocity is always 35 to the right and 35 up, or 35 down if the target lies
        // lower. For example, starting at y 100 with the target at y 500 gives (35, 35, 0), and
        // the flight ends once y passes 500.
        if (target.y < this.transform.position.y)
        {
            this.movingDownward = true;
            verticalSpeed = -verticalSpeed;
        }

        this.coinSpeed = new Vector3(35, verticalSpeed, 0);
    }

    private void Update()
    {
        if (!initialized)
        {
            return;
        }

        if (this.delayStart > 0f)
        {
            this.delayStart -= Time.deltaTime;
        }
        else
        {
            // The particle moves by its current velocity first. The velocity is then pulled toward
            // the target, so it curves in from its initial sideways push.
            this.transform.position = this.transform.position + this.coinSpeed * Time.deltaTime;
            this.coinSpeed = this.coinSpeed + (gravityIntensity * (this.target - this.transform.position).normalized) * Time.deltaTime;

            var goingDown = this.movingDownward && this.transform.position.y < target.y;
            var goingUp = !this.movingDownward && this.transform.position.y > target.y;

            if (Vector3.Distance(this.target, this.transform.position) < targetTreshold || 
                goingDown || goingUp)
            {
                this.FinishClaim();
            }
        }
    }

    /// <summary>
    /// The shown amount is applied before the object goes back to the pool. Clearing initialized
    /// stops Update from moving a pooled object until the next Init.
    /// </summary>
    private void FinishClaim()
    {
        this.PlayOnParticleHitAnim();
        this.ReturnToPool();

        initialized = false;
    }

    void PlayOnParticleHitAnim()
    {
        if ( this.claimType == ClaimVFXType.Coin )
        {
            UIController.Instance.MainUIController.AddShownMoney( amount );
            UIController.Instance.MainUIController.ShowMoneyGainIconAnim();
        }
        else if ( claimType == ClaimVFXType.Diamond )
        {
            UIController.Instance.MainUIController.AddShownPremiumMoney( amount );
            UIController.Instance.MainUIController.ShowPremiumMoneyGainIconAnim();
        }
        else if ( claimType == ClaimVFXType.Star )
        {
            UIController.Instance.MainUIController.AddShownExp( amount );
            UIController.Instance.MainUIController.ShowExpGainIconAnim();
        }
        else if ( claimType == ClaimVFXType.Heart )
        {
            UIController.Instance.MainUIController.AddShownRep( amount );
            UIController.Instance.MainUIController.ShowRepGainIconAnim();
        }
        else if ( claimType == ClaimVFXType.RoomStorage )
        {
            UIController.Instance.MainUIController.ShowMainStoreButtonAnimation();
        }
    }
}
