/*
 * Tab button for one GM group in the GM shop page list. It shows the group's title, swaps between
 * selected and unselected visuals on request, and reports clicks with its data through
 * OnClickPage.
 */
using LitJson;
using System;
using SimpleSQL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GameCommon;

    public class GMShopPageCellVo
    {
        public int group;//哪个组。
        
    }
    public class GMShopPageCell : UIViewController<GMShopPageCellVo>
    {
        [SerializeField] private Text txt_title;
        [SerializeField] private Text txt_titleNon;
        [SerializeField] private GameObject[] obj_btn;
        public Action<GMShopPageCellVo> OnClickPage;
        //设置当前的子页签状态
        public override void UpdateUI()
        {
            base.UpdateUI();
            string title;
            // Group 0 or below uses the generic title 43041. The same title goes to both the
            // selected and unselected labels.
            if(Data.group>0)
            {
                title = Language.Get(302, new string[] { Data.group.ToString() });
                txt_titleNon.text=title;
            }
            else 
            {
                title = Language.Get(43041);
                txt_titleNon.text =title;
            }
            txt_title.text=title;
        }
        public void SetCurrStatus(bool isSelect)
        {
            obj_btn[0].SetActive(isSelect);//当前选中的页签
            obj_btn[1].SetActive(!isSelect);//当前不是选中的页签
        }
        public void OnClickSelect()
        {
            if (OnClickPage != null)
            {
                OnClickPage(this.Data);
            }
        }
        public void OnDestroy()
        {
            // Dropping the listener on destroy keeps a removed tab from holding a reference to it.
            OnClickPage = null;
        }
    }
