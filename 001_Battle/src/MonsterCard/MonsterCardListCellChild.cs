/*
 * Shows one monster in a card list cell: its icon in a CommonCell under contCell, its name, and
 * how many the player owns according to DataPort.monsterC, greyed when that is zero. Clicking the
 * icon opens the MonsterInfo view for that monster.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MonsterCard
{
    public class MonsterCardListCellChild : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI txt_name;
        [SerializeField]
        TextMeshProUGUI txt_num;
        [SerializeField]
        RectTransform contCell;

        CommonCell cell;
        Base_monster vo;

        void Start()
        {
                                
        }

        //外部赋值
        public void setData(Base_monster _vo)
        {
            vo = _vo;
            updataUI();
        }

        void updataUI()
        {
            // The CommonCell is created on the first update and reused afterwards; later calls
            // only change its data.
            if (cell == null)
            {
                cell = CommonCell.Create(contCell);
                cell.onPointerClick = onClickCell;
            }
            cell.Data = new CommonCellData(vo);
            
            txt_name.text = vo.name;
            User_monster buy = DataPort.monsterC.GetMonsterBuyMid(vo.id);
            // No buy record counts as 0, so an unowned monster shows 0 in grey with a greyed icon.
            int num = 0;
            if (buy != null)
            {
                num = buy.num;
            }
            if (num > 0)
            {
                txt_num.color = Color.white;
                cell.setGrey(false);
            }
            else
            {
                txt_num.color = Color.gray;
                cell.setGrey(true);
            }
            txt_num.text = num.ToString();
        }

        void onClickCell(CommonCell _cell)
        {
            onClick();
        }

        public void onClick()
        {
            MainController.OpenUI("MonsterInfo", MainController.ContainerFrontTop, vo, true);
        }

        /// <summary>
        /// Clears the CommonCell before this object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (cell)
            {
                cell.Clear();
            }
            cell = null;
        }
    }
}
