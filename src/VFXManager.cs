/*
 * Spawns pooled visual effects: world particles keyed by effect type, sprite and number pop-ups at
 * a world point, and reward particles that travel from a start point to a HUD target. Init must
 * run before any Create call, since it builds every pool and the claim target map from
 * ResourcesManager prefabs; Clear empties the pools again. Every creation path first asks
 * ShouldCreateParticles. In testing mode, setup and teardown are both skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlleTro.Analytics;

public class VFXManager : MonoBehaviour
{
	private static VFXManager instance;
	/// <summary>
	/// Resolved lazily from the loaded scene on first access and then cached; it stays null if no
	/// VFXManager object exists.
	/// </summary>
	public static VFXManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<VFXManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// The number of objects each pool starts with in Init. Claim particles get the largest pool
	/// because one claim can spawn up to 25 of them.
	/// </summary>
	private static readonly int initialClaimParticles = 30;
	private static readonly int initialTextUpParticles = 4;
	
	#region Claimed

	// To prevent closure garbage allocation in lambda expressions
	private Action<RewardClaimParticle> OnClaimParticleAwakeAction = (particle) => MonoPoolObject.DefaultAwakeAction(particle);
	private Action<RewardClaimParticle> OnClaimParticleSleepAction = (particle) => MonoPoolObject.DefaultSleepAction(particle);

	private MonoPoolWrapper<RewardClaimParticle> claimParticlePool;

	public Transform GoldClaimParticlesTarget = null;
	public Transform HeartClaimParticlesTarget = null;
	public Transform DiamondClaimParticlesTarget = null;
	public Transform StarClaimParticlesTarget = null;
	public Transform RoomStorageClaimParticlesTarget = null;

	/// <summary>
	/// Maps each claim effect type to the transform its particles travel toward; Init fills it from
	/// the five public targets.
	/// </summary>
	private Dictionary<ClaimVFXType, Transform> ClaimTransformTargets;
	public Transform ClaimParticlesParent;

	#endregion

	#region Text up

	// To prevent closure garbage allocation in lambda expressions
	private Action<WorldParticleText> OnWorldTextAwakeAction = (particle) => MonoPoolObject.DefaultAwakeAction(particle);
	private Action<WorldParticleText> OnWorldTextSleepAction = (particle) => MonoPoolObject.DefaultSleepAction(particle);

	private MonoPoolWrapper<WorldParticleText> worldTextParticlePool;

	#endregion

	#region World VFX Pools

	/// <summary>
	/// Holds one pool for each RegularWorldParticles entry that has a prefab. A type with no entry
	/// here makes the Create methods log an error.
	/// </summary>
	private Dictionary<WorldVFXType, MonoPoolWrapper<WorldParticle>> worldParticlesPools;

	const int InitialWorldParticles = 3;

	// To prevent closure garbage allocation in lambda expressions
	private Action<WorldParticle> OnWorldParticleAwakeAction = (particle) => MonoPoolObject.DefaultAwakeAction(particle);
	private Action<WorldParticle> OnWorldParticleSleepAction = (particle) => MonoPoolObject.DefaultSleepAction(particle);
	#endregion

	// Add more if necessary
	private static List<WorldVFXType> RegularWorldParticles = new List<WorldVFXType>()
	{
		WorldVFXType.StarBlueBlast,
		WorldVFXType.StarBurstGreen,
		WorldVFXType.PatientHeal,
		WorldVFXType.SmokePoof,
		WorldVFXType.DeathSmokePoof,
		WorldVFXType.PatientBoosterNegative,
		WorldVFXType.PatientBoosterPositive,
		WorldVFXType.StarPoof,
		WorldVFXType.WorldSpriteUp,
		WorldVFXType.FireworksLarge
	};
	
	public void Init()
	{
		if (GalvoviaSettings.IsTesting) return;

		ClaimTransformTargets = new Dictionary<ClaimVFXType, Transform>()
		{
			{ ClaimVFXType.Coin, GoldClaimParticlesTarget },
			{ ClaimVFXType.Heart, HeartClaimParticlesTarget },
			{ ClaimVFXType.Diamond, DiamondClaimParticlesTarget },
			{ ClaimVFXType.Star, StarClaimParticlesTarget },
			{ ClaimVFXType.RoomStorage, RoomStorageClaimParticlesTarget },
		};

		var claimPrefab = ResourcesManager.Instance.ClaimParticlePrefab;

		// Pre-load claim particle pool
		claimParticlePool = new MonoPoolWrapper<RewardClaimParticle>(
			claimPrefab,
			initialClaimParticles,
			OnClaimParticleSleepAction,
			OnClaimParticleAwakeAction);

		// Pre-load world text particle pool
		var worldTextUpPrefab = ResourcesManager.Instance.WorldTextUpParticlePrefab;
		worldTextParticlePool = new MonoPoolWrapper<WorldParticleText>(
			worldTextUpPrefab,
			initialTextUpParticles,
			OnWorldTextSleepAction,
			OnWorldTextAwakeAction);

		worldParticlesPools = new Dictionary<WorldVFXType, MonoPoolWrapper<WorldParticle>>();
		for (int i = 0; i < RegularWorldParticles.Count; i++)
		{
			WorldVFXType worldParticleType = RegularWorldParticles[i];
			WorldParticle prefab = GetWorldParticlesPrefab(worldParticleType);
			// Types without a prefab in ResourcesManager get no pool. This shows up later as the
			// error logged in CreateWorldParticles, not as a failure here.
			if (prefab == null) continue;
			worldParticlesPools[worldParticleType] = new MonoPoolWrapper<WorldParticle>(
				prefab,
				InitialWorldParticles,
				OnWorldParticleSleepAction,
				OnWorldParticleAwakeAction);
		}
	}

	public void Clear()
	{
		if (GalvoviaSettings.IsTesting) return;

		claimParticlePool.ClearPool();
		worldTextParticlePool.ClearPool();

		// Clear world particle pools
		foreach (WorldVFXType type in worldParticlesPools.Keys)
		{
			// Clear pool
			if (worldParticlesPools[type] != null)
			{
				worldParticlesPools[type].ClearPool();
			}
		}
		// After this, every world particle request logs an error until Init runs again.
		worldParticlesPools.Clear();
	}

	/// <summary>
	/// This gate is shared by all creation paths: no effects while testing, while the game loop is
	/// not updating, or while GameStateManager reports a hospital visit.
	/// </summary>
	public bool ShouldCreateParticles()
	{
		return !GalvoviaSettings.IsTesting && GameLoopController.ShouldRunUpdate() && ! GameStateManager.IsVisitingHospital;
	}

	public bool ShouldCreateParticlesAtPosition(Vector3 worldPos)
	{
		if (Camera.main == null)
		{
			return false;
		}

		// Viewport coordinates run from 0 to 1 across the screen, so this accepts points within
		// about 0.707 of the centre. A corner at (1,1) gives 0.25 + 0.25 = 0.5 and passes, while
		// (1.3, 0.5) gives 0.64 and is rejected. Depth is ignored.
		var pos = Camera.main.WorldToViewportPoint(worldPos);
		float distSquared = ((Vector2) pos - new Vector2(0.5f, 0.5f)).sqrMagnitude;
		return distSquared <= 0.5f;
	}

	#region Creation/Finish

	private WorldParticle GetWorldParticlesPrefab(WorldVFXType type)
	{
		if (ResourcesManager.Instance.WorldVFXPrefabs.ContainsKey(type))
		{
			return ResourcesManager.Instance.WorldVFXPrefabs[type];
		}

		return null;
	}

	/// <summary>
	/// Takes an object from the type's pool and places it at startPosition; if the pool returns
	/// null, the effect is silently skipped.
	/// </summary>
	public void CreateWorldParticles(Vector3 startPosition, WorldVFXType vfxType)
	{
		if (ShouldCreateParticles())
		{
			if (worldParticlesPools.ContainsKey(vfxType))
			{
				WorldParticle worldParticle = worldParticlesPools[vfxType].GetObjectFromPool();
				if (worldParticle != null)
				{
					worldParticle.Init(vfxType, startPosition);
				}
			}
			else
			{
				Debug.LogError($"No world particle loaded for type {vfxType}. Check if particle is added to " +
					$"RegularWorldParticles list in VFXManager!");
			}
		}
	}

	/// <summary>
	/// Ends a world particle by calling its ReturnToPool; a null particle is ignored.
	/// </summary>
	public void WorldParticleFinished(WorldParticle particle)
	{
		if (particle != null)
		{
			particle.ReturnToPool();
		}
	}

	// Call this after you create a world particle, when you already have the in-game position as Vector3
	public void CreateWorldSpriteUpParticle(Vector3 position, Sprite sprite, float scale = 1f)
	{
		WorldVFXType type = WorldVFXType.WorldSpriteUp;

		if (ShouldCreateParticles())
		{
			if (worldParticlesPools.ContainsKey(type))
			{
				WorldParticle worldParticle = worldParticlesPools[type].GetObjectFromPool();
				if (worldParticle != null)
				{
					// The WorldSpriteUp pool holds plain WorldParticle objects, so the sprite
					// behaviour comes from a WorldParticleSprite component on the same object.
					WorldParticleSprite spriteParticle = worldParticle.GetComponent<WorldParticleSprite>();
					if (spriteParticle != null)
					{
						spriteParticle.Init(type, position, sprite, scale);
					}
				}
			}
			else
			{
				Debug.LogError($"No world particle loaded for type {type}. Check if particle is added to " +
				               $"RegularWorldParticles list in VFXManager!");
			}
		}
	}

	/// <summary>
	/// To use for gold & item movement to Warehouse/HUD, from inventory and claiming VFX.
	/// NOTE:
	/// If world = true startPos will be used for player position, else startPos will be screen space.
	/// This means that for pop-ups from BUild Items from Hospital/Patients/etc, startPosition will be a screen space postion)
	/// </summary>
	/// <param name="worldPos"></param>
	public void CreateClaimParticles(Vector3 startPosition, ClaimVFXType vfxType, int amount, bool worldPos = true)
	{
		if (ShouldCreateParticles())
		{
			// Particles move in screen space, so a world start point is converted with the main
			// camera; when worldPos is false, the caller's value is used as it is.
			Vector3 screenPos;
			if (worldPos)
			{
				screenPos = Camera.main.WorldToScreenPoint(startPosition);
			}
			else
			{
				screenPos = startPosition;
			}

			// Get amount to spawn
			int claimCount = GetRandomParticlesCount(amount);
			
			// Value for each // Round to int and it might not be the same as "amount" so spawn remaining on last claim
			int equalAmounts = amount / claimCount; 

			for (int i = 0; i < claimCount; i++)
			{
				// Create and init particle
				Vector3 posOffset = new Vector3((UnityEngine.Random.value - 1) * 50, (UnityEngine.Random.value - 1) * 50, 0);
				// Random.value lies between 0 and 1, so each axis offset falls between -50 and 0,
				// scattering particles down and to the left of the start in screen units.
				Vector3 p = screenPos + posOffset;
		
				RewardClaimParticle particle = GetClaimParticleFromPool();
				// An empty pool ends the loop, so later particles are not spawned, including the
				// last one that carries the remainder.
				if (particle == null) return;
		
				// The amount is split evenly and the remainder goes to the last particle: 37
				// across 15 particles gives 2 each, and the last gets 2 + 7 = 9, for a total of
				// 37.
				int amountToClaim = equalAmounts;
				if (i == claimCount - 1) //Add remaining amount to claim to last spawned
				{
					amountToClaim += amount % claimCount;
				}
				
				particle.Init(vfxType, p, ClaimTransformTargets[vfxType].position, amountToClaim);
			}
		}
	}
	
	public RewardClaimParticle GetClaimParticleFromPool()
	{
		return claimParticlePool.GetObjectFromPool();
	}

	// Return a random value from 1 to amount, unless it's big, and return a sensible clamped version
	private int GetRandomParticlesCount(int amount)
	{
		// Integer Random.Range excludes its max, so the count is 10 to 19 for amounts from 10 to
		// 49 and 22 to 25 from 50 up. Below 10, min equals max and the count is the amount itself,
		// so each particle carries 1.
		int min;
		int max;

		if (amount < 10)
		{
			min = amount;
			max = amount;
		} 
		else if (amount < 50)
		{
			min = 10;
			max = 20;
		}
		else // Constant more or less for big values
		{
			min = 22;
			max = 26;
		}

		int count = UnityEngine.Random.Range(min, max);

		return Mathf.Min(amount, count); // But never more than total amount (so we can spawn equal amounts)
	}

	/// <summary>
	/// To use text up with single + or - value above some world position
	/// </summary>
	public void CreateWorldTextParticles(Vector3 worldPos, WorldVFXType vfxType, float amount, float delay = 0, float textScale = 1f,
		float lifetime = 0.5f)
	{
		if (!ShouldCreateParticles() || !ShouldCreateParticlesAtPosition(worldPos))
		{
			return;
		}

		// Spawning runs in a coroutine so the optional delay can pass; this overload checks
		// visibility only here, before the delay.
		StartCoroutine(DelayedCreateWorldTextParticles(worldPos, vfxType, amount, delay, textScale, lifetime));
	}

	public void CreateWorldTextParticlesAtObject(IInfoObject infoObj, WorldVFXType vfxType, float amount, float delay = 0, float textScale = 1f,
		float lifetime = 0.5f)
	{
		if (infoObj == null || !ShouldCreateParticles() || !ShouldCreateParticlesAtPosition(infoObj.GetPosition()))
		{
			return;
		}

		StartCoroutine(DelayedCreateWorldTextParticles(infoObj, vfxType, amount, delay, textScale, lifetime));
	}
	
	private IEnumerator DelayedCreateWorldTextParticles(Vector3 worldPos, WorldVFXType vfxType, float amount, float delay, 
		float textScale,
		float lifetime)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		WorldParticleText particleObj = GetWorldTextParticleFromPool();

		if (particleObj == null)
		{
			yield break;
		}
		
		// The value is rounded to an integer for display; Mathf.RoundToInt rounds halves to the
		// even integer, so 2.5 shows as 2.
		particleObj.Init(vfxType, Mathf.RoundToInt(amount), worldPos, textScale, lifetime);
	}

	private IEnumerator DelayedCreateWorldTextParticles(IInfoObject infoObj, WorldVFXType vfxType, float amount, float delay, 
		float textScale, float lifetime)
	{
		if (infoObj == null)
		{
			yield break;
		}
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		// The checks run again after the delay, because the object may have moved or the game
		// state may have changed while waiting.
		if (!ShouldCreateParticles() || !ShouldCreateParticlesAtPosition(infoObj.GetPosition()) || infoObj == null)
		{
			yield break;
		}

		WorldParticleText particleObj = GetWorldTextParticleFromPool();

		if (particleObj == null)
		{
			yield break;
		}

		// The position is read only now, after the delay, and lifted by 0.5 on the y axis.
		Vector3 pos = infoObj.GetPosition() + new Vector3(0,0.5f, 0);
		particleObj.Init(vfxType, Mathf.RoundToInt(amount), pos, textScale, lifetime);
	}

	/// <summary>
	/// Public access to the text pool; the coroutines here check the result for null and skip the
	/// pop-up when it is null.
	/// </summary>
	public WorldParticleText GetWorldTextParticleFromPool()
	{
		return worldTextParticlePool.GetObjectFromPool();
	}
	
	#endregion
}
