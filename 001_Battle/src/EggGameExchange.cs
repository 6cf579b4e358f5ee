/*
 * Shows one exchange pair in the question panel: a source item and what it turns into, each given
 * as "type:amount". EggGameQuestion builds one row per config entry from a prefab and destroys all
 * of them in Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EggGameExchange : UIDataController<EggGameExchangeVo>
{
    [SerializeField]
    private Text txt_orgin;
    [SerializeField]
    private Image img_orgin;

    [SerializeField]
    private Text txt_exchange;
    [SerializeField]
    private Image img_exchange;

	[SerializeField]
	private Sprite[] spr_img;	//matching sprites dictionary with icon exchange

    public override void UpdateUI()
    {
        base.UpdateUI();
        CommonCellData cellOrgin = new CommonCellData(Data.orginData, 0);
        img_orgin.sprite = LoadManager.GetBundleAsset<Sprite>(cellOrgin.urlPicBundle, cellOrgin.urlPic);
        string[] orginDataList = Data.orginData.Split(':');
        string[] exchangeDataList = Data.exchangeData.Split(':');

        // An exchange result whose type contains gold uses the fixed sprite at index 0; one that
        // contains spar uses index 1. Gold is checked first. Any other type loads its icon from a
        // bundle through CommonCellData.
        int isGold = exchangeDataList[0].IndexOf("gold");
        int isSpar = exchangeDataList[0].IndexOf("spar");

        if(isGold != -1){
			img_exchange.sprite = spr_img[0];
		}
		else if(isSpar != -1){
			img_exchange.sprite = spr_img[1];
		}
		else{
			CommonCellData cellExchange = new CommonCellData(Data.exchangeData, 0);
        	img_exchange.sprite = LoadManager.GetBundleAsset<Sprite>(cellExchange.urlPicBundle, cellExchange.urlPic);
		}

        // The second field is the amount: "x:1200" passes 1200 to Obj2StringNumber.
        txt_orgin.text = Func.Obj2StringNumber(orginDataList[1], -1);
        txt_exchange.text = Func.Obj2StringNumber(exchangeDataList[1], -1);
    }
}

public class EggGameExchangeVo
{
    public string orginData;
    public string exchangeData;
}

public class EggGameQuestion : MonoBehaviour
{
    [SerializeField]
    private GameObject pref;
    [SerializeField]
    private RectTransform container;
    List<EggGameExchange> listCellData=new List<EggGameExchange>();

    /// <summary>
    /// Adds rows without removing old ones, so Close must run before a second SetData.
    /// </summary>
    public void SetData(List<Base_plan_egg> ListData)
    {
        foreach (var cell in ListData)
        {
            EggGameExchangeVo vo = new EggGameExchangeVo();
            vo.orginData = cell.cost1;
            vo.exchangeData = cell.award1;
            GameObject target = Instantiate(pref);
            // Passing false keeps the prefab's local layout instead of its world position.
            target.GetComponent<RectTransform>().SetParent(container, false);
            EggGameExchange view = target.GetComponent<EggGameExchange>();
            view.Data = vo;
            listCellData.Add(view);
        }
    }

    public void Close()
    {
        if (listCellData!=null)
        {
            foreach (var cell in listCellData)
            {
                Destroy(cell.gameObject);
            }
            listCellData.Clear();
        }
    }

    void OnDestroy()
    {
        Close();
    }
}
