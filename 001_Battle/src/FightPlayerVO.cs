/*
 * Builds one fighter's side of a battle from server JSON: uid, fight level, coefficient, name,
 * pets and fight power. SetData passes the optional equipment and bonus sections to
 * PetPort.GetUserPetsFromJson to build the pet list. For ladder and KingPvp fights it also
 * registers the enemy's plv with DataPort.fightProperty.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class FightPlayerVO {
	public int uid;
	public int fight = 0;
	public int fightLv;
	public float coe = 1;
	public List<User_pet> listUserPets;

	public string name=string.Empty;
	public FightPlayerVO ()
	{
	}

	public FightPlayerVO (LitJson.JsonData data)
	{
		Clear ();
		SetData (data);
	}

	/// <summary>
	/// JSON without pets throws ArgumentException; fightLv and coe keep their earlier values when
	/// their keys are missing.
	/// </summary>
	public void SetData(LitJson.JsonData data,FightStartTypeEnum fightstartType=FightStartTypeEnum.Ladder){
		uid = data.Contains ("pid") ? (int)data ["pid"]:0;
		if (data.Contains ("pets")) {
			if (data.Contains ("fightlv")) {
				fightLv = (int)data ["fightlv"];
			}
			if (data.Contains ("coe")) {
				coe = float.Parse (data ["coe"].ToString ());
			}
			var equips = data.Contains ("equips") ? data ["equips"] : null;
			var dresses = data.Contains ("dresses") ? data ["dresses"] : null;
			var rides = data.Contains ("rides") ? data ["rides"] : null;
			var titles = data.Contains ("titles") ? data ["titles"] : null;    
			var maids = data.Contains ("maids") ? data ["maids"] : null;   //家丁
			var plv = data.Contains ("plv") ? data ["plv"] : null;    //称号等级
			var monsterCopys = data.Contains ("monsterCopys") ? data ["monsterCopys"] : null;
			var artifacts = data.Contains ("artifacts") ? data ["artifacts"] : null;  //神器
			var userFetter = data.Contains ("userFetter") ? data ["userFetter"] : null; //缘分数据
			var equippets = data.Contains ("equippets") ? data ["equippets"] : null; // 装备宠物存储
			listUserPets = PetPort.GetUserPetsFromJson (data ["pets"], equips, dresses, rides, titles, maids, fightLv, coe, plv,monsterCopys,artifacts,userFetter,equippets);
			// Without a fight field the pets' FightPower values are added onto fight, so fight
			// must be 0 first, as the JSON constructor ensures through Clear.
			if (data.Contains ("fight")) {
				fight = (int)data ["fight"];
			} else {
				foreach (User_pet pet in listUserPets) {
					fight += pet.FightPower;
				}

			}
		
			if (data.Contains ("name")) {
				//添加敌人名
			  name = (string)data ["name"];
			}
			// The plv value is read as a string and registered under the enemy key for this fight
			// type.
			if (fightstartType == FightStartTypeEnum.Ladder || fightstartType == FightStartTypeEnum.KingPvp) {
				if (data.Contains("plv")){
					FightLadderPropertyData fightLadderPropertyData = new FightLadderPropertyData ();
					fightLadderPropertyData.roleType = "enemy";
					Dictionary<string,object> dic = new Dictionary<string, object> ();
					dic.Add ("plv",(string)data["plv"]);
					fightLadderPropertyData.SetData (dic);
					DataPort.fightProperty.Add ("enemy",fightstartType,fightLadderPropertyData);
				}
			}
		} else {
			throw new ArgumentException ("不存在的敌人");
		}
	}

	/// <summary>
	/// Empties the pet list and resets fight, leaving the other fields as they were.
	/// </summary>
	public void Clear(){
		if (listUserPets != null) {
			listUserPets.Clear ();
		}
		fight = 0;
	}
}
