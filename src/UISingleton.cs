/*
 * Base for UI screens that have one shared instance. Instance first looks for an existing object
 * of the type in the scene. When none exists, it instantiates a prefab registered under the type's
 * name inside the manager's UI container. On Awake, each instance runs the Init hook and then
 * moves to the sibling index set on it, which sets its drawing order among its siblings.
 */
using UnityEngine;

public abstract class UISingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static object _lock = new object();

    static T _instance;
    public static T Instance
    {
        get
        {
            lock(_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                
                    int count = FindObjectsOfType(typeof(T)).Length;

                    // Several instances already in scene
                    if (count > 1)
                    {
                        // When the scene holds several instances, the first one found is kept and
                        // returned.
                        return _instance;
                    }

                    // no singleton exists yet
                    if (_instance == null)
                    {
                        CreateSingleton();
                    }
                }

                return _instance;
            }
        }
    }

    public static bool DoesInstanceExist()
    {
        return _instance != null;
    }

    static void CreateSingleton()
    {
        MonoBehaviour prefab = UISingletonManager.GetPrefab(typeof(T).ToString());
        if (prefab == null)
        {
            Debug.LogError("No prefab for " + typeof(T).ToString());
            // Without a prefab, Instance returns null.
            return;
        }
        MonoBehaviour instance = (MonoBehaviour)Instantiate(prefab, UISingletonManager.Instance.UIContainer);
        _instance = instance.GetComponent<T>();

        _instance.name = "(ui_singleton) " + typeof(T).ToString();
    }

    public int SiblingIndex;

    void Awake()
    {
        Init();
        SetSiblingIndex();
    }

    protected virtual void Init() { }

    protected virtual void SetSiblingIndex()
    {
        transform.SetSiblingIndex(SiblingIndex);
    }
}
