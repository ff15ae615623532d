/*
 * Lazily creates one shared T per closed generic type on first access, through its parameterless
 * constructor.
 */
using UnityEngine;

public class Singleton<T> where T: new()
{
    private static T _instance;
    public static T Instance {
        get {
            if(_instance==null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
