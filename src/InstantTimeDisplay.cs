/// <summary>
/// The pooled timer display shown over a treatment slot (prefab Prefabs/TreatmentSlotDisplay).
/// PooledResourceManager hands it out and it goes back with ReturnToPool.
/// </summary>
public class InstantTimeDisplay : MonoPoolObject
{
}
