using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_mission
{
	public Base_mission()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name{ get; set;}

	public int isMain{ get; set;}

	public int type{ get; set;}

	public int pre_mission{ get; set;}//前置任务
	
	public int open_mission{ get; set;}//开启任务
	
	public int lv{ get; set;}//任务等级

	public int c_id{ get; set;}//任务条件种类（需要杀怪，或者需要什么物品)

	public int  c_num{ get; set;}//杀怪数量...

	public string property{ get; set;}
	
	public string jump{ get; set;}

	public string open{ get; set;}//npc传送条件
	
	public int npc{ get; set;}//任务标志npc
	
	public string talk{ get; set;}//条件满足，npc开始了
	
	public int npcEnd{ get; set;}//任务目标npc
	
	public string talkEnd{ get; set;}//到npc处
	
	public string info{ get; set;}//做任务时的提示
	
	public int  award_gold{ get; set;}//单位  钻石(通用的币种，以前有金币铜币每日任务)
	
	public int award_exp{ get; set;}//单位  万经验
	
	public string award{ get; set;}//melt  type  value  extra  #

	public int  isShow{ get; set;}
}
