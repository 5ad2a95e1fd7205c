/*
 * Shows a number that pulses by scaling once per loop of a DOTween; each finished loop steps the
 * number down or up and fires OnStepCounted, and the end shows m_TextStart, fires OnCompleted and
 * hides after m_Speed seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupCount : DotweenPopup
{
	[SerializeField]
	protected Text m_TextCount;
	/// <summary>
	/// Seconds per step: one loop of the scale tween and also the pause before hiding.
	/// </summary>
	[SerializeField]
	protected float m_Speed = 1f;
	[SerializeField]
	protected Vector3 m_TargetScale = Vector3.one * 1.5f;
	[SerializeField]
	protected AudioClip m_SfxCount;
	[SerializeField]
	protected AudioClip m_SfxStart;
	[SerializeField]
	protected string m_TextStart = "START";

	public System.Action OnCompleted;
	public System.Action OnStepCounted;
	protected int m_Count;

	public void CountDown(int number)
	{
		Show();
		m_Count = number;
		m_TextCount.text = "" + m_Count;
		m_TextCount.transform.localScale = Vector3.one;
		m_TextCount.transform.DOScale(m_TargetScale, m_Speed).SetLoops(number).OnStepComplete(OnStepCountDown).OnComplete(OnCompletedCallback);
	}

	private void OnStepCountUp()
	{
		m_Count++;
		m_TextCount.text = "" + m_Count;
		if (OnStepCounted != null)
			OnStepCounted();
	}

	private void OnStepCountDown()
	{
		m_Count--;
		m_TextCount.text = "" + m_Count;
		if (OnStepCounted != null)
			OnStepCounted();
	}

	private void OnCompletedCallback()
	{
		m_TextCount.text = m_TextStart;
		if (OnCompleted != null)
			OnCompleted();
		// Invoke finds Hide by name, which here is the parameterless override that fades the popup
		// out.
		Invoke("Hide", m_Speed);
	}

	public void CountUp(int number)
	{
		m_Count = 0;
		Show();
		m_TextCount.text = "" + m_Count;
		m_TextCount.transform.localScale = Vector3.one;
		m_TextCount.transform.DOScale(m_TargetScale, m_Speed).SetLoops(number).OnStepComplete(OnStepCountUp).OnComplete(OnCompletedCallback);
	}
}
