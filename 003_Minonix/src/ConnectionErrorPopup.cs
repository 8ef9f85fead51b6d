/*
 * Shows or hides a popup by toggling its GameObject, and forwards clicks on its OK button to
 * subscribers of one event.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System;

public class ConnectionErrorPopup : MonoBehaviour
{
	[SerializeField]
	tk2dUIItem _okButton;

    public event Action OkButtonClick;

    public void Show()
    {
        gameObject.SetActive(true);
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }


    void Awake()
    {

        // The null check skips raising the event when nobody has subscribed, which would otherwise
        // throw.
        _okButton.OnClick += () =>
        {
            if (OkButtonClick != null)
            {
                OkButtonClick();
            }
        };
    }
}
