/*
 * Lists the boxes of a reward string in a grid and can open them all at once. setData splits the
 * string at commas into one TowerBoxResVo per entry and rebuilds the grid. Each cell goes to
 * TowerCell_BoxRes, which reads the vo flags to show a closed box, the open animation or the
 * reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TowerUI
{
    public class BoxViewCell : GridDataListController<TowerBoxResVo>
    {
        private bool isOpen;

        protected override void Awake()
        {
            // The template cell is hidden before base setup so it does not appear as an entry
            // itself.
            if (prefabCell != null)
            {
                prefabCell.gameObject.SetActive(false);
            }
            base.Awake();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        public void setData(string str)
        {
            string[] list = str.ToArray(',', true, true);

            dataList = new List<TowerBoxResVo>();

            for (int i = 0; i < list.Length; i++)
            {
                dataList.Add(new TowerBoxResVo(list[i]));
            }
            Reload();
        }

        /// <summary>
        /// 设置子节点
        /// </summary>
        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            TowerCell_BoxRes item = cell.GetComponent<TowerCell_BoxRes>();
            item.gameObject.SetActive(true);
            item.setData(dataList[i]);
        }

        //点击一键打开
        public void OnClickOpenAll()
        {
            // The first pass sets isPlayAnim so the rebuild plays each box's open animation. The
            // second pass clears it and sets isPlayAnimed on every entry, so later rebuilds show
            // opened rewards without replaying.
            for(int i=0; i<dataList.Count; i++)
            {
                dataList[i].isOpened = true;
                dataList[i].isPlayAnim = true;
            }
            Reload();

            for (int i = 0; i < dataList.Count; i++)
            {
                dataList[i].isOpened = true;
                dataList[i].isPlayAnim = false;
                dataList[i].isPlayAnimed = true;
            }

            isOpen = true;
        }
    }

    public class TowerBoxResVo
    {
        public bool isOpened;
        public string award;
        public bool isPlayAnim;
        public bool isPlayAnimed;

        public TowerBoxResVo(string _award)
        {
            award = _award;
        }
    }
}
