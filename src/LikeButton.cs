/*
 * Builds a store page link from Config.ANDROID_URL and the app identifier in Start, and opens it
 * whenever the element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LikeButton : MonoBehaviour, IPointerClickHandler
{
    string m_Link;

    public void Start()
    {
        m_Link = Config.ANDROID_URL + Application.identifier;
    }

    protected void Action()
    {
        Application.OpenURL(m_Link);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }
}
