/*
 * Animates one die through an Animator state and reports back with its id once that state is
 * nearly done. SetNum instead freezes the die on a fixed face by toggling its picture objects.
 * Play and Stop share _currentStatus and the callback, which Update polls each frame.
 */
using UnityEngine;
using System;

public class GameGuessDiceController : MonoBehaviour
{
    public int id;
    [SerializeField] private GameObject[] ani_pic;
    [SerializeField] private GameObject[] pic;
    [SerializeField] private Animator ani;

    private Action<int> AnimationComplete;
    private string _currentStatus = "Idle";

    public void Play(string status, Action<int> onComplete = null)
    {
        // Stop clears any earlier callback, so a Play without a callback never fires an old one.
        Stop();
        ani.enabled = true;
        _currentStatus = status;
        ani.Play(_currentStatus, 0, 0f);
        if (onComplete != null)
        {
            AnimationComplete = onComplete;
        }
    }

    /// <summary>
    /// Shows only pic[num-1]; for example, num 3 activates pic[2], and the default 6 activates
    /// pic[5].
    /// </summary>
    public void SetNum(int num = 6)
    {
        ani.enabled = false;
        foreach (var tmp in ani_pic)
        {
            tmp.SetActive(false);
        }

        for (int i = 0; i < pic.Length; i++)
        {
            if (i == num - 1)
                pic[i].SetActive(true);
            else
                pic[i].SetActive(false);
        }
    }

    public void Stop()
    {
        _currentStatus = "Idle";
        ani.Play(_currentStatus);
        AnimationComplete = null;
    }

    void Update()
    {
        if (AnimationComplete == null)
            return;

        if (ani != null)
        {
            var info = ani.GetCurrentAnimatorStateInfo(0);
            // The name check keeps the normalized time of another state, such as Idle, from firing
            // the callback.
            if (info.IsName(_currentStatus))
            {
                // Fires once at 90% of the state, clearing the callback and status first so it cannot
                // fire again.
                if (info.normalizedTime >= 0.90f)
                {
                    var callback = AnimationComplete;
                    AnimationComplete = null;
                    _currentStatus = string.Empty;
                    callback(id);
                }
            }
        }
    }
}
