/*
 * Shares one static instance per type argument, readable by anyone and assigned only by derived
 * classes.
 */
using UnityEngine;

public abstract class ASingleton<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T _instance;

    public static T Instance
    {
        get{
            return _instance;
        }
    }

    protected ASingleton()
    {
    }

    protected abstract void InitSingleton();
}
