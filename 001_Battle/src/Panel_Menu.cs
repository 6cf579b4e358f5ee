/*
 * Main menu panel. showPanel loads its prefab from Resources and parents it under the given
 * object. The buttons route to other views through MainController: DressUp gets a page and
 * HeroUpgrade gets the main role as parameter, while Farm enters the farm through
 * MainController.enterFarm. Update opens the GM_Manage view when W is pressed, at most once per
 * three units of server time. Two helpers copy the btnSetting_Click button to make toggles for the
 * change-player test flag and the screen quality level.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panel_Menu: MonoBehaviour
{
    /// <summary>
    /// The object the panel was last shown under; static so showPanel can set it before any
    /// instance exists.
    /// </summary>
    private static GameObject _parent;
    [SerializeField]
    private GameObject move;
    private int timeCutrr;

    private Text txtChange;

    void Awake()
    {
    }

    void Start()
	{
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {

            // Presses less than 3 units of curServerTime after the last opening are ignored.
            if (Singleton.Instance.curServerTime - timeCutrr < 3)
            {
                return;
            }
            timeCutrr = Singleton.Instance.curServerTime;
            MainController.OpenUI("GM_Manage", UIController.instance.canvasFront.gameObject);
        }
    }

    /// <summary>
    /// Views not named in the switch open with a null parameter. Farm returns before the menu is
    /// closed; every other view closes Menu first.
    /// </summary>
    public void OnClickBtn(string viewname)
    {
        object param = null;
        switch (viewname)
        {
            case "DressUp":
                param = DressUpPage.Dress;
                break;
            case "Farm":
                OnClickFarm();
                return;
            case "HeroUpgrade":
                param = DataPort.pet.GetRoleMain();
                break;
        }
        MainController.CloseUIToView("Menu", true, false, false);
        MainController.OpenUI(viewname, null, param);
    }
	
	public void OnClickClose()
	{
		MainController.CloseUI("Menu", false);
	}
    
    public void OnClickFarm()
    {
        MainController.enterFarm();
    }

	// 显示面板
	public static void showPanel(GameObject _parent1)
	{
		_parent = _parent1;
		// If the prefab is not found, nothing is created.
		GameObject prefab = Resources.Load<GameObject> ("prefab/SystemUI/Panel_Menu");
		if(prefab)
		{
			GameObject panel = GameObject.Instantiate (prefab);
            panel.transform.SetParent(_parent.transform,false);
        }
	}

    public void OnAfterShow()
    {
        DataPort.redMessage.UpdateAll();
    }
    

    void OnDestroy()
    {

    }

    //换人测试
    void ChangePlayTest()
    {
        // Copies the settings button next to itself, renames the copy and replaces its click
        // event, so the copy does not run the original's listeners.
        var parent = GameObject.Find("btnSetting_Click");
        var obj = Instantiate(parent);
        obj.transform.SetParent(parent.transform.parent, false);
        obj.name = "btnChangePlay_Click";
        var btn = obj.GetComponent<Button>();
        txtChange = obj.GetComponentInChildren<Text>();

        // Sets the label from the flag; it runs once now and again after each toggle.
        UnityAction action = () =>
        {
            if (GameInfo.changePlayTest)
            {
                txtChange.text = "换人已开";
            }
            else
            {
                txtChange.text = "换人已关";
            }
        };
        action();
        btn.onClick = new Button.ButtonClickedEvent();
        btn.onClick.AddListener(() =>
        {
            GameInfo.changePlayTest = !GameInfo.changePlayTest;
            action();
        });
    }

    void ChangeQuality()
    {
        var parent = GameObject.Find("btnSetting_Click");
        var obj = Instantiate(parent);
        obj.transform.SetParent(parent.transform.parent, false);
        obj.name = "btnQuality_Click";
        var btn = obj.GetComponent<Button>();
        txtChange = obj.GetComponentInChildren<Text>();

        // Applies Func.screenQuality and labels it: levels 0, 1 and 3 use fixed labels, and level
        // 2 shows the index returned by SetScreenQuality.
        UnityAction action = () =>
        {
            var nowIndex = Func.SetScreenQuality(Func.screenQuality);
            switch (Func.screenQuality)
            {
                case 0:
                    txtChange.text = "高质量";
                    break;
                case 1:
                    txtChange.text = "中质量";
                    break;
                case 2:
                    txtChange.text = nowIndex.ToString();
                    break;
                case 3:
                    txtChange.text = "低质量";
                    break;
            }
        };
        action();
        btn.onClick = new Button.ButtonClickedEvent();
        btn.onClick.AddListener(() =>
        {
            // Requests the next quality level; action then reapplies Func.screenQuality and
            // updates the label.
            var nowIndex = Func.SetScreenQuality(Func.screenQuality + 1);
            action();
        });
    }
}
