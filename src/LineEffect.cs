/*
 * Plays expanding line sprites around a target. Start gathers the child sprites and hides them,
 * and DoPlay sizes and places the first count of them under the parent. The coroutine then shows
 * each one and tweens its scale with DOTween, resetting it when its tween ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineEffect : MonoBehaviour
{
    protected List<Transform> m_Child = new List<Transform>();
    protected List<SpriteRenderer> m_Sprites = new List<SpriteRenderer>();

    void Start()
    {
        m_Child.Clear();
        int length = transform.childCount;
        for (int i = 0; i < length; i++)
        {
            Transform item = transform.GetChild(i);
            SpriteRenderer sp = item.GetComponent<SpriteRenderer>();
            m_Child.Add(item);
            m_Sprites.Add(sp);
            item.gameObject.SetActive(false);
        }
    }
    void LineReset(Transform transf, SpriteRenderer sprite)
    {
        transf.gameObject.SetActive(false);
        transf.localScale = Vector3.one;
    }

    public void DoPlay(Transform parent, int count)
    {
        Vector3 pos = new Vector3(0, parent.localScale.y / 2, 0);
        if (count > m_Child.Count)
            count = m_Child.Count;
        Vector2 factor = Vector2.one * 0.23f;
        for (int i = 0; i < count; i++)
        {
            SpriteRenderer sprite = m_Sprites[i];
            sprite.size = new Vector2(parent.localScale.x, parent.localScale.z) + factor;
            // Each sprite is lowered by half the parent's y scale; a parent 2 units high at y 5
            // puts the lines at y 4, sized to its x and z scale plus 0.23.
            sprite.transform.position = parent.position - pos;
        }

        StartCoroutine(Play(count));
    }

    IEnumerator Play(int count)
    {
        float factor = 1;
        float time = 0.2f;
        for (int i = 0; i < count; i++)
        {
            Transform transf = m_Child[i];
            SpriteRenderer sprite = m_Sprites[i];
            transf.gameObject.SetActive(true);
            transf.DOScale(factor, time).OnComplete(() =>
            {
                LineReset(transf, sprite);
            });
            // Later lines grow to larger scales over longer times (1, 1.2, 1.4 over 0.2, 0.3, 0.4
            // seconds), and all of them start in the same frame.
            factor = factor + 0.2f;
            time += 0.1f;
        }
        yield return 0;
    }
}
