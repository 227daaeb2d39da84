/*
 * Base of the game's single components. Instance returns the live instance, finding one in the
 * scene (even from inside its own Awake) or creating it on a new GameObject. It does not keep the
 * object across scene loads; subclasses that persist call DontDestroyOnLoad in their Awake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
