/*
 * Gives each subclass T a single static instance through Instance. The getter finds an existing T
 * in the scene on first use and calls Init on it, while Awake claims the slot for the first object
 * to wake. Both paths check the slot first, so Init runs once per assignment. Quitting clears the
 * slot.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance = null;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    Debug.LogError("No instance of " + typeof(T).ToString());
                }
                else
                {
                    m_Instance.Init();
                }
            }

            return m_Instance;
        }
    }

    public virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            m_Instance.Init();
        }
    }

    public virtual void Init()
    {

    }


    private void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
