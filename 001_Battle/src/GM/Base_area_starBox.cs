/*
 * Star box reward row: chapter, copy type and star count, with the prizes stored as a string.
 */
namespace GM
{
    using SimpleSQL;

    public class Base_area_starBox
    {

        /* 
         * ID
         */
        [PrimaryKey]
        public int id { get; set; }
        /* 
         * 章节
         */
        public int chapter { get; set; }
        /* 
         * 副本类型
         */
        public int copyType { get; set; }
        /*
         * 星星数
         */
        public int star { get; set; }
        public string prizes { get; set; }

    }
}
