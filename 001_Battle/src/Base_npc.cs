/*
 * SimpleSQL row for an NPC keyed by id. It holds nid, the scene number, talk button and talk text,
 * a view name, and the open type and need fields.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_npc
{
	public Base_npc()
	{
	}

    [PrimaryKey]
	public int id{ get; set; }  

	public string name{ get; set;}

	public int scene{ get; set;}

	public int nid{ get; set; }

	public string talkBtnName{ get; set; }
	
	public string talkInfo{ get; set; }
	
	public string viewName{ get; set; }


	public int openType{ get; set; }

	public string openNeed{ get; set; }
}
