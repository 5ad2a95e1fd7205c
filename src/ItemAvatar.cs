/*
 * Wraps one avatar button: clicks go to the listeners added through AddListener, the sprite setter
 * swaps the button image, and Active shows or hides a separate selection marker.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemAvatar : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Selecter = null;
    [SerializeField]
    private Button m_Button = null;
    public void AddListener(UnityAction action)
    {
        m_Button.onClick.AddListener(action);
    }

    public Sprite Sprite
    {
        set
        {
            m_Button.image.sprite = value;
        }
    }

    public bool Active
    {
        get
        {
            return m_Selecter.activeSelf;
        }
        set
        {
            m_Selecter.SetActive(value);
        }
    }
}
