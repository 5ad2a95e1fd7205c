/*
 * Keeps one registered component of type T per closed generic type in a static field. In Singleton
 * mode the instance survives scene loads, while Static mode keeps it only for its scene.
 */
using UnityEngine;



public class Singleton<T> : MonoBehaviour where T : Object
{
    public enum Type
    {
        Singleton,
        Static
    }
    [SerializeField]
    protected Type m_Type;
    protected static Type m_TypeRef;

    protected static T m_Instance;
    public static T Instance
    {
        get
        {
            // Instance is required for the first time, we look for it
            if (m_Instance == null)
            {
                // Lazy lookup for callers that run before any Awake has registered an instance.
                m_Instance = FindObjectOfType<T>();
                if (m_TypeRef == Type.Singleton)
                    DontDestroyOnLoad(m_Instance);
            }
            return m_Instance;
        }
    }

    public virtual void Awake()
    {
        m_TypeRef = m_Type;
        if (m_Instance == null)
        {
            m_Instance = this as T;
            if (m_TypeRef == Type.Singleton)
                DontDestroyOnLoad(this);
        }
        else
        {
            // Any later copy destroys its whole GameObject, so the first registered instance is
            // the one that stays.
            if (this != m_Instance)
            {
                Destroy(gameObject);
            }
        }

    }
    public virtual void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }
}
