/*
 * Drives the battle bottom bar's row of role cells as a singleton. Awake keeps the serialized cell
 * and clones it twice under the same parent, so three cells exist. SetData fills cells in order
 * from the role list and hides every cell past the role count.
 */
using M;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DB;
namespace ChangePlay
{
    public class ChangeBottomUI : BaseISingleton<ChangeBottomUI>
    {
        [SerializeField]
        RoleCell cells;
        public UIRideButton uiRide;

        List<RoleCell> list;
        protected override void Awake()
        {
            base.Awake();
            list = new List<RoleCell>();
            list.Add(cells);
            for (int i = 0; i < 2; i++)
            {
                RoleCell temp = Instantiate(cells);
                temp.transform.SetParent(cells.transform.parent, false);
                list.Add(temp);
            }
        }
        public void SetData(List<RoleBase> listRole)
        {
            int i = 0;
            int size;
            for (i = 0, size = listRole.Count; i < size; i++)
            {
                list[i].SetData(listRole[i].Data);
            }
            // i carries over from the first loop, so hiding starts at the first unfilled cell;
            // with two roles, only the third cell is hidden.
            for (size = list.Count; i < size; i++)
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }
}
