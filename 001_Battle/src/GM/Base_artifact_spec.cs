/*
 * Row for an artifact special bonus. It holds a type with open and param strings, role and pet
 * bonus strings, a tipType, career and a property string.
 */
namespace GM
{
    using SimpleSQL;

    public class Base_artifact_spec
    {

        /* 
         * ID
         */
        [PrimaryKey]
        public int id { get; set; }
        public int type { get; set; }
        public string open { get; set; }
        public string param { get; set; }
        /* 
         * 人物加成
         */
        public string spec_role { get; set; }
        /* 
         * 神兽加成
         */
        public string spec_pet { get; set; }
        public int tipType { get; set; }
        /* 
         * 职业
         */
        public int career { get; set; }
        public string property { get; set; }

    }

}
