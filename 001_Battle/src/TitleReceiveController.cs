/*
 * Drives the "TipTitle" popup. Before it shows, it takes the TitleReceiveVo stored for that view,
 * plays the "GetTitle" sound and writes the title name. Its close button moves the view to Hide,
 * the state that TitleReceive.Open listens for.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DarkTonic.MasterAudio;

public class TitleReceiveController : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI text_title;//快速领取称号

    private TitleReceiveVo titleVo;
    private void Start()
    {
        
    }

    public void CallBeforeEnterState()
    {
        titleVo = UIViewPipeline.Get("TipTitle") as TitleReceiveVo;
        MasterAudio.PlaySound("GetTitle");
        UIUpdate();
    }

    public void UIUpdate()
    {
        text_title.text = titleVo.name;
    }

    public void OnClickClose()
    {
        UIViewSwitcher.LoadToState(null, "TipTitle", ViewState.Hide);
    }

    private void OnDestroy()
    {
        titleVo = null;
    }
}

public class TitleReceiveVo
{
    public string name;
    public int id;
}
