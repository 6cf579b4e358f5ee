/*
 * Builds one three-step weak-tip chain: the main screen's activity-copy icon, then the tower cell,
 * then the tower panel's fight button. getData returns that chain. addData first writes a
 * comma-separated list of view names into the inherited viewname field. It then appends a single
 * step list to ListStep, which getData reads back at index 0. Only the second step gets
 * updataFunc, which shows or hides that step's arrow depending on where the tower cell sits on the
 * main canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 前往通天塔功能的弱提引导
    /// </summary>
    public class WeakTip_StepCopyActivTower : WeakTip_Step
    {
        public WeakTip_StepCopyActivTower()
        {

        }
        protected override void addData()
        {
            // For Week the final viewname is
            // "Ladder,HeroPet,HeroUpgradeMainRole,SuperEquip,RideDressUp,DressUp,ActivityYY,ChouCardV2".
            // For any other ladderType no case matches, so the suffixes are appended to whatever
            // viewname already held.
            switch (VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.Week:
                    viewname = "Ladder"; break;
                case VersionEnum.LadderType.Month:
                    viewname = "LadderMonth"; break;
            }
            viewname += ",HeroPet";
            viewname += ",HeroUpgradeMainRole";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";
            viewname += ",DressUp";
            viewname += ",ActivityYY";
            viewname += ",ChouCardV2";
            var steps = new List<WeakTip_Vo>();
            var vo = new WeakTip_Vo();
            vo.name = "主界面活动副本图标";
            vo.isOrderPass = true;
            vo.soundKey = "1706_01";
            vo.nextTypes.Add("MainCopyActiv");
            vo.findContTrans = "ActCopy_Click";
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "通天塔按钮";
            vo.nextTypes.Add("ActivTower");
            vo.findContTrans = "CellResTower";
            vo.updataFunc = updataFunc;
            vo.setArrow(new Vector2(0, 44), new Vector3(0, 0, 90), new Vector3(40, 40, 22));
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "通天塔进入战斗";
            vo.delayShow = 0.2f;
            vo.nextTypes.Add("f");
            vo.soundKey = "1706_03";
            vo.findContTrans = "PanelInfo/btnGoFight";
            vo.msg = Language.Get(49008, null, '#');
            vo.msgPos = new Vector2(0, -355);
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Takes the cell's world position, turns it into a screen point with the UI camera, then
        /// into a point local to canvasMain. Below y = -197 the arrow is shown, otherwise it is
        /// hidden: y = -250 shows it, y = -100 hides it. If the cell is not found, visibility stays
        /// as it was.
        /// </summary>
        private void updataFunc(WeakTip obj)
        {
            var go = GameObject.Find("VerticalTableView/Content/CellResTower");
            if (go)
            {
                var pos = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    UIController.instance.canvasMain.transform as RectTransform,
                    UIController.instance.cameraUI.WorldToScreenPoint(go.transform.position),
                    UIController.instance.canvasMain.worldCamera,
                    out var localPos);
                if (localPos.y < -197)//超过离屏
                {
                    obj.setArrowVisible(true);
                }
                else
                {
                    obj.setArrowVisible(false);
                }
            }
        }
        /// <summary>
        /// Depends on addData having appended the step list; if ListStep is empty, indexing 0
        /// throws.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
