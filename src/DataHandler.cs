/*
 * Holds a sprite list set in the inspector and a selected position that persists in PlayerPrefs
 * under "CurrentSelected" joined with the asset's key name. Awake builds that key and restores the
 * stored position through Index, which keeps the position in range and writes every change back.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataHandler : ScriptableObject
{
    [SerializeField]
    protected string m_KeyName = null;
    protected const string KEY_CURRENT = "CurrentSelected";
    protected string m_KeyCurrentPrefs = null;
    protected int m_Current;
    [SerializeField]
    protected Sprite[] m_Data = null;

    public int Count
    {
        get
        {
            return m_Data.Length;
        }
    }
    public Sprite[] GetData()
    {
        return m_Data;
    }
    public Sprite Data(int index)
    {
        if (index >= 0 && index < m_Data.Length)
            return m_Data[index];
        else
            return null;
    }
    public List<Sprite> ToList()
    {
        return m_Data.ToList();
    }

    public int Index
    {
        get
        {
            return m_Current;
        }
        set
        {
            if (m_Data == null)
                return;
            // Out-of-range values wrap rather than clamp: any negative value becomes the last
            // index and any value at or past the length becomes 0, so with 5 sprites, -1 or -3
            // gives 4, and 5 or 9 gives 0.
            if (value < 0)
            {
                m_Current = m_Data.Length - 1;
            }
            else if (value >= m_Data.Length)
            {
                m_Current = 0;
            }
            else
            {
                m_Current = value;
            }
            PlayerPrefs.SetInt(m_KeyCurrentPrefs, m_Current);
        }
    }

    public bool IsLast
    {
        get
        {
            return m_Current == Count - 1;
        }
    }

    public virtual void Awake()
    {
        // The key has to be built before Index is set, because the setter writes under it.
        m_KeyCurrentPrefs = KEY_CURRENT + m_KeyName;
        int current = PlayerPrefs.GetInt(m_KeyCurrentPrefs, 0);
        Index = current;
    }

    public Sprite DataSelected
    {
        get
        {
            return m_Data[m_Current];
        }
    }
}
