/*
 * Opens an Android store search page whenever the element is clicked; the click handler only
 * forwards to Action, which opens the fixed URL.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoreGame : MonoBehaviour, IPointerClickHandler
{
    const string IOSLinkStore = "https://itunes.apple.com/us/developer/long-evrofen-van/id1133161439";
    const string AndroidLinkStore = "market://search?q=pub:Bo+Rie";

    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }

    protected void Action()
    {
        Application.OpenURL(AndroidLinkStore);
    }
}
