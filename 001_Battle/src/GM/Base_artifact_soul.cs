/*
 * Row for one artifact training level. It holds the artifact aid and lv, soul and cost values,
 * property strings for role and pet, a float sp bonus, career and a general property string.
 */
namespace GM
{
    using SimpleSQL;

    public class Base_artifact_soul
    {

        /* 
         * ID 
         */
        [PrimaryKey]
        public int id { get; set; }
        /* 
         * 神器ID
         */
        public int aid { get; set; }
        /* 
         * 培养等级
         */
        public int lv { get; set; }
        public int soul { get; set; }
        /* 
         * 人物属性加成
         */
        public string property_role { get; set; }
        /* 
         * 神兽属性加成
         */
        public string property_pet { get; set; }
        /* 
         * 术师伤害加成
         */
        public float sp { get; set; }
        /* 
         * 消耗
         */
        public int cost { get; set; }
        /* 
         * 职业
         */
        public int career { get; set; }
        public string property { get; set; }

    }

}
