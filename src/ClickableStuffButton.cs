/*
 * A flippable card that reports clicks: a mouse-up on a hidden card raises OnStuffClick and flips
 * it face-up, while a mouse-up on a shown card flips it back and raises OnHide. Swap runs the
 * flip. Clicks are ignored mid-flip through _inTransition, while locked through _lockEvents, and
 * once matched through IsFound.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class ClickableStuffButton : MonoBehaviour
{
    [SerializeField] private ObjectSequence _stuffSequence;
    [SerializeField] private GameObject _overObject;
    
    public bool IsFound;

    public ObjectSequence StuffSequence => _stuffSequence;

    private bool isShown;
    private bool _inTransition;
    public bool _lockEvents;

    private bool _canClick = true;

    public event System.Action<ClickableStuffButton> OnStuffClick;
    
    public event System.Action OnHide;

    private void Start()
    {
       gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
    }

    private void OnClick(GameObject target, MouseEventType type)
    {
        if (IsFound || _lockEvents) return;
        
        if (type == MouseEventType.MouseUp && _canClick && !_inTransition)
        {
            if (isShown)
            {
                StartCoroutine(Swap(false));
                OnHide?.Invoke();
            }
            else
            {
                OnStuffClick?.Invoke(this);
                StartCoroutine(Swap(true));
            }
        }
    }

    public void Hide()
    {
        StartCoroutine(Swap(false));
    }

    /// <summary>
    /// Turns the card edge-on in 0.15 s, toggles the cover object (active means face-down), then
    /// turns it back in another 0.15 s, so a full flip takes 0.3 s; _inTransition is set before the
    /// first yield, so a second click during the flip is ignored.
    /// </summary>
    private IEnumerator Swap(bool show)
    {
        _inTransition = true;

        var endVector = new Vector2(0, 90);
        var swapSpeed = 0.15f;
        var swapType = Ease.OutExpo;

        yield return transform.DORotate(endVector, swapSpeed).SetEase(swapType).WaitForCompletion();

        _overObject.SetActive(!show);

        yield return transform.DORotate(Vector2.zero, swapSpeed).SetEase(swapType).WaitForCompletion();

        isShown = show;
        _canClick = !IsFound;
        _inTransition = false;
    }
}
