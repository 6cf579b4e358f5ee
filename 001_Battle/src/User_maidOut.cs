/*
 * Summary of another player's maid team. SetData copies name, level and fight when their keys
 * exist, and LoadPet rebuilds the pet list from a single object or an array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class User_maidOut
{
    public string name;
    public int lv;
    public int fight;
    List<User_pet> queue = new List<User_pet>();

    public User_maidOut(JsonData data)
    {
        SetData(data);
    }

    public void SetData(JsonData data)
    {
        if (((IDictionary)data).Contains("name"))
        {
            name = (string)data["name"];
        }
        if (((IDictionary)data).Contains("lv"))
        {
            lv = (int)data["lv"];
        }
        if (((IDictionary)data).Contains("fight"))
        {
            fight = (int)data["fight"];
        }
    }

    public void LoadPet(JsonData jsonData)
    {
        // Clearing first makes each LoadPet call replace the previous pets instead of adding to
        // them.
        queue.Clear();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserPet(jsonData[i]);
            }
        }
        else
        {
            AddUserPet(jsonData);
        }
    }

    /// <summary>
    /// 加载玩家小怪信息
    /// </summary>
    /// <param name="jsonData"></param>
    void AddUserPet(JsonData jsonData)
    {
        // A pid with no base pet record is dropped silently, so the list can hold fewer pets than
        // the input.
        int pid = (int)jsonData["pid"];
        Base_pet bd = DataPort.pet.SelectFirstBase(pid);
        if (bd == null)
        {
            return;
        }

        User_pet ld = new User_pet(jsonData);
        queue.Add(ld);
    }

    public List<User_pet> getPets()
    {
        // Returns the live list itself, which the next LoadPet clears in place.
        return queue;
    }
}
