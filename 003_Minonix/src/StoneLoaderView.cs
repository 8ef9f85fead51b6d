/*
 * Base loading screen. It hides content changes behind a black overlay fade and spins a circular
 * progress indicator. Show fades to black over one second, turns on the content, calls onComplete
 * and then fades out over five seconds. Hide fades to black, turns the content off, fades out over
 * one second and only then calls onComplete. Subclasses override these and Update.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class StoneLoaderView : MonoBehaviour
{
    [SerializeField] private tk2dSprite _blackScreen;
    [SerializeField] private GameObject _content;
    [SerializeField] private Transform _circularProgressBar;

    public virtual void Show(Action onComplete)
    {
        _content.SetActive(false);
        _blackScreen.color = new Color(0, 0, 0, 0);
        Go.to(_blackScreen, 1f, new GoTweenConfig().colorProp("color", new Color(0,0,0,1)))
        .setOnCompleteHandler(tween =>
                {
                    _content.SetActive(true);
                    if (onComplete != null) onComplete();
                    Go.to(_blackScreen, 5f, new GoTweenConfig().colorProp("color", new Color(0, 0, 0, 0)))
                        .setOnCompleteHandler(goTween => { });
                });
    }

    public virtual void Hide(Action onComplete)
    {
        // Killing tweens first stops a Show fade that is still running from working against Hide's
        // fade.
        Go.killAllTweensWithTarget(_blackScreen);
        _content.SetActive(true);
        _blackScreen.color = new Color(0, 0, 0, 0);
        Go.to(_blackScreen, 1f, new GoTweenConfig().colorProp("color", new Color(0, 0, 0, 1)))
            .setOnCompleteHandler(tween =>
                {
                    _content.SetActive(false);
                    Go.to(_blackScreen, 1f, new GoTweenConfig().colorProp("color", new Color(0, 0, 0, 0)))
                        .setOnCompleteHandler(goTween =>
                            {
                                if (onComplete != null) onComplete();
                            });
                });
    }

    protected virtual void Update()
    {
        // Turns clockwise one full revolution per second, whatever the frame rate.
        _circularProgressBar.localEulerAngles += new Vector3(0, 0, -360 * Time.deltaTime);
    }
}
