/*
 * Represents a wearable piece. Dress shows it with its first child's sprite reset to white, and
 * Undress hides it. The class tracks whether the piece is worn and whether ChangeColor has tinted
 * it since the last Dress.
 */
using UnityEngine;

public class Clothe : MonoBehaviour
{
    private SpriteRenderer _clotheRenderer;
    
    private bool _isDressedUp;
    private bool _isColored;
    [SerializeField]
    private ClotheType _clotheType;

    public bool IsDressedUp => _isDressedUp;

    public ClotheType ClotheType => _clotheType;

    public bool IsColored => _isColored;

    public Clothe Dress()
    {
        gameObject.SetActive(true);
        _isDressedUp = true;
        if (_clotheRenderer == null)
        {
            _clotheRenderer = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
        _isColored = false;
        _clotheRenderer.color = Color.white;
        return this;
    }

    public void Undress()
    {
        gameObject.SetActive(false);
        _isDressedUp = false;
    }

    /// <summary>
    /// Uses the renderer cached by Dress, so Dress must run first.
    /// </summary>
    public void ChangeColor(Color color)
    {
        _isColored = true;
        _clotheRenderer.color = color;
    }
}
