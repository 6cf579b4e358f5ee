/*
 * Wraps one base monster group together with the player's copy record, and works out how the
 * group's cell should be shown and sorted. setData sets _status as follows. It is 0 when there is
 * no copy record or the group is not active in it. It is 1 when the group is active and a group
 * with the next level exists. It is 2 when the group is active and no next level exists. It also
 * reads a button status from the monster data and turns it into a sort weight. currCellData uses
 * _status to pick the current group or the next group for display.
 */
using DB;
using UnityEngine;

namespace MonsterCard
{
    public class MonsterGroup_VO
    {
        /// <summary>
        /// The base group given to the constructor; the next-level group and the sort weight are
        /// derived from it.
        /// </summary>
        private Base_monster_group currData;
        private Base_monster_group nextData;
        private int _statusBtn;

        private int _sortNum;
        private User_monster_copy uscopy;
        private int _status;
        public MonsterGroup_VO(Base_monster_group _base, User_monster_copy _userCopy)
        {
            currData = _base;
            uscopy = _userCopy;
            setData();
        }
        public int status()
        {
            return _status;
        }
        public int statusBtn()
        {
            return _statusBtn;
        }
        private void setData()
        {
            _status = 0;
            if (uscopy != null && uscopy.ActivBuyGID(currData.id))
            {
                // The next level is the group with the same chapter and type and a level one
                // higher. If no such group exists, the group counts as fully upgraded (status 2).
                nextData = DataPort.monsterC.listBaseGroup.Find(p=>p.chapter==currData.chapter && p.type==currData.type && p.lv==currData.lv+1);
                if (nextData != null)
                {
                    _status = 1;
                }
                else
                {
                    _status = 2;
                }
            }
            _statusBtn = DataPort.monsterC.GetGroupStatus(dataVoCurr.id);
            int num = 0;
            // Sort weights by button status: 4 gives 1000, 0 gives 2000, 1 gives 3000, 3 gives
            // 4000 and 2 gives 5000. Any other value gives 0.
            if (_statusBtn == 0)
            {
                num = 2000;
            }
            else if (_statusBtn == 1)
            {
                num = 3000;
            }
            else if (_statusBtn == 2)
            {
                num = 5000;
            }
            else if (_statusBtn == 3)
            {
                num = 4000;
            }
            else if (_statusBtn == 4)
            {
                num = 1000;
            }

            // The group type is subtracted so that groups with the same weight order by type. For
            // example, button status 1 with type 2 gives 3000 - 2 = 2998.
            _sortNum = num + (dataVoCurr.type * -1);
        }


        public Base_monster_group currCellData()
        {
            // Status 1 shows the next-level group. Status 0 (inactive) and status 2 (top level)
            // show the current group.
            if (_status == 0 || _status==2)
            {
                return dataVoCurr;
            }
            return dataVoNext;
        }

        public Base_monster_group dataVoCurr
        {
            get { return currData; }
        }
        public Base_monster_group dataVoNext
        {
            get { return nextData; }
        }
        public int sortNum()
        {
            return _sortNum;
        }
    }
}
