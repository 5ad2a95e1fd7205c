/*
 * Animates a UI Text by appending zero to three dots to the text captured in Start, changing every
 * 0.2 seconds until Stop restores the plain text. Play relies on Start having already found the
 * Text component.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DotAnimation : MonoBehaviour
{
    private const string Dot = ".";
    private const int MaxCountDot = 3;
    private string m_Dot = string.Empty;
    private int m_CountDot;
    private Text m_Text;

    public string Text
    {
        get; set;
    }
    public bool autoPlay = false;
    private void Start()
    {
        m_Text = GetComponent<Text>();
        Text = m_Text.text;
        if(autoPlay)
            Play();
    }
    public void Stop()
    {
        m_Text.text = Text;
        StopAllCoroutines();
    }
    private void CalculateDot()
    {
        m_Dot = string.Empty;
        m_CountDot++;

        // The count runs 1, 2, 3 and then wraps to 0, so the text cycles through ".", "..", "..."
        // and no dots.
        if (m_CountDot > MaxCountDot)
        {
            m_CountDot = 0;
        }
        for (int i = 0; i < m_CountDot; i++)
        {
            m_Dot += Dot;
        }
    }
    public void Play()
    {
        StartCoroutine(DoPlay());
    }
    IEnumerator DoPlay()
    {
        while (true)
        {
            CalculateDot();
            m_Text.text = Text + m_Dot;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
