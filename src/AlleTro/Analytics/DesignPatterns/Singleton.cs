using UnityEngine;

namespace AlleTro.Analytics.DesignPatterns
{
	/// <summary>
	/// A MonoBehaviour with one live instance: the first to wake becomes Instance and survives scene
	/// loads; a later copy removes itself.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance { get { return instance; } }

		protected virtual void Awake ()
		{
			if (instance != null && instance != this) {
				Destroy (this);
				return;
			}

			instance = this as T;
			DontDestroyOnLoad (this.gameObject);
		}

		protected virtual void OnDestroy ()
		{
			if (instance == this) {
				instance = null;
			}
		}
	}
}
