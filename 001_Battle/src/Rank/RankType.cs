using UnityEngine;

namespace Rank
{
    public enum RankType
    {
        Fight,//战力排名
        Pk,//天梯排名
        Lv,//等级排名
    }
}
