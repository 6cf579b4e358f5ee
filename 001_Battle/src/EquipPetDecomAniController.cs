/*
 * Plays a two-stage decompose effect. Play stores the awards string and starts the begin
 * animation. OnBeginAniComplete stops the animator and shows an end effect. One second later, the
 * stored awards are passed to AniCompleteFunc once.
 */
using System;
using System.Collections;
using UnityEngine;

public class EquipPetDecomAniController : MonoBehaviour
{
    [SerializeField]
    public Animator ani;
    [SerializeField]
    public Action<string> AniCompleteFunc;

    [SerializeField]
    private GameObject[] pref_obj;
    GameObject obj_end;

    string getAwards;

    public void Play(string awards)
    {
        // The end effect from a previous run is hidden, so a replay starts with only the begin
        // animation.
        getAwards = awards;
        if (obj_end != null)
        {
            obj_end.SetActive(false);
        }
        ani.enabled = true;
        ani.Play("fx_EquipPetDecom_Begin", 0, 0.0f);
    }

    public void OnBeginAniComplete()
    {
        ani.enabled = false;

        if (obj_end == null)
        {
            // The end effect is created from pref_obj[0] on first use and reused after that.
            obj_end = Instantiate(pref_obj[0]) as GameObject;
            obj_end.transform.SetParent(this.transform, false);
        }
        obj_end.SetActive(true);

        StartCoroutine(AnimatorCompleteFunc());
    }

    IEnumerator AnimatorCompleteFunc()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds back the callback.
        yield return new WaitForSeconds(1);
        OnAniComplete();
    }

    public void OnAniComplete()
    {
        if (AniCompleteFunc != null)
        {
            AniCompleteFunc(getAwards);
            // Cleared after the call, so each Play needs a callback assigned again.
            AniCompleteFunc = null;
        }
    }

    void OnDestroy()
    {
        if (obj_end != null)
        {
            Destroy(obj_end);
        }

        AniCompleteFunc = null;
    }
}
