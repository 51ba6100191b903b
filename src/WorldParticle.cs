/*
 * A pooled world-space effect that lives for a fixed time and then reports itself to VFXManager as
 * finished. Init sets endedEffect, so the lifetime countdown in Update starts immediately.
 * Subclasses can clear that flag to delay the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldParticle : MonoPoolObject
{
    public WorldVFXType ParticleType;

    protected float timeTillDeath;

    protected bool endedEffect;

    /// <summary>
    /// Large fireworks last 10 seconds, and every other type lasts 2.
    /// </summary>
    protected virtual float LifeTime
    {
        get
        {
            if ( ParticleType == WorldVFXType.FireworksLarge )
            {
                return 10;
            }

            return 2;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnSleep()
    {
        base.OnSleep();
    }

    public void Init( WorldVFXType type, Vector3 worldPos )
    {
        this.ParticleType = type;
        transform.position = worldPos;

        endedEffect = true;
        timeTillDeath = LifeTime;
        gameObject.SetActive( true );
    }

    protected virtual void Update()
    {
        if ( endedEffect )
        {
            if ( timeTillDeath > 0 )
            {
                timeTillDeath -= Time.deltaTime;
            }
            else
            {
                FinishClaim();
            }
        }
    }

    protected virtual void FinishClaim()
    {
        VFXManager.Instance.WorldParticleFinished( this );
    }
}
