using System;
using UnityEngine;

/// <summary>
/// Base of the game's component singletons. Instance is the scene's component, registered when it
/// wakes; when the scene has none, a new GameObject named after T is made to hold one.
/// </summary>
/// <typeparam name="T">The component class itself.</typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour, ISingletonMonoBehaviour, IRegisteredComponent
    where T : SingletonMonoBehaviour<T>
{
    private static T instance;

    /// <summary>
    /// The scene's component, or a new one on its own GameObject when the scene has none.
    /// A destroyed instance counts as none.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent wakes the component, and Awake registers it.
                GameObject go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }

    /// <summary>
    /// True for the component that Instance returns.
    /// </summary>
    public bool isSingletonObject
    {
        get
        {
            return instance == this;
        }
    }

    /// <summary>
    /// Registers this component as the instance unless a live one is already registered.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = (T)this;
        }
    }

    /// <summary>
    /// Reports T, the class the singleton is registered under.
    /// </summary>
    public Type GetRegisteredComponentBaseClassType()
    {
        return typeof(T);
    }
}
