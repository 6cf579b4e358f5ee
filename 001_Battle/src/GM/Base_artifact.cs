/*
 * Row for an artifact, with two lazily cached views of its string columns. ListAward reads four
 * integers out of award, and listContent splits content on '|'.
 */
namespace GM
{
using System.Collections.Generic;
    using SimpleSQL;

    public class  Base_artifact{
		/* 
		 * ID
		 */	
		[PrimaryKey]
		public int id {get; set;}
		/* 
		 * 神器名称
		 */	
		public string name {get; set;}
		/* 
		 * 职业
		 */	
		public int career {get; set;}
		/* 
		 * 属性加成
		 */	
		public string spec {get; set;}
		/* 
		 * 奖励
		 */	
		public string award {get; set;}
		/* 
		 * 碎片开放类型
		 */	
		public string open {get; set;}
		/* 
		 * 碎片开放条件
		 */	
		public string param {get; set;}
		/* 
		 * 碎片分布
		 */	
		public string line {get; set;}
		/* 
		 * 开启星级
		 */	
		public int status {get; set;}
		/* 
		 * 激活星级属性（一级^二级|一级^二级^三级）每级:超武激活职业属性ID称号名
		 */	
		public string content {get; set;}
        /// <summary>
        /// 说明
        /// </summary>
        public string info { get; set; }

        private List<int> _listAward;
        /// <summary>
        /// Built once from award. The value is split by '|' and the first two pieces by ','; the
        /// first two fields of each piece become four ints, so "3,101,5|3,102,2" gives
        /// [3,101,3,102]. award needs at least two '|' pieces with two ',' fields each, or the
        /// indexing or int.Parse throws.
        /// </summary>
        public List<int> ListAward
        {
            get 
            {
                if (_listAward == null)
                {
                    string[] awards = this.award.ToArray('|',true,true);
                    string[] awardFirst = awards[0].ToArray(',', true, true);
                    string[] awardSecond = awards[1].ToArray(',', true, true);
                    _listAward = new List<int>();
                    _listAward.Add(int.Parse(awardFirst[0]));
                    _listAward.Add(int.Parse(awardFirst[1]));
                    _listAward.Add(int.Parse(awardSecond[0]));
                    _listAward.Add(int.Parse(awardSecond[1]));
                }
                return _listAward; 
            }
        }

        private string[] _listContent;
        /// <summary>
        /// Cached after the first read, so later changes to content are not reflected.
        /// </summary>
        public string[] listContent
        {
            get
            {
                if (_listContent == null)
                {
                    _listContent = content.ToArray('|', true, true);
                }
                return _listContent;
            }
        }
	}
}
