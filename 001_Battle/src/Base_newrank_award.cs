/*
 * Row with id, type, index and awards. Unlike its neighbours, it has no PrimaryKey attribute.
 */
using UnityEngine;
using SimpleSQL;

public class Base_newrank_award
	{
		public Base_newrank_award(){}

		public int id{ get; set;}
		public int type{ get; set;}
		public int index{ get; set;}
		public string awards{ get; set;}
	}
