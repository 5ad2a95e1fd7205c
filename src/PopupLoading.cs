/*
 * A loading overlay whose background Image fades in and, for one Show overload, back out; while
 * the icon is on, a coroutine cycles the dots after "Loading " every 0.3 seconds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupLoading : DotweenPopup
{
	private const string LoadingText = "Loading ";
	private const string Dot = ".";
	private const int MaxCountDot = 3;
	[SerializeField]
	protected Text m_TextLoading;
	[SerializeField]
	protected GameObject m_L1, m_L2;
	private int m_CountDot;
	private string m_Dot = string.Empty;

	public void EnableIcon(bool enable)
	{
		m_TextLoading.gameObject.SetActive(enable);
		m_L1.SetActive(enable);
		m_L2.SetActive(enable);
		// Stopping first keeps a second enable from running two dot loops at once.
		StopAllCoroutines();
		if (enable)
			StartCoroutine(DotAnimation());
	}

	private void CalculateDot()
	{
		m_Dot = string.Empty;
		m_CountDot++;
		if (m_CountDot > MaxCountDot)
		{
			// The dot count cycles 1, 2, 3, 0, so the text grows to three dots and then shows
			// none.
			m_CountDot = 0;
		}
		for (int i = 0; i < m_CountDot; i++)
		{
			m_Dot += Dot;
		}
	}

	public void Show(float time = 0, bool isShowIcon = false)
	{
		EnableIcon(isShowIcon);
		base.Show();
		// Order in the sequence: wait time seconds, fade in over timeShow, fade out over timeHide,
		// then hide.
		Sequence sq = DOTween.Sequence();
		sq.Append(m_BgPopup.DOFade(1, timeShow));
		sq.PrependInterval(time);
		sq.Append(m_BgPopup.DOFade(0, timeHide).OnComplete(Hide));
		sq.Play();
	}

	public void Show(System.Action OnCompleted = null)
	{
		EnableIcon(true);
		base.Show();
		m_BgPopup.DOFade(1, timeShow).OnComplete(() =>
		{
			if (OnCompleted != null)
				OnCompleted();
		});
	}

	public void Show(float alpha, System.Action OnCompleted)
	{
		EnableIcon(true);
		base.Show();
		m_BgPopup.DOFade(alpha, timeShow).OnComplete(() =>
		{
			if (OnCompleted != null)
				OnCompleted();
		});
	}

	public void Hide(System.Action OnCompleted = null)
	{
		base.Hide();
		EnableIcon(false);
		if (OnCompleted != null)
		{
			// The callback waits timeHide so it fires about when the base fade-out ends.
			DOVirtual.DelayedCall(timeHide, () =>
			{
				OnCompleted();
			});
		}
	}

	private IEnumerator DotAnimation()
	{
		while (true)
		{
			CalculateDot();
			m_TextLoading.text = LoadingText + m_Dot;
			yield return new WaitForSeconds(0.3f);
		}
	}
}
