/*
 * Row type for an achievement table, with a display name computed from its goal.
 */
namespace GM
{
    using System;
    using SimpleSQL;

    public class  Base_achieve{
        
        /*ID*/
        [PrimaryKey]
        public int id {get; set;}
        /*等级分段*/
        public int lv {get; set;}
        /*类型*/
        public int type {get; set;}
        /*名称*/
        public string name {get; set;}
        /*奖励*/
        public string prizes {get; set;}
        /*目标*/
        public int goal {get; set;}
        /*图片路径*/
        public string url_pic {get; set;}
        /// <summary>
        /// Replaces every '#' in name with goal, so the name "Kill # foes" with goal 10 gives "Kill
        /// 10 foes".
        /// </summary>
        public string nameRep { get { return name.Replace("#", goal.ToString()); } }
    }
}
