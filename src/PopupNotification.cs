/*
 * Shows a text notice that fades in while its bar slides up, hiding when the slide ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class PopupNotification : DotweenPopup
{
	public RectTransform m_Bar;
	public Text m_TxtNotify;

	public override void Awake()
	{
		base.Awake();
		m_CanvasGroup.alpha = 0;
		m_CanvasGroup.blocksRaycasts = false;
		m_CanvasGroup.ignoreParentGroups = false;
		m_CanvasGroup.interactable = false;
	}

	public void ShowText(string text = "Notification", float showTimer = 2f)
	{
		Show();
		m_TxtNotify.text = text;

		// Killing these also drops the fade that Show just started, so blocksRaycasts stays false;
		// a repeat call restarts the slide from 0.
		m_CanvasGroup.DOKill();
		m_Bar.DOKill();
		m_Bar.DOAnchorPosY(0, 0);

		Sequence sq = DOTween.Sequence();
		sq.Append(m_CanvasGroup.DOFade(1, timeShow));
		sq.AppendInterval(showTimer / 2f);
		sq.Play();

		m_Bar.DOAnchorPosY(30, showTimer).OnComplete(Hide);
	}
}
