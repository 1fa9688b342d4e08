/*
 * Keeps one shared instance per subclass type. The first non-null SetInstance wins, and
 * GetInstance returns null until then.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T _instance;

    public static T GetInstance()
    {
        return _instance;
    }

    public void SetInstance(T t)
    {
        if (_instance == null)
        {
            _instance = t;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void Release()
    {
    }
}
