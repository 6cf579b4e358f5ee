/*
 * Short system message toast. OnBeforeEnter reads its text from UIViewPipeline and starts a 10 s
 * repeating remove as a fallback. Reset shows the text at its starting position, slides it up 60
 * units over 0.3 s when instance is set, and records the time. Update removes or hides the toast 2
 * real-time seconds after the last Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipSys : MonoBehaviour
{
    public static TipSys instance = null;

    [SerializeField] Text txtContent;
    private const float hold = 2f;
    Vector3 posInit;

    float timeReset;
    bool isUsing = false;


    private void Awake()
    {
        posInit = this.transform.localPosition;
    }

    public void OnBeforeEnter()
    {
        CancelInvoke();
		InvokeRepeating("remove", 10,10);
        var obj = UIViewPipeline.Get(UIResNames.TipSys) as string;
        Reset(obj);
    }

    public static void OpenUI(string _content)
    {
        instance.Reset(_content);
    }

    private void Update()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the toast still expires while the game
        // is paused.
        if (Time.realtimeSinceStartup - timeReset > hold && isUsing)
        {
            // Cleared first so this branch runs only once per Reset.
            isUsing = false;
            if (instance != null)
            {
                remove();
            }
            else
            {
                // Without a static instance, the view is hidden through the switcher instead of
                // being destroyed.
                UIViewSwitcher.LoadToState(null, UIResNames.TipSys, ViewState.Hide);
            }
        }
    }

    public void Reset(string content)
    {
        this.gameObject.SetActive(true);
        // Restoring the position on each Reset keeps repeated calls from stacking the 60-unit
        // rise.
        this.transform.localPosition = posInit;
        txtContent.text = content;
        timeReset = Time.realtimeSinceStartup;
        isUsing = true;

        if (instance != null)
        {
             RectTransform tran = this.transform.rectTransform();
             DOTween.To(
                () => tran.anchoredPosition3D.y,
                (y) =>
                {
                   tran.anchoredPosition3D = new Vector3(tran.anchoredPosition3D.x, y, tran.anchoredPosition3D.z);
                },
               tran.anchoredPosition3D.y + 60,
               0.3f);
        }
    }

    void remove()
    {
        try
        {
            if (this.gameObject)
            {
                // Stops the repeating remove before the object goes away.
                CancelInvoke();
                Destroy(this.gameObject);
            }
        }
        catch (System.Exception)
        {
        }
    }

    private void OnDestroy()
    {
        try
        {
            CancelInvoke();
        }
        catch (System.Exception)
        {
        }
        instance = null;
    }
}
