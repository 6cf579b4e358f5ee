/*
 * Replays an Animator from time 0. When OnAnimatorComplete is called, it stops the animator and
 * fires the completion callback once.
 */
using System;
using UnityEngine;

public class EquipPetCheckAnimationController : MonoBehaviour
{
    public Animator ani_play;
    public Action OnAniComplete;

    public void Play()
    {
        ani_play.enabled = true;
        ani_play.Play(string.Empty, 0, 0.0f);
    }

    public void OnAnimatorComplete()
    {
        ani_play.enabled = false;
        if (OnAniComplete != null)
        {
            OnAniComplete();
            // The callback is cleared after firing, so a later completion without a new assignment
            // does nothing.
            OnAniComplete = null;
        }
    }

    void OnDestroy()
    {
        OnAniComplete = null;
    }
}
