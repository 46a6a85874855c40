/*
 * Holds one T per type argument, built through its parameterless constructor and returned by
 * Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Singleton<T> where T : new()
{

    private static T instance = new T();

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    public virtual void Init()
    {
    }
}
