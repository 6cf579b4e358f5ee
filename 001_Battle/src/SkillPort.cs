/*
 * Holds the player's skills built from server JSON. Load takes one record or an array, and each
 * record either updates the skill with the same skillid in queueNotSort or is appended as a new
 * User_skill. onValueChanged is raised for every record, and the queries read that list directly.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class SkillPort
{
    public List<User_skill> queueNotSort = new List<User_skill>();
    /// <summary>
    /// 监听技能发生变化的事件
    /// </summary>
    public event Action<User_skill> onValueChanged;
    ~SkillPort()
    {
        onValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserSkill(jsonData[i]);
            }
        }
        else
        {
            AddUserSkill(jsonData);
        }
    }

    private void AddUserSkill(JsonData jsonData)
    {
        int skillid = (int) jsonData["skillid"];
        bool isExistSkill = false;
        // Linear search by skillid. The first match is updated in place and the loop stops, so
        // each record changes at most one entry.
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].skillid == skillid)
            {
                User_skill thisSkill = queueNotSort[i];
                thisSkill.SetData(jsonData);

                if (onValueChanged != null)
                {
                    onValueChanged(thisSkill);
                }

                isExistSkill = true;

                break;
            }
        }

        if (!isExistSkill)
        {
            User_skill thisSkill = new User_skill(jsonData);
            queueNotSort.Add(thisSkill);

            if (onValueChanged != null)
            {
                onValueChanged(thisSkill);
            }
        }
    }

    public List<User_skill> GetEquipSkills()
    {
        // Only skills whose equip value is exactly 1 count as equipped.
        return queueNotSort.FindAll(s => s.equip == 1);
    }

    public List<User_skill> GetAllUserSkills()
    {
        // Returns the live list, so callers see the stored skills and can change them.
        return queueNotSort;
    }
}
