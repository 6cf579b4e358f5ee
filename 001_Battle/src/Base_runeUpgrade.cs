/*
 * Serializable rune upgrade row whose two text columns, gradeRune and runeNum, are turned into
 * integer lists on first read and then cached. Later changes to the text are not reflected in the
 * lists.
 */
using SimpleSQL;
using System;
using System.Collections.Generic;
[Serializable]
public class Base_runeUpgrade
{
	
		public Base_runeUpgrade ()
		{
		}
		/**
		 * id
		 */
		[SimpleSQL.PrimaryKey]
		public int id {
				get;
				set;
		}
		
		/**
		 * 名称
		 */
		public string name {
				get;
				set;
		}
		
		/**
		 * 品质
		 */
		public int quality {
				get;
				set;
		}
		
		/**
		 * 经验
		 */
		public int grow {
				get;
				set;
		}

		/**
		 * 类型
		 */
		public int type {
				get;
				set;
		}
		
		/**
		 * 献祭符文 格式:x1_id1,...,x2_id2 
		 */
		public string gradeRune {
				get;
				set;
		}
		
		/**
		 * 献祭符文 格式:num1,...,num2
		 */
		public string runeNum {
				get;
				set;
		}
		private List<int> _runeNumList;
		private List<int> _runeIdList;
		public List<int> runeNumList {
				get {
						if(_runeNumList == null){
								_runeNumList = new List<int>();
								// Each ',' piece of runeNum must be an integer, so "2,3" gives [2,
								// 3].
								var ary = runeNum.ToArray(',');
								for (int i = 0; i < ary.Length; ++i)
								{
									_runeNumList.Add(int.Parse(ary[i]));
								}
						}
						return _runeNumList;
				}
		}
		
		
		public List<int> runeIdList {
				get {
						if(_runeIdList == null){
								_runeIdList = new List<int>();
								// Keeps only the part after '_' in each piece, so "2_1001,3_1002"
								// gives [1001, 1002]. A piece with no '_' throws.
								var ary = gradeRune.ToArray(',');
								for (int i = 0; i < ary.Length; ++i)
								{
									var subAry = ary[i].ToArray('_');
									_runeIdList.Add(int.Parse(subAry[1]));
								}
						}
						return _runeIdList;
				}
		}


}
