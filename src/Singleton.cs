/*
 * Gives lazy access to one component of type T through I: it first looks for an existing one in
 * the scene and, if there is none, creates a GameObject holding T that survives scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    public static T I {
        get {
            if ( applicationIsQuitting ) {
                return null;
            }

            lock(_lock){
                if (_instance == null){
                    // Search for existing instance
                    _instance = (T)FindObjectOfType( typeof(T) );

                    // When more than one instance exists, the first one found is returned and
                    // nothing is created.
                    if ( FindObjectsOfType(typeof(T)).Length > 1 ) {
                        return _instance;
                    }

                    // Create new instance
                    if (_instance == null) {
                        var singleton = new GameObject();
                        _instance     = singleton.AddComponent<T>();
                        singleton.name = typeof(T).ToString()+"(Singleton)";

                        // Don't destroy on level load
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }
    }

    public void OnDestroy() {
        applicationIsQuitting = true;
    }
}
