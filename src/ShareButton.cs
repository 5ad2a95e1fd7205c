/*
 * Shares the game through the native share sheet when clicked. The Link type sends only the store
 * URL, and any other type first takes a screenshot and attaches it. The store URL is built from
 * the app identifier in Start.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShareButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    protected TypeShare m_Type;
    string m_Url;

    string ImagePath
    {
        get
        {
            // On mobile, ScreenCapture.CaptureScreenshot writes a bare file name under
            // persistentDataPath, which is where ShareImage looks for it.
            return Application.persistentDataPath + "/image.png";
        }
    }

    [SerializeField]
    string m_TagNameShare = " #stackonlinefunny";

    [SerializeField]
    string m_TextInfo = "DOWNLOAD STACK ONLINE GAME: ";

    protected NativeShare m_NativeShare = new NativeShare();

    public void Start()
    {
        m_Url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
    }

    protected void ShareLink()
    {
        string text = m_TextInfo + Application.productName + m_TagNameShare;
        m_NativeShare.SetSubject("Stack Online").SetTitle("Stack Online").SetText(m_Url);
        m_NativeShare.Share();
    }

    protected IEnumerator ShareImage()
    {
        // The screenshot is written later, at the end of a frame: the old one goes first, and the
        // share waits for the new one.
        File.Delete(ImagePath);
        ScreenCapture.CaptureScreenshot("image.png");
        while (!File.Exists(ImagePath))
            yield return null;
        string text = m_TextInfo + Application.productName + m_TagNameShare;
        // Subject and title are fixed; the shared text is only m_Url, with the screenshot
        // attached.
        m_NativeShare.SetSubject("Stack Online").SetTitle("Stack Online").SetText(m_Url).AddFile(ImagePath);
        m_NativeShare.Share();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(m_Type == TypeShare.Link)
        {
            ShareLink();
        }
        else
        {
            // This runs as a coroutine so the wait for the screenshot can span several frames.
            StartCoroutine(ShareImage());
        }    
    }
}
