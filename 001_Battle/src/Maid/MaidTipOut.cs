/*
 * Shows the currently selected maid's level, her gold, gift and box talent levels with their
 * bonuses, and her model, and lets the player send her out. OnBeforEnter takes an optional
 * callback holder from the view pipeline, then setData reads the current maid and updataUI fills
 * the labels before loadSpine swaps in a fresh model. onClickOut checks the travel cap and, in the
 * time-gated mode, the time window before it sends the request. The server reply closes the view
 * and fires the stored callback once.
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Maid
{
    public class MaidTipOut : MonoBehaviour
    {
        [SerializeField] private TMPro.TextMeshProUGUI txt_lv;
        [SerializeField] private Text txt_name;
        [SerializeField] private TMPro.TextMeshProUGUI txt_goldLv;
        [SerializeField] private TMPro.TextMeshProUGUI txt_giftLv;
        [SerializeField] private TMPro.TextMeshProUGUI txt_boxLv;
        [SerializeField] private Text txt_goldInfo;
        [SerializeField] private Text txt_giftInfo;
        [SerializeField] private Text txt_boxInfo;
        /// <summary>
        /// Parent of the loaded maid model; the model is attached with worldPositionStays false, so
        /// it takes the container's local layout.
        /// </summary>
        [SerializeField] private GameObject contSpine;
        /// <summary>
        /// Optional label, written only in the time-gated mode; it may be left unassigned in the
        /// scene.
        /// </summary>
        [SerializeField] private TMPro.TextMeshProUGUI txt_title;

        /// <summary>
        /// Cached by setData and read by updataUI and loadSpine; onClickOut reads the current maid
        /// from DataPort again instead.
        /// </summary>
        private User_maid vo;
        /// <summary>
        /// The model instance shown now, owned by this view and replaced on each loadSpine.
        /// </summary>
        private MaidModelLoad model;
        /// <summary>
        /// May be null or may carry no callback; MaidTravleCB checks both.
        /// </summary>
        private MaidTipOutVo dataVo;

        void Start()
        {
            if (VersionInit.Instance.versionVo.maidOpenType== VersionEnum.MaidOpenType.Time)
            {
                if (txt_title != null)
                {
                    // Integer division by 3600, so a maid_time of 7200 shows 2 and 5400 shows 1,
                    // with the fraction dropped.
                    txt_title.text = Language.Get(258, new string[]{(DataPort.BaseInit.maid_time / 3600).ToString()});
                }
                else
                {
                    // Logs instead of throwing when the label is not wired, so the view still
                    // opens.
                    Debug.Log("女仆MaidTipOut缺少去除LanguageStaticText");
                }
            }
        }

        public void OnBeforEnter()
        {
            // A pipeline entry of another type under this key makes this cast throw; a null entry
            // gives a null dataVo.
            dataVo = (MaidTipOutVo)UIViewPipeline.Get("MaidTipOut");
            setData();
        }
        
        private void setData()
        {
            // Uses the maid that DataPort marks as current, not anything passed through the
            // pipeline.
            vo = DataPort.maid.GetCurrMaid();
            updataUI();
        }

        private void updataUI()
        {
            txt_name.text = vo.baseData.name;
            txt_lv.text = Language.Get(213, new string[]{vo.lv.ToString()});
            txt_goldLv.text = Language.Get(213, new string[]{vo.goldlv.ToString()});
            txt_giftLv.text = Language.Get(213, new string[]{vo.giftlv.ToString()});
            txt_boxLv.text = Language.Get(213, new string[]{vo.boxlv.ToString()});

            // Each bonus comes from the base_maid_talent row whose lv equals that talent's own
            // level, so there are three separate lookups; a gold level of 3 builds the filter
            // "lv=3".
            Base_maidTalent vo1 = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + vo.goldlv, string.Empty);
            txt_goldInfo.text = Language.Get(324, new string[] { Func.Obj2StringNumber(vo1.gold) });

            // vo1 is reused for the gift-level row, and only its gift column is read.
            vo1 = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + vo.giftlv, string.Empty);
            txt_giftInfo.text = Language.Get(325, new string[] { Func.Obj2StringNumber(vo1.gift) });

            vo1 = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + vo.boxlv, string.Empty);
            txt_boxInfo.text = Language.Get(326, new string[] { Func.Obj2StringNumber(vo1.box) });

            // The model comes through a callback, so it may appear after the labels are filled.
            loadSpine();
        }

        private void loadSpine()
        {
            // Drops the old model at once so it does not stay in the container while the new one
            // is created.
            if (model != null)
            {
                Destroy(model.gameObject);
                model = null;
            }
            MaidModelLoad.CreateModel(vo.baseData, a =>
                {
                    // If an overlapping loadSpine's callback has already set a model, that one is
                    // destroyed, so only the last arrival stays.
                    if (model != null)
                    {
                        Destroy(model.gameObject);
                    }
                    model = a;
                    model.transform.SetParent(contSpine.transform, false);
                    // Applies the layer to the whole hierarchy, so child parts of the model do not
                    // keep their own layer.
                    model.gameObject.SetLayerRecursively(12);
                    model.playIdle_1();
                });
        }

        public void onClickOut()
        {
            // Equality already counts as full: with travelMaxNum 3 the request is refused once
            // maidNum reaches 3.
            if (DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum)
            {
                DataPort.tip.ViewSys(Language.Get(31019));
                return;
            }
            // Only the time-gated mode adds a check; every other mode goes straight to the
            // request.
            switch (VersionInit.Instance.versionVo.maidOpenType)
            {
                case VersionEnum.MaidOpenType.Time:
                    if (!DataPort.maid.IsTimeCanOut())
                    {
                        DataPort.tip.ViewSys(Language.Get(260));
                        return;
                    }
                    break;
                default:
                    break;
            }
            JsonData data = new JsonData();
            // Sends the id of the maid that DataPort marks as current now, not the cached vo.
            data["mid"] = DataPort.maid.GetCurrMaid().baseData.id;
            SocketController.api("Maid.MaidTravle", data, MaidTravleCB, true);
        }

        private void MaidTravleCB(JsonData obj)
        {
            // The view closes before the callback runs.
            OnClickClose();
            if (dataVo != null && dataVo.OnMaidOneKeyOut != null)
            {
                dataVo.OnMaidOneKeyOut();
                // Cleared after one call, so a later reply cannot fire it again through the same
                // holder.
                dataVo.OnMaidOneKeyOut = null;
            }
        }

        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "MaidTipOut", ViewState.Hide);
        }

        

    }
}
