/*
 * Shows the travel progress of one maid: a fill bar, the outing count against the maximum, a
 * countdown, and either a collect button or a speed-up button. setData must run first, because
 * setSlide returns at once while no maid record is stored. setData keeps only the maid record and
 * does not store the travel list.
 */
using System.Collections.Generic;
using System;
using M;
using UnityEngine;
using UnityEngine.UI;

public class CellMaidOutIng : MonoBehaviour {

    [SerializeField]
    private Text txt_travel;
    [SerializeField]
    private Text txt_timer;
    [SerializeField]
    private UISliderController slide;

    [SerializeField]
    private GameObject btnGet;
    [SerializeField]
    private GameObject btnSpeedGet;

    private User_maid vo;

    private int hours = 7200; //2小时



    // Use this for initialization
    void Start() {

    }

    public void setSlide(float slideNum, int timer, int _outNum)
    {
        if (vo == null) {
            return;
        }
        slide.fillAmount = slideNum;

        txt_travel.text = Language.Get(31029, _outNum.ToString(), DataPort.maid.travelMaxNum.ToString());
        // The countdown label prefix depends on the maid open mode. In any mode other than Old or
        // Third, the label keeps its previous text.
        if (VersionInit.Instance.versionVo.maidOpenType == VersionEnum.MaidOpenType.Old) {
            txt_timer.text = Language.Get(31030) + Func.dateFormat("xx:xx:xx", timer);
        }
        else if (VersionInit.Instance.versionVo.maidOpenType == VersionEnum.MaidOpenType.Third)
        {
            txt_timer.text = Language.Get(278) + Func.dateFormat("xx:xx:xx", timer);
        }

        
        // When any travel is finished (n above zero), the collect button shows and speed-up hides.
        // Otherwise collect hides, speed-up shows in Old mode and hides in Third mode, and in any
        // other mode speed-up keeps its previous state.
        int n = DataPort.maid.getNumTravelOver(_outNum);
        if (n > 0){
            btnGet.gameObject.SetActive(true);
            btnSpeedGet.gameObject.SetActive(false);
        }
        else
        {
            btnGet.gameObject.SetActive(false);
            if (VersionInit.Instance.versionVo.maidOpenType == VersionEnum.MaidOpenType.Old){
                btnSpeedGet.gameObject.SetActive(true);
            }
            else if (VersionInit.Instance.versionVo.maidOpenType == VersionEnum.MaidOpenType.Third)
            {
                btnSpeedGet.gameObject.SetActive(false);
            }            
        }
    }
    public void setData(User_maid _vo, List<User_maidTravel> _listTravel)
    {
        vo = _vo;
    }

}
