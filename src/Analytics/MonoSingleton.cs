/*
 * Generic lazy singleton for MonoBehaviour types: the first read of Instance reuses a scene object
 * of type T or else creates a GameObject carrying T that survives scene loads. The static fields
 * exist once per closed T.
 */
namespace Analytics
{
    using UnityEngine;

    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;
        private static bool s_IsDestroyed;

        public static T Instance
        {
            get
            {
                if (s_IsDestroyed)
                {
                    return null;
                }

                if (s_Instance == null)
                {
                    s_Instance = (FindObjectOfType(typeof(T)) as T);

                    if (s_Instance == null)
                    {
                        var obj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(obj);
                        s_Instance = (obj.AddComponent(typeof(T)) as T);
                    }
                }

                return s_Instance;
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance)
                Destroy(s_Instance);
            s_Instance = null;
            // From here on Instance returns null for this T, even if another T is found or created
            // later.
            s_IsDestroyed = true;
        }
    }
}
