/*
 * Drives the entry cell for the c藏宝海湾 activity. setData writes either the level requirement or,
 * once open, a remaining-count line, then applies a per-version switch. Normal always shows the
 * count. Lock_1 hides the count behind obj_cant and txt_open outside the chest time window, unless
 * the player's current mission targets this feature. onClick blocks during the GulfTreasure
 * refresh time and otherwise loads the treasure scene. IsTimeOpen reads the chest time window
 * rather than the open state, so all four GetCurStatus results can occur.
 */
using UnityEngine;
using M;
using UnityEngine.UI;

 

public class Cell_ActivGulf : MonoBehaviour ,IGuildPlay_Cell, ICellSort {
    [SerializeField]
    private LanguageLabel txt_Num;

    [SerializeField]
    private LanguageLabel txt_info;


    [SerializeField]
    private GameObject obj_cant;

    [SerializeField]
    private TMPro.TextMeshProUGUI txt_open;
    
    //数据
    private Base_openFunc openfuncData;
	
	void Awake(){
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.c藏宝海湾);
        if (obj_cant != null)
        {
            obj_cant.SetActive(false);
        }
        setData ();
	}
	
	public void setData(){ 
		int needNum = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out needNum))
        {
            txt_Num.text = Language.Get(58, new string[] { needNum.ToString() }, '#');
            txt_Num.gameObject.SetActive(true);
        }
        else
        {
            // Remaining opens are the chest cap minus userChest.num: a cap of 5 with num 2 appends
            // 3 to text 43033.
            txt_Num.text = Language.Get(43033) +
                (DataPort.chest.GetChestOpenMaxNum() - DataPort.chest.userChest.num);
        }

        txt_info.text = Language.Get(43032);

		switch( VersionInit.Instance.versionVo.gulfType){
			case VersionEnum.GulfType.Normal:
				txt_Num.gameObject.SetActive(true);
				if(obj_cant != null){
				    obj_cant.SetActive(false);
    			}
				if(txt_open != null){
					txt_open.gameObject.SetActive(false);
				}
				break;
			case VersionEnum.GulfType.Lock_1:
				// Lock_1 overlays apply only while the feature is open; when it is locked both
				// overlays are hidden.
				if ( OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out needNum))
				{
					if (obj_cant != null)
					{
						bool isWake = false;
						User_mission _currDoMission = DataPort.mission.GetCurrDoMission();
						// The mission counts only if it is received and has status 0, and
						// WeakTipManage maps its mid and this feature's openType to the c藏宝海湾 cell
						// type; then the count shows and both overlays stay hidden.
						if (_currDoMission != null && _currDoMission.isReceive && _currDoMission.status == 0)
						{
							BtnFuncCellType openCell = BtnFuncCellType.c藏宝海湾;
							int openFuncType = WeakTipManage.getWeakIDbuyMid(_currDoMission.mid, openfuncData.openType);
							if (openFuncType == (int)openCell)
							{
								isWake = true;
							}
						}
						if (isWake)
						{
							this.txt_open.gameObject.SetActive(false);
							obj_cant.SetActive (false);
							txt_Num.gameObject.SetActive(true);
							// This break leaves the whole switch, skipping the time-window check
							// below.
							break;
                        }

                        // Outside the chest time window the count is hidden and obj_cant plus
                        // txt_open (text 263) show in its place.
                        bool isTimeOpen = DataPort.chest.IsTimeOpenChest();
                        txt_Num.gameObject.SetActive(isTimeOpen);
						obj_cant.SetActive (!isTimeOpen);

                        txt_open.text = Language.Get(263);
                        this.txt_open.gameObject.SetActive(!isTimeOpen);
					}
				}else{
					obj_cant.SetActive (false);
					this.txt_open.gameObject.SetActive(false);
				}
				
				break;
		}
	} 
	
	public void onClick(){
        // The refresh-time check comes before the level gate and shows text 23058.
        if (DataPort.func.CheckRefreshTime("GulfTreasure"))
        {
            DataPort.tip.ViewSys(Language.Get(23058)); 
            return;
        }
        // Nothing happens when a GulfTreasure instance already exists.
        if (GulfTreasure.instance == null)
		{
			int needNum =0;
			int needNum2 =0;
			if (!OpenFunc.IsOpen (BtnFuncCellType.c藏宝海湾, out needNum, out needNum2)) {
				string str = string.Empty;
				// A level requirement (text 58) wins; text 57 with needNum2 is used only when
				// needNum is 0, so at most one message is built, and it may be empty.
				if(needNum != 0){
					str += Language.Get(58, new string[] { needNum.ToString() }, '#');
				}
				if(needNum == 0 && needNum2 != 0){
					str += Language.Get(57, new string[] { needNum2.ToString() }, '#');
				}
				DataPort.tip.ViewSys (str);
				return;
			}
           // Hands UISceneLoader one config for scene_gulftreasure and one for Main, together with
           // the GulfTreasure name.
           UISceneLoader.Create(new UISceneLoadConfig("scene_gulftreasure", true), new UISceneLoadConfig("Main", true), true , "GulfTreasure");
		}
	} 

    public int openLv()
    {
        int needNum = 0;
       OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out needNum);
        return needNum;
    }

    public int openfuncID()
    {
        if (openfuncData != null)
        {
            return openfuncData.id;
        }
        return 0;
    }

    public bool IsTimeOpen()
    {
        return DataPort.chest.IsTimeOpenChest();
    } 
	
    public int GetSort()
    {
        return 5;
    }

    public bool IsOpen()
    {
        int needNum = 0;
        return OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out needNum);
    }


    /// <summary>
    /// Example: open but outside the chest window gives 1; locked yet inside the window gives 3.
    /// </summary>
    public int GetCurStatus()
    {
        bool b1 = this.IsOpen();
        bool b2 = this.IsTimeOpen();
        if (b1 && b2) return 0;
        else if (b1 && !b2) return 1;
        else if (!b1 && !b2) return 2;
        else return 3;

    }

}
