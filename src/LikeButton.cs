using UnityEngine;
using UnityEngine.EventSystems;

public class LikeButton : MonoBehaviour, IPointerClickHandler
{
    string m_Link;

    public void Start()
    {
        // Android market scheme pointing at this app's own id.
        m_Link = "market://details?id=" + Application.identifier;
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
