/*
 * Wraps iTween's hashtable API: each method packs its arguments under iTween's option keys and
 * passes them to the matching iTween call. Every tween ignores Time.timeScale, so it keeps running
 * in real time while the game is paused. The move overloads pick the iTween call from a MoveTween
 * value, and the fade overload picks it from a FadeTween value.
 */
using System.Collections;
using UnityEngine;

public class TweenManager
{
    /// <summary>
    /// Tweens a bare number from from to to over time seconds. iTween reports each step by calling
    /// the method named OnUpdateMethod, so that method has to exist on target.
    /// </summary>
    public void ValueTo(GameObject target, float from, float to, float time, string OnUpdateMethod = "OnUpdate")
    {
        Hashtable tweenDetails = new Hashtable();
        tweenDetails.Add("from", from);
        tweenDetails.Add("to", to);
        tweenDetails.Add("time", time);
        tweenDetails.Add("ignoretimescale", true); //usar tempo real

        tweenDetails.Add("onupdate", OnUpdateMethod);

        iTween.ValueTo(target, tweenDetails);
    }

    public void MakeTween(MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f,
        float customTime = 1f, iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false,
        string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "")
    {
        Hashtable tweenDetails = new Hashtable();

        // x, y and z are always sent, so every axis is driven. With the defaults, ScaleTo sets the
        // scale to (1, 1, 1) and MoveTo goes to (1, 1, 1).
        tweenDetails.Add("x", customX);
        tweenDetails.Add("y", customY);
        tweenDetails.Add("z", customZ);
        tweenDetails.Add("time", customTime);
        tweenDetails.Add("ignoretimescale", true); //usar tempo real e não de jogo
        tweenDetails.Add("delay", customTweenDelay);
        tweenDetails.Add("name", customTweenName);
        tweenDetails.Add("easetype", easeType);
        tweenDetails.Add("islocal", isLocal);

        // The completion keys are added only when there is a target, so OnCompleteMethod is
        // ignored when onCompleteTarget is null.
        if (onCompleteTarget != null)
        {
            tweenDetails.Add("oncompletetarget", onCompleteTarget);
            tweenDetails.Add("oncomplete", OnCompleteMethod);
        }

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, tweenDetails);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, tweenDetails);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, tweenDetails);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, tweenDetails);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, tweenDetails);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, tweenDetails);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, tweenDetails);
                break;
            // A value not listed above still runs a MoveTo with the same options, then logs an
            // error.
            default:
                iTween.MoveTo(objToTween, tweenDetails);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Works like the overload above, and adds a choice between duration and speed and a typed
    /// argument for the completion callback.
    /// </summary>
    public void MakeTween<T>(MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f, bool useTime = true, float customTime = 1f,
    iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, T onCompletePrams = default(T),
    float customTweenDelay = 0f, string customTweenName = "")
    {
        Hashtable tweenDetails = new Hashtable();
        tweenDetails.Add("x", customX);
        tweenDetails.Add("y", customY);
        tweenDetails.Add("z", customZ);

        // With useTime false, customTime is passed as iTween's speed instead of a duration, so the
        // tween's length depends on the distance it covers.
        if (useTime)
            tweenDetails.Add("time", customTime);
        else
            tweenDetails.Add("speed", customTime);

        tweenDetails.Add("ignoretimescale", true); //usar tempo real e não de jogo
        tweenDetails.Add("delay", customTweenDelay);
        tweenDetails.Add("name", customTweenName);
        tweenDetails.Add("easetype", easeType);
        tweenDetails.Add("islocal", isLocal);

        if (onCompleteTarget != null)
        {
            tweenDetails.Add("oncompletetarget", onCompleteTarget);
            tweenDetails.Add("oncomplete", OnCompleteMethod);

            // A null reference is left out, but a value type is never null: with T as int, the
            // default 0 is sent as the callback argument.
            if (onCompletePrams != null)
            {
                tweenDetails.Add("oncompleteparams", onCompletePrams);
            }
        }

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, tweenDetails);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, tweenDetails);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, tweenDetails);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, tweenDetails);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, tweenDetails);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, tweenDetails);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, tweenDetails);
                break;
            default:
                iTween.MoveTo(objToTween, tweenDetails);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Fades toward or from customAlpha, using the same time, delay, name and ease options as the
    /// move overloads.
    /// </summary>
    public void MakeTween(FadeTween tweenType, GameObject objToTween, float customAlpha = 1f, float customTime = 1f,
        iTween.EaseType easeType = iTween.EaseType.linear, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "")
    {
        Hashtable tweenDetails = new Hashtable();

        tweenDetails.Add("alpha", customAlpha);
        tweenDetails.Add("time", customTime);
        tweenDetails.Add("ignoretimescale", true); //usar tempo real e não de jogo
        tweenDetails.Add("delay", customTweenDelay);
        tweenDetails.Add("name", customTweenName);
        tweenDetails.Add("easetype", easeType);

        switch (tweenType)
        {
            case FadeTween.FadeTo:
                iTween.FadeTo(objToTween, tweenDetails);
                break;
            case FadeTween.FadeFrom:
                iTween.FadeFrom(objToTween, tweenDetails);
                break;
            // Unlike the move overloads, a value not listed here starts no tween and only logs.
            default:
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Default completion method name used by the move overloads; it only logs.
    /// </summary>
    public void OnCompleteTween()
    {
        Debug.Log("Tween Complete");
    }
}
