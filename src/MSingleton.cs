/*
 * Generic MonoBehaviour singleton base: the first instance to run Awake becomes Instance, and any
 * later instance logs an error and destroys its GameObject.
 */
using UnityEngine;
public class MSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance { get { return instance; } set { instance = value; } }

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, or Instance is never set.
    /// </summary>
    public virtual void Awake ()
    {
        if (instance == null) {
            instance = this as T;
        } else {
            Debug.LogError ("MSingleton: Cant create another instance " + gameObject.name);
            Destroy (gameObject);
        }
    }
}
