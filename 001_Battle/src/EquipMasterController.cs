/*
 * Equipment master window: after it is shown it switches to the first tab and sets the
 * StrengeContent view to Show; the close handler closes EquipMaster through MainController.
 */
using UnityEngine;

public class EquipMasterController : UIViewController
{
    [SerializeField]
    TabController tabController;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        tabController.OnSwitchTab(0);
        UIViewSwitcher.SetState("StrengeContent", ViewState.Show);

    }




    public void OnClickClose()
    {
        MainController.CloseUI("EquipMaster", false);

    }
}
