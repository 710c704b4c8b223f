using UnityEngine;

/// <summary>
/// The scene's one instance of T, looked up again once the cached one is gone (after a scene load).
/// </summary>
public class SingletonForScripts<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
