/*
 * Gives each MonoBehaviour subclass S one shared instance. The first access finds an existing
 * scene object, or else instantiates a prefab from Resources/Singleton/<class name>, or else
 * creates a bare GameObject. Awake keeps the first instance and destroys later copies. The static
 * fields exist separately for each closed type S.
 */
using UnityEngine;


namespace WelbeVel {
    public class Singleton<S> : MonoBehaviour where S : Singleton<S> {

        private static S _instance = null;
        protected static bool dontDestroyOnLoad = true;

        private static readonly object instanceLock = new object();

        public static S instance
        {
            get
            {
                return GetInstance();
            }
        }


        public static S GetInstance()
        {
            if (_instance != null) return _instance;

            lock(instanceLock)
            {
                // Only the first object found is kept; the rest have their whole GameObjects
                // destroyed.
                S[] findInstance = FindObjectsOfType<S>();

                if (findInstance.Length > 0)
                {
                    _instance = findInstance[0];

                    //delete duplicate
                    for (int i = 1; i < findInstance.Length; i++)
                    {
                        Destroy(findInstance[i].gameObject);
                    }
                }
                if (_instance == null)
                {
                    string className = typeof(S).Name;
                    GameObject singleton = (GameObject)Resources.Load("Singleton/" + className, typeof(GameObject));

                    if(singleton != null)
                    {
                        _instance = Instantiate(singleton).GetComponent<S>();
                    }
                    else
                    {
                        GameObject go = new GameObject(className);
                        _instance = go.AddComponent<S>();
                    }
                }
            }

            return _instance;
        }

        protected virtual void Awake()
        {
            if(_instance != null && _instance != this)
            {
                Destroy(this.gameObject);
                return;
            }
            if(_instance == null)
            {
                // Subclasses can clear dontDestroyOnLoad before this runs to let the instance be
                // unloaded with its scene.
                _instance = this as S;
            }
            if(dontDestroyOnLoad)
            {
                // The root object is marked so the whole hierarchy containing the singleton
                // survives scene loads.
                DontDestroyOnLoad(_instance.transform.root.gameObject);
            }
        }
    }
}
