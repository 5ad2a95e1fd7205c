using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupPromotion : DotweenPopup
{
    public const string PRODUCT_ID_IOS = "";
    public ScreenType screenType;
    [Header("UI")]
    [SerializeField]
    Image m_ImagePromo;
    [SerializeField]
    Button m_YesButton;
    [SerializeField]
    Button m_NoButton;

    GamePromo m_CurrentGame;

    public string url = string.Empty;
    
    public override void Awake()
    {
        base.Awake();
        m_YesButton.onClick.AddListener(OnClickedYes);
        m_NoButton.onClick.AddListener(Hide);
        StartCoroutine(loadJson());
    }
    IEnumerator loadJson()
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            var json = www.text;
            Debug.Log("Long" + www.text);
            randomGame(json);
        }
        else
        {
            Debug.Log("-------------Cannot connect to server");
        }
    }

    protected void OnClickedYes()
    {
        Hide();
        var url = string.Empty;
#if UNITY_ANDROID && !UNITY_EDITOR
            url = $"https://play.google.com/store/apps/details?id={m_CurrentGame.android_id}";
#endif
        Application.OpenURL(url);
    }
    private List<GamePromo> parseJson(string json)
    {

        PromoJson promotion = JsonUtility.FromJson<PromoJson>(json);
        if (!promotion.enable)
            return null;

        List<GamePromo> games = promotion.Data;

        if (games != null)
        {
            removeUnavailable(ref games);
            return games;
        }

        return null;
    }
    private void removeUnavailable(ref List<GamePromo> list)
    {
        int c = list.Count;
        for (int i = c - 1; i >= 0; i--)
        {
            GamePromo game = list[i];
            if (game.android_id.Equals(Application.identifier) || game.ios_id.Equals(string.Empty))
            {
                list.RemoveAt(i);
            }
            else
            {
                if (!game.IsAndroidAvailable())
                {
                    list.RemoveAt(i);
                }
            }
        }
    }
    private void randomGame(string json)
    {

        List<GamePromo> games = parseJson(json);
        if (games != null)
        {
            var total = games.Count;
            if (games != null && total > 0)
            {
                var index = Random.Range(0, total);
                m_CurrentGame = games[index];
                loadGame(m_CurrentGame);
            }
        }

    }
    private IEnumerator loadImage(string imageURL, System.Action<Sprite> onCompleted)
    {
        WWW www = new WWW(imageURL);
        yield return www;
        if (www.error == null)
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            onCompleted.Invoke(sprite);
        }
        else
        {
            onCompleted(null);
        }
    }
    private void loadGame(GamePromo game)
    {
        string image =screenType == ScreenType.LANDSCAPE ? game.image_landscape : game.image_portrait;
        StartCoroutine(loadImage(image, (sprite) => {
            if(sprite != null)
            {
                m_ImagePromo.sprite = sprite;
                Show();
            }
        }
        ));
    }
}
