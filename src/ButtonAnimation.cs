/*
 * Base behaviour for UI buttons: pressing plays a short scale pop with DOTween, and clicking plays
 * a sound and then calls the virtual Action, which subclasses override to give the button its
 * effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonAnimation : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    TweenParams m_TweenParams;

    bool m_FinishedAnim = true;

    int mSignScaleX = 1;
    int mSignScaleY = 1;

    [SerializeField]
    protected AudioClip m_SfxClick;

    public virtual void Start()
    {
        // The signs keep mirrored buttons mirrored, since the pop starts from ±1.1 rather than
        // 1.1.
        mSignScaleX = transform.localScale.x > 0 ? 1 : -1;
        mSignScaleY = transform.localScale.y > 0 ? 1 : -1;

        m_TweenParams = new TweenParams().SetLoops(2, LoopType.Restart).SetUpdate(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(m_SfxClick != null)
        {
            SoundManager.Instance.PlayOneShot(m_SfxClick, 1f);
        }    
        else
        {
            // Without a clip set in the inspector, the shared click sound plays.
            SoundManager.Instance.PlayOneShot(SoundType.Click);
        }

       Vector3 mouse = Input.mousePosition;
        Debug.Log("Mouse Pos: " + mouse);

        Vector3 wp = Camera.main.ScreenToWorldPoint(mouse);

        Action();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PlayAnim();
    }

    protected void PlayAnim()
    {
        // Presses during a running pop are ignored; only OnComplete sets the flag again.
        if (m_FinishedAnim)
        {
            m_FinishedAnim = false;
                Sequence mySequence = DOTween.Sequence();
                // From() starts each axis at 1.1 times its sign and eases back to the current
                // scale over 0.5 s, and Join runs both axes together.
                mySequence.Join(transform.DOScaleX(mSignScaleX * 1.1f, 0.5f).From());
                mySequence.Join(transform.DOScaleY(mSignScaleY * 1.1f, 0.5f).From());
            mySequence.OnComplete(() =>
            {
                m_FinishedAnim = true;
            });
        }
    }

    protected virtual void Action()
    {

    }
}
