// Stand-in for Velsazo, the maker's own library, written from its callers in src/ alone.
using UnityEngine;

namespace Velsazo
{
    /// <summary>
    /// A behaviour with one instance, reachable through I once it has woken.
    /// </summary>
    public class VoSingleton<T> : MonoBehaviour where T : VoSingleton<T>
    {
        public static T I { get; private set; }

        public virtual void Awake()
        {
            I = (T)this;
        }
    }

    /// <summary>
    /// One shared instance of T, made on first use.
    /// </summary>
    public static class SingletonManager<T> where T : new()
    {
        public static T I { get; } = new T();
    }

    public class VoInput
    {
        /// <summary>
        /// Where the player tapped this frame, or null with no tap.
        /// </summary>
        public Vector3? GetTap() => Input.GetMouseButtonDown(0) ? Input.mousePosition : null;
    }
}
