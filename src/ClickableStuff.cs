/*
 * Turns an ObjectSequence into a clickable item with a hover border. A click raises OnClick with
 * the item itself, and Tick shows the tick and marks the item found.
 */
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class ClickableStuff : ObjectSequence
{
    [SerializeField] private GameObject _tick;

    [SerializeField]
    private GameObject _border;
    public event Action<ClickableStuff> OnClick;
    
    private bool _found;

    public bool Found => _found;

    // Start is called before the first frame update
    void Start()
    {
        // Skipped outside play mode; in play mode the tick and border start hidden.
        if (Application.isPlaying)
        {
            _tick.SetActive(false);
            _border.SetActive(false);
            this.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnStuffClick;
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }
    }

    void OnStuffClick(GameObject target, MouseEventType type)
    {
        // Once Tick has run, clicks and hover are ignored, so a found item cannot be answered
        // twice.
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
        _border.SetActive(false);
        _found = true;
    }
}
