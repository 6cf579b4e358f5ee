/*
 * Draws one pet icon with level text, a star grow indicator and an optional HP bar. A single
 * CommonCell is created under cellParent on the first redraw and reused after that. Both setData
 * overloads store their values and redraw, and Clear hides the content by zero X scale without
 * destroying the cell. Clicks on the cell are passed on to onClickCB, which the owner sets.
 */
using GuildFightUI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    /// <summary>
    /// 军团系统 -- 图标单元
    /// </summary>
    public class GuildFightPetCell : MonoBehaviour
    {
        [SerializeField]
        private Transform cellParent;
        [SerializeField]
        private TMPro.TextMeshProUGUI txtLv;
        [SerializeField]
        private RiseStar star;
        [SerializeField]
        private SlideHPTip slideHp;

        private int pid;
        private int lv;
        private int grow;
        /// <summary>
        /// -1 means no HP was given. The VO overload does not touch this field, so it keeps the
        /// previous value.
        /// </summary>
        private int hp = -1;
        private CommonCell cell;
        public Action onClickCB;
        [SerializeField]
        private float starScale = 0.7f;

        void Awake()
        {
            txtLv.text = string.Empty;
            // The star starts collapsed, and updataUI later shows it at starScale.
            star.transform.SetLocalScaleX(0);
        }
        
        public void setData(GuildFightPetVO _data)
        {
            pid = _data.pid;
            lv = _data.lv;
            grow = _data.grow;
            updataUI();
        }

        public void setData(int _pid, int _lv,int _grow,int _hp=-1)
        {
            hp = _hp;
            pid = _pid;
            lv = _lv;
            grow = _grow;
            updataUI();
        }

        private void updataUI()
        {
            cellParent.SetLocalScaleX(1);
            txtLv.text = Language.Get(47) + lv;
            star.transform.SetLocalScaleX(starScale);
            star.Grow = grow;
            Base_pet temp =DataPort.pet.SelectFirstBase(pid);
            // The click handler reads onClickCB at click time, so a callback assigned after the
            // cell is created still fires.
            if(cell==null)
            {
                cell = CommonCell.Create(cellParent);
                cell.onPointerDown = p => { };
                cell.onPointerClick = p =>
                {
                    if (onClickCB != null) onClickCB();
                };
            }
            cell.Data = new CommonCellData(temp);
            cell.setStar(false);
            // Grey is reset on every redraw so a reused icon does not stay grey from an earlier
            // dead pet.
            Func.SetGrey(this.gameObject, false);
            // The HP bar is optional, and it only shows in status type 2 when an HP value was
            // given.
            if (slideHp != null) //战斗阶段
            {
                if (DataPort.guildFight.statusType == 2 && hp != -1)
                {
                    // HP 0 hides the bar and greys the whole icon. Any other value is a
                    // percentage, e.g. 45 fills the bar to 0.45.
                    if (hp == 0)
                    {
                        slideHp.transform.SetLocalScaleX(0);
                        Func.SetGrey(this.gameObject,true);
                    }
                    else
                    {
                        slideHp.transform.SetLocalScaleX(1);
                        slideHp.SetScaleXOnly(hp / 100f);
                    }
                }
                else
                {
                    slideHp.transform.SetLocalScaleX(0);
                }
            }
        }
        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            txtLv.text = string.Empty;
            star.transform.SetLocalScaleX(0);
            // Only the visuals are hidden. The stored pid, lv, grow and hp values and the created
            // cell are kept.
            cellParent.SetLocalScaleX(0);
        }
    }
}
