/*
 * Suit row whose Dresses list is loaded on first read with every base_dress row whose suitId
 * equals this id. The setter replaces the cached list, and setting it to null makes the next read
 * query again.
 */
using SimpleSQL;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class Base_dress_suit
{
    public Base_dress_suit()
    {
    }

    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }

    public string career { get; set; }

    public float upRate { get; set; }

    List<Base_dress> dresses;
    public List<Base_dress> Dresses
    {
        get
        {
            if (dresses == null)
            {
                dresses = DB.DBManager.I.DBH.SelectDB<Base_dress>("base_dress","`suitId`=" + id);
            }
            return dresses;
        }
        set
        {
            dresses = value;
        }
    }
}
