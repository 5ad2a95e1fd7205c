/*
 * Base for overlay panels: Awake hides the background Image on the same object and the first child
 * used as content, and IsHided guards Show and Hide so repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Popup : MonoBehaviour
{
	[SerializeField]
	protected Color m_BgFadeColor = new Color(0, 0, 0, 0.8f);

	protected Image m_BgPopup;
	protected Transform m_Root;

	public bool IsHided { get; set; }

	public virtual void Awake()
	{
		m_BgPopup = GetComponent<Image>();
		m_BgPopup.enabled = false;
		m_BgPopup.color = m_BgFadeColor;

		if (m_Root == null)
		{
			// Without a set root, child 0 is taken as the content, so a popup's prefab needs at
			// least one child.
			m_Root = transform.GetChild(0);
			m_Root.gameObject.SetActive(false);
			IsHided = true;
		}
	}

	public virtual void Show()
	{
		if (!IsHided)
			return;
		IsHided = false;

		m_BgPopup.enabled = true;
		m_Root.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		if (IsHided)
			return;

		IsHided = true;

		m_BgPopup.enabled = false;
		m_Root.gameObject.SetActive(false);
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void Reset()
	{
		Debug.Log("Reset");
		if (m_BgPopup == null)
		{
			m_BgPopup = GetComponent<Image>();
		}
		if (m_BgPopup != null)
		{
			m_BgPopup.enabled = false;
			m_BgPopup.color = Color.clear;
		}
	}
}
