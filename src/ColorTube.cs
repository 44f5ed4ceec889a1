/*
 * Makes a color tube clickable: a click raises OnTubeClick with the serialized color, and hovering
 * shows a black outline copy built in Start. Blink pulses the scale four times, and KillBlink
 * stops the pulsing and restores a scale of one.
 */
using System;
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;

public class ColorTube : MonoBehaviour
{
    [SerializeField]
    private Color _color;
    GameObject _border;
    private Coroutine _blinkCoroutine;
    
    public event Action<Color> OnTubeClick;
    private void Start()
    {
        // The mouse handler is added before the outline is cloned, so the clone copies it and
        // CreateBorder destroys that copy.
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        _border = CreateBorder();
    }
    
    GameObject CreateBorder()
    {
        GameObject border = Instantiate(gameObject,transform);
        Destroy(border.GetComponent<MouseEventSystem>());
        Destroy(border.GetComponent<ColorTube>());
        Destroy(border.GetComponent<Collider2D>());
        border.transform.localPosition = Vector3.zero;
        border.transform.localScale = new Vector3(1.05f, 1.05f, 1);
        SpriteRenderer rend = border.GetComponent<SpriteRenderer>();
        rend.color = Color.black;
        rend.sortingOrder = -1;
        border.SetActive(false);
        return border;
    }

    public void KillBlink()
    {
        if (_blinkCoroutine != null)
        {
            StopCoroutine(_blinkCoroutine);
        }
        // Stopping the coroutine leaves the current tween running, so DOKill and the scale reset
        // undo a pulse caught midway.
        transform.DOKill();
        transform.localScale = Vector3.one;
    }

    public void Blink()
    {
        _blinkCoroutine = StartCoroutine(BlinkCoroutine());
    }
    
    IEnumerator BlinkCoroutine()
    {
        // Each pulse grows to 1.05 in 0.25 s and shrinks back in 0.25 s, so four pulses take about
        // 2 s.
        for (int i = 0; i < 4; i++)
        {
            yield return DOTween.Sequence().Append(transform.DOScale(1.05f, .25f)).Append(transform.DOScale(1, .25f)).SetEase(Ease.Linear).WaitForCompletion();
        }
    }

    void OnClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            OnTubeClick?.Invoke(_color);
            
        }
        else if (type == MouseEventType.OVER || type == MouseEventType.ENTER)
        {
            _border.SetActive(true);
        }
        else if (type == MouseEventType.EXIT)
        {
            _border.SetActive(false);
        }
    }
}
