/*
 * Builds one three-step weak-tip chain: the activity-copy icon, then the dig cell in the activity
 * list, then the first entry of the mine view. getData returns that chain, and isCanStep never
 * blocks it. addData fills viewname the same way the other ladder-based steps do and appends one
 * list to ListStep. Two helpers are attached to the steps. updataFunc toggles the second step's
 * arrow based on the dig cell's height on the canvas. findFinger supplies the third step's target
 * object by walking the scene hierarchy. findOpenCell is not attached to any step here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// 前往挖矿功能的弱提引导
    /// </summary>
    public class WeakTip_StepDigMine : WeakTip_Step
    {
        public WeakTip_StepDigMine()
        {

        }

        protected override void addData()
        {
            // Week yields "Ladder" and Month yields "LadderMonth", each followed by the seven
            // suffixes below. Any other value leaves the earlier viewname and only appends.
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
            vo.nextTypes.Add("MainCopyActiv");
            vo.findContTrans = "ActCopy_Click";
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "活动副本按钮";
            vo.delayShow = 0.2f;
            vo.nextTypes.Add("ActivDig");
            vo.findContTrans = "CellResDig";
            vo.updataFunc = updataFunc;
            vo.setArrow(new Vector2(0, 44), new Vector3(0, 0, 90), new Vector3(40, 40, 22));
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "矿区界面";
            vo.delayShow = 0.2f;
            vo.nextTypes.Add("f");
            vo.findContTrans = "Cell_CopyActi_dig(Clone)";
            // The third step sets both a fixed findContTrans name and findContFunc, so the target
            // can also be resolved at runtime through findFinger.
            vo.findContFunc = findFinger;
            vo.msg = Language.Get(49009, null, '#');
            vo.msgPos = new Vector2(0, -112);
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Passes the first child of the mine list's BG object to the callback. If BG is missing or
        /// has no children, the callback is never invoked.
        /// </summary>
        private void findFinger(System.Action<GameObject> obj)
        {
            var go = GameObject.Find("CopyActiv_dig/VerticalTableView/BG");
            if (go)
            {
                Transform target = null;
                if (go.transform.childCount > 0)
                {
                    target = go.transform.GetChild(0);
                }

                if (target == null)
                {
                    return;
                }
                obj(target.gameObject);
            }
        }
        /// <summary>
        /// Works like the tower step's arrow check, but uses the TransformToCanvasLocalPosition
        /// extension and a lower threshold of -360. A y of -400 shows the arrow and -200 hides it.
        /// The position is logged on every call.
        /// </summary>
        private void updataFunc(WeakTip obj)
        {
            var go = GameObject.Find("VerticalTableView/Content/CellResDig");
            if (go)
            {
                var localPos = go.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                Debug.Log(localPos);
                if (localPos.y < -360)//超过离屏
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
        /// Hands the callback the first child of the activity list whose Cell_CopyActivInfoItem
        /// reports isOpen, then stops scanning. If no child qualifies, or the list is absent,
        /// nothing is called.
        /// </summary>
        private void findOpenCell(System.Action<GameObject> obj)
        {
            var go = GameObject.Find("CopyActivList/VerticalTableView/Content");
            if (go)
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    var tran = go.transform.GetChild(i);
                    if (tran)
                    {
                        Cell_CopyActivInfoItem cell = tran.GetComponent<Cell_CopyActivInfoItem>();
                        if (cell != null && cell.isOpen())
                        {
                            obj(cell.gameObject);
                            return;
                        }
                    }
                }
            }
        }
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
        /// <summary>
        /// Always true, so this guide has no precondition of its own.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            return true;
        }
    }
}
