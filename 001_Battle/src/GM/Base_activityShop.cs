/*
 * Row for an activity shop item, built directly from a LitJson object through SetData.
 */
namespace GM
{
    using SimpleSQL;

    public class Base_activityShop
    {
        /// <summary>
        /// The object is filled as soon as it is constructed, so the JsonData passed in must
        /// already be fully populated.
        /// </summary>
        public Base_activityShop(LitJson.JsonData d)
        {
            SetData(d);
        }

        /*ID*/
        [PrimaryKey]
        public int id { get; set; }
        /*物品描述*/
        public string content { get; set; }
        /*购买类型*/
        public int type { get; set; }
        /*单次购买减半次数*/
        public int step { get; set; }
        /*当前次购买价格*/
        public int cur { get; set; }
        /*每个VIP等级最大购买次数*/
        public int max { get; set; }
        /*奖励*/
        public string awards { get; set; }
        /*原件价格*/
        public int originalPrice { get; set; }
        /*现价价格*/
        public int curPrice { get; set; }
        /*限购VIP等级*/
        public int vip { get; set; }
        /// <summary>
        /// Reads all ten keys with no presence checks, unlike Base_activity.SetData, so the source
        /// must supply every key with a value that casts to the field's int or string type.
        /// </summary>
        public void SetData(LitJson.JsonData d){
            id = (int)d["id"];
            content = (string)d["content"];
            type = (int)d["type"];
            step = (int)d["step"];
            cur = (int)d["cur"];
            max = (int)d["max"];
            awards = (string)d["awards"];
            originalPrice = (int)d["originalPrice"];
            curPrice = (int)d["curPrice"];
            vip = (int)d["vip"];
        }
    }

}
