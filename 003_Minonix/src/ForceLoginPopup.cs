/*
 * Shows or hides a popup offering two choices, and reports which button was pressed through one
 * event that carries an Answer value.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ForceLoginPopup : MonoBehaviour
{
    public enum Answer
	{
		ForceLogin,
		ContinueAsGuest,
	}

    public event Action<Answer> OnAnswer;
	
	[SerializeField]
	Button _forceLoginButton;
	
	[SerializeField]
	Button _continueAsGuestButton;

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
        // Both listeners raise the same event and differ only in the Answer passed; the null check
        // avoids throwing when no handler is attached.
        _forceLoginButton.onClick.AddListener(() =>
        {
            if (OnAnswer != null)
            {
                OnAnswer(Answer.ForceLogin);
            }
        });

        _continueAsGuestButton.onClick.AddListener(() =>
        {
			if (OnAnswer != null)
            {
                OnAnswer(Answer.ContinueAsGuest);
            }
        });
    }
}
