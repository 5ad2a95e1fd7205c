using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Builds an avatar picker: one clone of a template item per sprite from m_Avatars. Clicking an
/// item stores its index back into m_Avatars and moves the highlight to it.
/// </summary>
public class SelectAvatar : MonoBehaviour
{
    [SerializeField]
    DataHandler m_Avatars;
    public DataHandler Avatars { get { return m_Avatars; } }
    [SerializeField]
    ItemAvatar m_ItemAvatar;
    protected ItemAvatar m_Selected;
    public Action OnClosed;

    public void CloseButon()
    {

        // Waits 0.2 seconds through DOTween, then runs the OnClosed callback if one is set and
        // deactivates the picker.
        DOVirtual.DelayedCall(0.2f, () =>
        {
            if(OnClosed != null)
                OnClosed();
            gameObject.SetActive(false);
        });
    }
    // Start is called before the first frame update
    void Start()
    {
        var sprites = m_Avatars.GetData();
        int total = sprites.Length;
        for (int i = 0; i < total; i++)
        {
            // Clones are parented next to the template and switched on, so the template itself can
            // stay inactive as a pattern.
            var avatar = Instantiate(m_ItemAvatar.gameObject, m_ItemAvatar.transform.parent);
            avatar.SetActive(true);
            var item = avatar.GetComponent<ItemAvatar>();
            // Copies the loop variable so that each click handler keeps its own index, not the
            // value i has when the loop ends.
            int index = i;
            if (i == m_Avatars.Index)
            {
                item.Active = true;
                m_Selected = item;
            }
            item.Sprite = sprites[i];
            item.AddListener(() =>
            {
                m_Avatars.Index = index;
                item.Active = true;
                m_Selected.Active = false;
                m_Selected = item;
            });
        }
    }
}
