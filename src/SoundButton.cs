/*
 * Toggles all game audio on and off with one button and remembers the choice in PlayerPrefs, with
 * sound on by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    Button m_Sound;
    [SerializeField]
    Image m_Icon;
    [SerializeField]
    protected Sprite m_On;
    [SerializeField]
    protected Sprite m_Off;

    const string KEY_SOUND = "SettingSound";

    protected bool Active
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_SOUND, 1) > 0;
        }
        set
        {
            int val = value ? 1 : 0;
            PlayerPrefs.SetInt(KEY_SOUND, val);
            // The listener volume is set globally to exactly 0 or 1, and the icon is swapped to
            // match.
            AudioListener.volume = val;
            if(val > 0)
            {
                m_Icon.sprite = m_On;
            }
            else
            {
                m_Icon.sprite = m_Off;
            }
        }
    }

    public void Start()
    {
        m_Sound = GetComponent<Button>();
        bool val = PlayerPrefs.GetInt(KEY_SOUND, 1) > 0;
        // Reapplying the stored value on start brings the volume and icon in line with the saved
        // setting.
        Active = val;
    }

    protected void Action()
    {
        Active = !Active;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }
}
