/// <summary>
/// A pool that takes its pooled objects back; MonoPoolObject.ReturnToPool goes through it.
/// </summary>
public interface IMonoPool
{
    void ReturnObject(MonoPoolObject pooledObj);
}
