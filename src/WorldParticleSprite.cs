/*
 * A sprite effect that drifts toward a point just offset from where it spawned. Once it arrives,
 * it runs the base class's 0.8-second countdown before it is reported finished.
 */
using UnityEngine;

public class WorldParticleSprite : WorldParticle
{
    public SpriteRenderer SpriteRenderer;

    protected override float LifeTime
    {
        get { return 0.8f; }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        if ( SpriteRenderer == null )
        {
            SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
    }

    public Vector3 target;
    private float gravityIntensity = 10;
    private float targetTreshold = 0.05f;
    private Vector3 particleSpeed = Vector3.zero; 

    public void Init( WorldVFXType vfxType, Vector3 worldPos, Sprite sprite, float scale = 1 )
    {
        Init( vfxType, worldPos );
        // The target sits 0.3 units further on every axis.
        target = worldPos + new Vector3( 0.3f, 0.3f, 0.3f );

        if ( SpriteRenderer != null )
        {
            SpriteRenderer.sprite = sprite;
            SpriteRenderer.transform.localScale = new Vector3(20, 20, 20) * scale;
        }

        particleSpeed = Vector3.zero;
        // Cleared after the base Init, so the inherited lifetime countdown waits until the drift
        // below has ended.
        endedEffect = false;
    }

    protected override void Update()
    {
        base.Update();

        if ( !endedEffect )
        {
            transform.position += particleSpeed * Time.deltaTime;
            // The particle starts at rest and accelerates toward the target at 10 units per second
            // squared.
            particleSpeed += gravityIntensity * (this.target - transform.position).normalized * Time.deltaTime;

            // Rising above the target's height also ends the drift. Setting endedEffect then lets
            // base.Update start the countdown on the next frame.
            if ( Vector3.Distance( this.target, transform.position ) < targetTreshold || transform.position.y > target.y)
            {
                endedEffect = true;
            }
        }
    }
}
