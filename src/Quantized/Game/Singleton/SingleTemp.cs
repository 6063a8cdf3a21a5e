using System;
using UnityEngine;

namespace Quantized.Game.Singleton
{
    /// <summary>
    /// Singleton for one scene: the first instance of T becomes the instance, later ones destroy
    /// their own GameObject. It does not survive a scene load, so the next scene's replaces it.
    /// </summary>
    public class SingleTemp<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance { get; private set; }


        public virtual void Awake()
        {
            var newInstance = this as T;
            if (SingleTemp<T>.instance == null && newInstance != null)
            {
                SingleTemp<T>.instance = newInstance;
            }
            else if (SingleTemp<T>.instance != newInstance)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }
}
