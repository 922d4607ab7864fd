using UnityEngine;

/// <summary>
/// Scene singleton: Instance is the scene's object of type T, set on Awake or found (active or not) on
/// first use; when the scene holds none, one is created on a new GameObject.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>(true);
            }
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
        Init();
    }

    protected virtual void OnDestroy()
    {
        UnInit();
    }

    protected abstract void Init();

    protected abstract void UnInit();
}
