/*
 * SimpleSQL row keyed by id. It holds card, crystalProperty, a material string, type and num, plus
 * level, star and limit requirement ints.
 */
using UnityEngine;
using SimpleSQL;

public class Base_pet_expend
	{
		public Base_pet_expend(){}

        [PrimaryKey]
		public int id{ get; set;}  

		public int card{ get; set;}

		public int crystalProperty{ get; set;}
		
		public string material{ get; set;}
		
		public int type{ get; set;}
		
		public int num{ get; set;}

		public int needLv{ get; set;}
		
		public int needLvD{ get; set;}
		
		public int needStar{ get; set;}
		
		public int limitLv{ get; set;}
	}
