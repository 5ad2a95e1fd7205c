/*
 * Gives a button a wobble when pressed. Start builds one DOTween sequence that tilts the target,
 * swings it back and forth while scaling it up and down, then straightens it, and keeps the
 * sequence paused for replay. OnPointerDown and PointerDown restart it only while the button is
 * interactable, and a click plays a sound.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonShake : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
{
    private Button _button;
    static readonly float duration = 0.1f;
    static readonly float angle = 15;
    static readonly float scaleFactor = 1.1f;
    private Sequence _shakeSequence;
    private float _shakeProgress;
    [SerializeField]
    protected AudioClip m_SfxClick;

    Vector3 _minRotate, _maxRotate;

    private Vector3 _originalScale;

    public Transform targetTransform;

    private void Start()
    {
        if (targetTransform == null)
        {
            // Without an assigned target, the button's own transform is animated.
            targetTransform = transform;
        }
        _originalScale = targetTransform.localScale;
        _minRotate = new Vector3(0, 0, -angle);
        _maxRotate = new Vector3(0, 0, angle);

        _button = GetComponent<Button>();
        _shakeSequence = DOTween.Sequence();
        _shakeSequence.Append(targetTransform.DOLocalRotate(_minRotate, duration));

        targetTransform.localEulerAngles = new Vector3(0, 0, -angle);
        // The progress value only runs from 0 to 1 and back; UpdateRotateButton turns it into an
        // angle between -15 and +15 degrees. Five yoyo loops of 0.1 s end at 1, so the swing
        // finishes at +15 before the final straightening step.
        Tweener rotateRight = DOTween.To(() => _shakeProgress, x => _shakeProgress = x, 1, duration).OnUpdate(UpdateRotateButton).SetLoops(5, LoopType.Yoyo);

        _shakeSequence.Append(rotateRight);
        // Joined with the swing: the scale goes up to 1.1 times the original and back, 0.25 s each
        // way, so it lasts 0.5 s like the five swings. The whole sequence takes 0.7 s.
        _shakeSequence.Join(targetTransform.DOScale(_originalScale * scaleFactor, duration* 2.5f).SetLoops(2, LoopType.Yoyo));

        _shakeSequence.Append(targetTransform.DOLocalRotate(Vector3.zero, duration));

        // With DOTween's default auto-kill, the sequence would be destroyed after its first play
        // and could not be restarted.
        _shakeSequence.SetAutoKill(false);
        _shakeSequence.Pause();
        targetTransform.localEulerAngles = Vector3.zero;
    }

    void OnDestroy()
    {
        // AutoKill is off, so the sequence is killed with the button.
        if (_shakeSequence != null)
            _shakeSequence.Kill();
    }

    void UpdateRotateButton()
    {
        targetTransform.localEulerAngles = Vector3.Lerp(_minRotate, _maxRotate, _shakeProgress);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_SfxClick != null)
        {
            SoundManager.Instance.PlayOneShot(m_SfxClick, 1f);
        }
        else
        {
            SoundManager.Instance.PlayOneShot(SoundType.Click);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_button.interactable)
        {
            _shakeSequence.Restart(true);
            _shakeSequence.Play();
        }
    }

    public void PointerDown()
    {
        // Unlike OnPointerDown, this also requires the object to be active in the hierarchy, so
        // calling it from code on a hidden button does nothing.
        if(gameObject.activeInHierarchy && _button.interactable)
        {
            _shakeSequence.Restart(true);
            _shakeSequence.Play();
        }    
    }
}
