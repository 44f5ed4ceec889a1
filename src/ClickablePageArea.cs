/*
 * Makes an invisible sprite region of a page clickable. It raises click, hover and exit events
 * carrying its metadata string and shows a grey tint while hovered. InitArea must run after
 * creation to place the object and size its sprite and collider. Start subscribes to an added
 * MouseEventSystem and turns on mouse-move capture on the shared processor.
 */
using System;
using UnityEngine;
using EduUtils.Events;

public class ClickablePageArea : MonoBehaviour
{
    [SerializeField] [ReadOnly]
    private string _metadata;
    public string Metadata
    {
        get => _metadata;
        private set => _metadata = value;
    }
    
    private SpriteRenderer _areaRenderer;
    /// <summary>
    /// Grey at 25% alpha, used as the hover tint.
    /// </summary>
    private Vector4 _overlayColorVector = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);

    public event Action<string> OnAreaClick;
    public event Action<string> OnAreaOver;
    public event Action OnAreaExit;

    /// <summary>
    /// When false, clicks, hovers and exits are all ignored and the tint stays as it is.
    /// </summary>
    public bool CaptureEvents = true;
    // Start is called before the first frame update
    public void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnBookAreaClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    public void InitArea(Rect rect, string metadata)
    {
        Metadata = metadata;
        
        gameObject.transform.position = rect.center;
        
        string sortingLayerName = "layer5";
        
        Texture2D texture = Resources.Load<Texture2D>("Draw/rect"); 
        // The pixel size is the world size times 100, which matches Sprite.Create's default of 100
        // pixels per unit. For example, a 2x1 rect gives a 200x100-pixel sprite spanning 2x1 world
        // units.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, rect.width * 100, rect.height*100), new Vector2(0.5f, 0.5f));
        
        _areaRenderer = gameObject.AddComponent<SpriteRenderer>();
        _areaRenderer.sprite = sprite;
        _areaRenderer.sortingLayerName = sortingLayerName;
        // Fully transparent, so the area stays invisible until hovered.
        _areaRenderer.color = Vector4.zero;
        var boxcollider = gameObject.AddComponent<BoxCollider2D>();
        // The collider takes the sprite's world bounds, so the clickable region matches the rect.
        var size = _areaRenderer.bounds.size;
        boxcollider.size = size;
    }

    private void OnBookAreaClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CaptureEvents)
        {
            OnAreaClick?.Invoke(Metadata);
        }else if ((type == MouseEventType.OVER && CaptureEvents))
        {
            OnAreaOver?.Invoke(Metadata);
            ShowOverlay(true);
        }else if ((type == MouseEventType.EXIT && CaptureEvents)) {
            OnAreaExit?.Invoke();
            ShowOverlay(false);
        }
    }

    public void ShowOverlay(bool show)
    {
        // InitArea must have run first, because the renderer is only assigned there.
        _areaRenderer.color = show ? _overlayColorVector : Vector4.zero;
    }
}
