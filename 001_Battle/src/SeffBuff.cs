/*
 * Parses a passive's sbuff JSON (comma-separated buff ids, interval, count, chance, state) and
 * runs it on a timer. PassiveSeffBuff calls AddBuff every frame. The first call opens a window of
 * time seconds on FightPause.runTime, and each window that ends uses up one of max. In state CD it
 * may reset one skill cooldown of a random own-side role. In state HPlost it picks the own-side
 * role with the lowest HP fraction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// 提供被动技能BUFF
/// </summary>
public class SeffBuff {
	public List<int> listId;
	public float time;
	public int max;
	public float pro;
	public bool IsLock;

	private float MaxTime;
	private bool IsMaxTime;

	RoleBase lostRole;

	public string bid = string.Empty;
	public string ebid = string.Empty;

	public string state = string.Empty;

	public SeffBuff(JsonData hpt , User_skill_special uss = null)
	{

		if (((IDictionary)hpt).Contains("bid")) {
			// "1,2" gives ids 1 and 2; int.Parse throws on any non-numeric part.
			string[] bidName = hpt["bid"].ToString().Split(',');
			listId = new List<int>();
			for (int i = 0; i < bidName.Length; i++) {
				listId.Add(int.Parse(bidName[i].ToString()));
			}
		}

		if (((IDictionary)hpt).Contains("time"))
			time = float.Parse(hpt["time"].ToString());

		if (((IDictionary)hpt).Contains("max"))
			max = int.Parse(hpt["max"].ToString());

		if (((IDictionary)hpt).Contains("pro")) {


			if (uss !=null)
			{
				// When uss is given, the chance comes from its first float value instead of the
				// JSON.
				this.pro = uss.GetFloatData(0);
			}
			else
			{
				pro = float.Parse(hpt["pro"].ToString());
			}
		}

		if (((IDictionary)hpt).Contains("state"))	
			state = hpt["state"].ToString();
	}


	public void AddBuff(RoleBase role)
	{
		if (IsMaxTime == false) {
			MaxTime = FightPause.runTime + this.time;
			IsMaxTime = true;
		}
		#region 技能CD
		if (FightPause.runTime > MaxTime)
		{
			// With max 3, windows one to three act. On the fourth, max becomes -1 and the call
			// returns early, as on every later window.
			max--;
			IsMaxTime = false;
			if (max < 0)
				return;
			
			if (state == "CD") {

				if (UnityEngine.Random.value < pro) {
					// With int arguments, Random.Range excludes the upper bound, so num is a whole
					// index from 0 to Count - 1.
					float num = UnityEngine.Random.Range(0, GameInfo.SelfSideStageObjects.RoleList.Count);
					for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++) { 
						
						RoleBase rb = GameInfo.SelfSideStageObjects.RoleList[i];
						if (num == i)
                        {
                            // A pet role resets its first equipped skill, looked up by that
                            // skill's state. Other roles reset the first skill key containing
                            // "Skill" in enumeration order.
                            if (rb.Data.userPet != null)
                            {
                                if (rb.Data.skills.ContainsKey(rb.Data.userPet.EquipedSkills[0].BSkill.state))
                                {
                                    rb.Data.skills[rb.Data.userPet.EquipedSkills[0].BSkill.state].Reset(0);
                                }
                            }
                            else {

                                foreach (KeyValuePair<string, SkillData> skill in rb.Data.skills){
                                    if (skill.Key.Contains("Skill")){
                                        skill.Value.Reset(0);
                                        break;
                                    }
                                }
                            }
                            break;
						}
					}
				}
			}else if (state == "HPlost")
            {
                role = MinimumRole();
			}
            if (listId == null)
            {
                return;
            }
            if (state == "HPlost")
                lostRole = role;
		}
		#endregion
		
		

	}
    //最低HP的角色
    public RoleBase MinimumRole() {
        List<RoleBase> male = GameInfo.SelfSideStageObjects.RoleList;
        RoleBase Min = male[0];

        for (int j = 0, len1 = male.Count; j < len1; j++)
        {
            if (Min.Data.hp / Min.Data.maxHp > male[j].Data.hp / male[j].Data.maxHp) { 
                Min = male[j];
            }
        }
        Debug.Log("Minimum:" + Min.gameObject.name);
        return Min;
    }
}
