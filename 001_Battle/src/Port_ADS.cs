/*
 * Keeps a list of User_ads records filled from server JSON. A record whose id is already in the
 * list is updated in place; a new id is appended. onValueChanged is raised with the record touched
 * by each entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class Port_ADS
{
    public event System.Action<User_ads> onValueChanged;

    //新玩法数组
    public List<User_ads> queueNotSort = new List<User_ads>();

    public Port_ADS() { }

    ~Port_ADS()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// Takes either a JSON array or a single object, and each element goes through AddUserADS.
    /// </summary>
    public void Load(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserADS(jsonData[i]);
            }
        }
        else
        {
            AddUserADS(jsonData);
        }
    }

    private void AddUserADS(LitJson.JsonData jsonData)
    {
        // Searches the list by id and stops at the first match, so the list never holds two
        // records with one id.
        int id = (int) jsonData["id"];
        bool bo = false;
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].id == id)
            {
                User_ads ado = queueNotSort[i];
                ado.SetData(jsonData);
                if (onValueChanged != null)
                {
                    onValueChanged(ado);
                }

                bo = true;
                break;
            }
        }

        if (!bo)
        {
            User_ads adoN = new User_ads(jsonData);
            queueNotSort.Add(adoN);
            if (onValueChanged != null)
            {
                onValueChanged(adoN);
            }
        }
    }
}
