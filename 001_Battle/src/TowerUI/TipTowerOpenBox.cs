/*
 * Shows a popup that opens a reward box and then closes. OnBeforeShow reads the award data stored
 * under "TipTowerOpenBox" in the view pipeline, turns it into a string and hands it to the box
 * cell. The isClose flag makes the open and close buttons act in two stages: first they open the
 * box, and after that they hide the view. Pressing close before the box is open opens it, locks
 * all three buttons, and calls close again 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using M.Common;

namespace TowerUI {
public class TipTowerOpenBox : UIViewController
{
    [SerializeField]
    private BoxViewCell boxCell;
    [SerializeField]
    public Button btnClose;
    [SerializeField]
    public Button btnAlphaClose;
    [SerializeField]
    public Button btnOpen;
    [SerializeField]
    public TextMeshProUGUI txt_btnOpen;
    [SerializeField]
	AudioClip clipOpenBox;
    /// <summary>
    /// Becomes true once the box is opened. From then on, both OnClickOpenAll and OnClickClose hide
    /// the view instead of opening the box.
    /// </summary>
    private bool isClose;
    string awards;

    void Start()
    {

    }

    protected override void OnBeforeShow()
    {
        object obj = UIViewPipeline.Get("TipTowerOpenBox", false);
        if (obj == null)
            return;
        this.awards = obj.ToString();
        this.updataUI();
    }
    void updataUI()
    {
        this.boxCell.setData(this.awards);
        this.UpdateRedMessage();
    }
    public void OnClickOpenAll()
    {
        if (this.isClose)
        {
            this.OnClickClose();
            return;
        }
        this.btnOpen.interactable = false;
        this.GetAward();
    }
    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek/awards", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/sweep", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower", null);
    }
    void GetAward()
    {
        this.isClose = true;
        // The open button is turned back on and relabelled, so a second press takes the isClose
        // branch and closes the view.
        this.btnOpen.interactable = true;
        this.txt_btnOpen.text = Language.Get(27038);
        this.boxCell.OnClickOpenAll();
        
		M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(this.clipOpenBox);
    }
    public void OnClickClose()
    {
        if (!this.isClose)
        {
            this.OnClickOpenAll();
            // The call is made by name, so renaming OnClickClose breaks it. When it fires, isClose
            // is already true and the view hides. OnDestroy cancels the call if the object is
            // destroyed first.
            this.Invoke("OnClickClose", 1.5f);
            this.btnOpen.interactable = false;
            this.btnClose.interactable = false;
            this.btnAlphaClose.interactable = false;
        }
        else
        {
            UIViewSwitcher.LoadToState(null, "TipTowerOpenBox", ViewState.Hide, null);
        }
    }
    void OnDestroy()
    {
        this.CancelInvoke();
    }
}
}
