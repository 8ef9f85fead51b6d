/*
 * A speech bubble whose visibility follows its text: setting empty or null text hides it, and any
 * other text shows it. SetSide mirrors the bubble horizontally. Animate shows the bubble and gives
 * its body and tail a short pulse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
    [SerializeField] private Text _speech;
    [SerializeField] private Image _bubbleImage;
    [SerializeField] private Image _tailImage;

    public string Speech
    {
        get { return _speech.text; }
        set
        {
            // Visibility is set before the text, so an empty line also hides the bubble.
            gameObject.SetActive(!String.IsNullOrEmpty(value));
            _speech.text = value;
        }
    }

    public void SetSide(bool isLeft)
    {
        transform.localScale = new Vector3((isLeft ? 1 : -1) * Mathf.Abs(transform.localScale.x),
            transform.localScale.y, transform.localScale.z);
        // Mirroring the text along with the bubble keeps it readable if the text is a child of the
        // bubble, since the two flips cancel.
        _speech.transform.localScale = new Vector3((isLeft ? 1 : -1) * Mathf.Abs(_speech.transform.localScale.x),
            _speech.transform.localScale.y, _speech.transform.localScale.z);
    }

    public void Animate()
    {
        gameObject.SetActive(true);
        GoTweenConfig config = new GoTweenConfig().scale(Vector3.one * 1.1f).setEaseType(GoEaseType.Linear);
        // Two ping-pong iterations of 0.1 seconds each scale up to 1.1 and back, a single pulse of
        // about 0.2 seconds.
        config.setIterations(2, GoLoopType.PingPong);

        Go.to(_bubbleImage.gameObject.transform, 0.1f, config);
        Go.to(_tailImage.gameObject.transform, 0.1f, config);
    }
}
