/*
 * Turns an ObjectSequence into a hover-and-click target. Hovering shows a border, a click raises
 * OnClick with the bubble itself, and Tick shows a tick and marks the bubble found, after which
 * all mouse events are ignored.
 */
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class ClickableBubble : ObjectSequence
{
    [SerializeField] private GameObject _border;
    [SerializeField] private GameObject _tick;
    public event Action<ClickableBubble> OnClick;
    
    private bool _found;

    public bool Found => _found;

    // Start is called before the first frame update
    void Start()
    {
        // Setup runs only in play mode.
        if (Application.isPlaying)
        {
            _tick.SetActive(false);
            _border.SetActive(false);
            this.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnBubbleClick;
            // Turns on captureMouseMouveEvents on the shared processor; the ENTER, OVER and EXIT
            // branches below handle those events.
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }
    }

    void OnBubbleClick(GameObject target, MouseEventType type)
    {
        // Found bubbles ignore every event, so the border stays off after Tick.
        if (_found)
        {
            return;
        }
        if (type == MouseEventType.CLICK)
        {
            OnClick?.Invoke(this);
        }
        
        
        if (type == MouseEventType.ENTER || type == MouseEventType.OVER)
        {
            _border.SetActive(true);
        }
        else if (type == MouseEventType.EXIT)
        {
            _border.SetActive(false);
        }
    }

    public void Tick()
    {
        _tick.SetActive(true);
        _border?.SetActive(false);
        _found = true;
    }
}
