/*
 * Start does nothing; the first Update raises UGSInitComplete(true) once, so listeners must
 * subscribe before that frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UGSInit : MonoBehaviour
{
    private bool dispatched = false;
    public event UnityAction<bool> UGSInitComplete;

    public async void Start()
    {
    }

    void Update()
    {
        if (!dispatched)
        {
            dispatched = true;

            UGSInitComplete?.Invoke(true);
        }
    }
}
