/*
 * Shows reward notices as floating Tip items created from a comma-separated string, at most ten at
 * a time. Each item is destroyed when its tween completes. The string comes from the "TipUp"
 * pipeline entry or a direct SetData call.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class TipManage : MonoBehaviour {

    [SerializeField]
    private Tip pref;

    [SerializeField]
    private GameObject cellParent;

    public static TipManage Instance;

    private int i;
    private int num = 10;
    private RectTransform rt;
    private string _awards;

    private List<Tip> listObj;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
    }

    public void CallAfterEntstate()
    {
        string str = (string)UIViewPipeline.Get("TipUp", false);
        SetData(str);
    }

    private void onTipTweenComplete(Tip instance)
    {
        // Wired as each Tip's tween-complete callback, so finished notices remove themselves.
        if (instance.gameObject) Destroy(instance.gameObject);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetData(string value)
    {
        // Moves this object to the last sibling so it draws above its siblings.
        this.gameObject.GetComponent<Transform>().SetSiblingIndex(this.gameObject.transform.parent.childCount - 1);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("GetPrizeTip");
        // RemoveEmptyEntries drops blank parts, so "a,,b" gives two notices.
        string[] result = value.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        _awards = string.Empty;
        List<string> clist = new List<string>();
        for (int j = 0; j < result.Length; j++)
        {
            if (j < 10)
            {
                // Rows are 61 units apart. Example: j 2 starts at y 342 and is given 122 for its
                // rise. SetParent with false keeps that as the local position.
                Tip tipObj = (Tip)Instantiate(pref, new Vector3(0, 220 + j * 61, 0), Quaternion.identity);
                tipObj.onTweenComplete = onTipTweenComplete;
                tipObj.transform.SetParent(transform,false);
                tipObj.setData(result[j]);
                tipObj.moveup(j * 61);
            }
        }
        Debug.Log(result);
    }
}
