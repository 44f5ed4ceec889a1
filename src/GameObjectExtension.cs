using System;
using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// Gets existing component of the game object. If there is no component with
    /// the specified type, then this method will add new instance of component.
    /// </summary>
    /// <typeparam name="T">Type of component. Should inherit UnityEngine.Component</typeparam>
    /// <param name="target">Game object</param>
    /// <returns>Component instance. Usually no null value will be returned.</returns>
    public static T GetOrAddComponent<T>(this GameObject target) where T : Component
    {
        // Returns the existing instance when there is one, so repeated calls never stack duplicate
        // components; only a missing one is added.
        T result = target.GetComponent<T>();
        if (result != null)
        {
            return result;
        }

        return target.AddComponent<T>();
    }
}
