/*
 * Data for one way-to-get row: its goto type plus the fields that a row kind may use, such as VIP
 * levels, copy id and copy type, with copyID defaulting to -1 and copyType to 1.
 */
using System.Collections.Generic;

namespace GetWayTo
{
    public class GetWayToVo
    {
        public string name;
        public string info;
        public GoToType gotoType;
        public bool isOpen;
        public int vipLv;
        public List<int> vipLvs;
        public int copyID = -1;
        public int copyType = 1;

        public GetWayToVo(GoToType _gotoType, int _copyID = -1)
        {
            copyID = _copyID;
            gotoType = _gotoType;
        }
    }
}
