/*
 * Shows one exchangeable monster with its icon, its name and its card value formatted by
 * Func.Obj2StringNumber. Clicking the icon passes the monster to the exchange tip held by
 * MonsterChange.instances.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MonsterCard
{
    public class MonsterChangeCellChild : MonoBehaviour
    {
        [SerializeField]
        Text txt_name;
        [SerializeField]
        Text txt_num;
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
            if (cell == null)
            {
                cell = CommonCell.Create(contCell);
                cell.onPointerClick = onClickCell;
            }
            cell.Data = new CommonCellData(vo);
            txt_name.text = vo.name;
            txt_num.text = Func.Obj2StringNumber(vo.card);
        }

        void onClickCell(CommonCell _cell)
        {
            onClick();
        }

        public void onClick()
        {
            // Needs MonsterChange.instances and its changeTip to be set when the click happens.
            MonsterChange.instances.changeTip.setData(vo);
        }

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
