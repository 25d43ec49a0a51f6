/*
 * Gives each component type T one shared instance: the first read of Instance uses one already in
 * the scene or else creates a scene-surviving object holding a new one, and after any T is
 * destroyed Instance returns null for the rest of the run.
 */
using UnityEngine;

namespace Analytics {
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
        static T s_Instance;
        static bool s_IsDestroyed;

        public static T Instance {
            get {
                if (s_IsDestroyed) {
                    return null;
                }
                if (s_Instance == null) {
                    s_Instance = FindObjectOfType (typeof( T ) ) as T;
                    if (s_Instance == null) {
                        var singleton = new GameObject (typeof( T ).Name );
                        DontDestroyOnLoad (singleton);
                        s_Instance = singleton.AddComponent (typeof( T ) ) as T;
                    }
                }
                return s_Instance;
            }
        }

        protected virtual void OnDestroy () {
            if (s_Instance)
                Destroy (s_Instance);
            s_Instance = null;
            // This flag is never reset, so later reads cannot recreate the instance.
            s_IsDestroyed = true;
        }
    }
}
