/*
 * Shows a short tip whose text is taken from the view pipeline under "HeroTipSys" and moves it
 * back to its starting position on each Reset. It hides itself through the view switcher once two
 * seconds of real time have passed since the last Reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroTipSys : MonoBehaviour
{
    [SerializeField]
    private Text txtContent;

    private const float hold = 2f;

    private Vector3 posInit;

    private float timeReset;

    private bool isUsing;

    private void Awake()
    {
        this.posInit = base.transform.localPosition;
    }

    public void OnBeforeEnter()
    {
        string content = UIViewPipeline.Get("HeroTipSys", false) as string;
        this.Reset(content);
    }

    private void Update()
    {
        // Real time is used so the countdown ignores Time.timeScale, and isUsing makes the hide
        // request fire once per Reset.
        if (Time.realtimeSinceStartup - this.timeReset > 2f && this.isUsing)
        {
            this.isUsing = false;
            UIViewSwitcher.SetState("HeroTipSys", ViewState.Hide, null, false, true, false, null);
        }
    }

    public void Reset(string content)
    {
        base.gameObject.SetActive(true);
        base.transform.localPosition = this.posInit;
        this.txtContent.text = content;
        this.timeReset = Time.realtimeSinceStartup;
        this.isUsing = true;
    }
}
