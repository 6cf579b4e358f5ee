/*
 * Row keyed by the draw number num, pairing a cost with the amount obtained.
 */
namespace GM
{
    using SimpleSQL;

    public class  Base_activityTreasure{
        
        /*夺宝序号*/
        [PrimaryKey]
        public int num {get; set;}
        /*消耗元宝*/
        public int cost {get; set;}
        /*获得金额*/
        public int obtain {get; set;}
    }
}
