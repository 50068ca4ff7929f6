/*
 * Base class for cut controllers that run tween steps one at a time. Each step starts a tween
 * whose callback, OnPhaseFinished, destroys every TweenMain on the object and sets next.
 * NextAction, polled each frame by subclasses, then runs the following step, or returns true once
 * none are left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CutScequencer : MonoBehaviour {
    protected bool next = false;

    protected Queue<TweenAction> sequence = new Queue<TweenAction>();

    protected delegate void TweenAction();

    protected bool NextAction() {
        if (next) {
            next = false;
            if (sequence.Count > 0) {
                TweenAction ta = sequence.Dequeue();
                ta();
            } else {
                return true;
            }
        }
        return false;
    }

    public void OnPhaseFinished() {
        var tweens = GetComponents<TweenMain>();
        foreach (var tween in tweens)
            Destroy(tween);
        next = true;
    }
}
