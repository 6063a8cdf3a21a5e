/*
 * Keeps one instance per type T. The first Awake stores itself in the static instance and survives
 * scene loads, while any later copy destroys its whole GameObject.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using Quantized.Controllers.Devices.Xml;
using Quantized.Controllers.Devices;

namespace Quantized.Controllers
{
    public class SingleDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance { get; private set; }


        public virtual void Awake()
        {
            // Null when this component is not a T; such an object is left alone while no instance
            // exists.
            var newInstance = this as T;
            if (SingleDontDestroy<T>.instance == null && newInstance != null)
            {
                SingleDontDestroy<T>.instance = newInstance;
                UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            }
            else if (SingleDontDestroy<T>.instance != newInstance)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }
}
