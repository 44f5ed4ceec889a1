/*
 * Makes a sprite clickable with a hover outline. Start builds a black, slightly larger copy of the
 * object as a hidden child, shows it on ENTER or OVER and hides it on EXIT. A click raises
 * OnClotheClickDelegate with this component and the serialized Clothe it refers to.
 */
using System;
using EduUtils.Events;
using UnityEngine;

public class ClickableScarecrowClothe : MonoBehaviour
{
    public ClotheType ClotheType;
    
    [SerializeField]
    private Clothe _scarecrowClotheRef;
    GameObject _border;

    public event Action<ClickableScarecrowClothe,Clothe> OnClotheClickDelegate;
    // Start is called before the first frame update
    public void Start()
    {
        _border = CreateBorder();
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClotheClick;
    }

    GameObject CreateBorder()
    {
        // Clones this object under itself, then removes the clone's mouse handler, this script and
        // its collider so the clone only draws. Scale 1.05 and sortingOrder -1 place it behind the
        // original as an outline.
        GameObject border = Instantiate(gameObject,transform);
        Destroy(border.GetComponent<MouseEventSystem>());
        Destroy(border.GetComponent<ClickableScarecrowClothe>());
        Destroy(border.GetComponent<Collider2D>());
        border.transform.localPosition = Vector3.zero;
        border.transform.localScale = new Vector3(1.05f, 1.05f, 1);
        SpriteRenderer rend = border.GetComponent<SpriteRenderer>();
        rend.color = Color.black;
        rend.sortingOrder = -1;
        border.SetActive(false);
        return border;
    }

    void OnClotheClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            OnClotheClickDelegate?.Invoke(this, _scarecrowClotheRef);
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
