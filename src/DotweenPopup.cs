/*
 * Adds CanvasGroup fades to Popup: Awake makes the group transparent, Show fades it in before it
 * takes clicks, and Hide cuts clicks at once and runs the base hide only after the fade-out.
 */
using DG.Tweening;
using UnityEngine;

public class DotweenPopup : Popup
{
	[SerializeField]
	protected CanvasGroup m_CanvasGroup;
	[SerializeField]
	protected float timeShow = 0.5f;
	[SerializeField]
	protected float timeHide = 0.5f;

	public override void Awake()
	{
		base.Awake();
		if (m_CanvasGroup != null)
		{
			m_CanvasGroup.DOFade(0f, 0f);
		}
	}

	public override void Show()
	{
		m_BgPopup.raycastTarget = true;
		if (m_CanvasGroup != null)
		{
			// SetUpdate(true) runs the fade on unscaled time, so it still plays while
			// Time.timeScale is zero.
			m_CanvasGroup.DOFade(1f, timeShow).SetUpdate(true).OnComplete(() =>
			{
				m_CanvasGroup.blocksRaycasts = true;
			});
		}
		base.Show();
	}

	public override void Hide()
	{

		if (m_CanvasGroup != null)
		{
			m_CanvasGroup.blocksRaycasts = false;
			m_BgPopup.raycastTarget = false;
			m_CanvasGroup.DOFade(0f, timeHide).SetUpdate(true).OnComplete(() =>
			{
				base.Hide();
				IsHided = true;
				m_BgPopup.enabled = false;
				m_Root.gameObject.SetActive(false);
			});
		}
		else
			base.Hide();
	}
}
