using UnityEngine;

/// <summary>
/// The instance found in the scene, or else one made on a new GameObject named after the type.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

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
