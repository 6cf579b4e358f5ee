/*
 * Two data holders fill themselves from a LitJson object through SetData, copying only the keys
 * that are present, so absent keys keep their defaults. PacketInitData turns its loadTxt flag into
 * a load type. VerifyData keeps the dress node as it is and parses town into nested float lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PacketInitData
{
    public String logo = "";
    public bool loadTxt = false;
    public void SetData(JsonData _data)
    {
        if (((IDictionary)_data).Contains("logo"))
        {
            this.logo = _data["logo"].ToString();
        }
        if (((IDictionary)_data).Contains("loadTxt"))
        {
            // Only the exact string "1" counts as true; any other value, including "true", gives
            // false.
            this.loadTxt = _data["loadTxt"].ToString().Equals("1");
        }
    }

    /// <summary>
    /// The mapping is inverted: a true loadTxt yields Off, while the default false yields On.
    /// </summary>
    public VersionEnum.LoadType LoadType()
    {
        if (loadTxt)
        {
            return VersionEnum.LoadType.Off;
        }
        else
        {
            return VersionEnum.LoadType.On;
        }
    }
}
public class VerifyData
{
    public String cover = "";
    public String reg = "";
    public String load = "";
    public JsonData dress;
    public List<List<float>> town;
    public String ride = "";
    public void SetData(JsonData _data)
    {
        if (((IDictionary)_data).Contains("cover"))
        {
            this.cover = _data["cover"].ToString();
        }
        if (((IDictionary)_data).Contains("reg"))
        {
            this.reg = _data["reg"].ToString();
        }
        if (((IDictionary)_data).Contains("load"))
        {
            this.load = _data["load"].ToString();
        }
        if (((IDictionary)_data).Contains("dress"))
        {
            // Stored as the JsonData node itself, with no further parsing here.
            dress = _data["dress"];
        }
        if (((IDictionary)_data).Contains("town"))
        {
            // Commas separate groups and pipes separate numbers, so "1|2,3.5" gives [[1,2],[3.5]].
            // An empty or non-numeric piece makes float.Parse throw.
            string[] arr = _data["town"].ToString().Split(',');
            int len1 = arr.Length;
            // town stays null unless the key exists; each call with the key builds a fresh list.
            town = new List<List<float>>();
            for (int i = 0; i < len1; i++)
            {
                string[] arr1 = arr[i].Split('|');
                int len2 = arr1.Length;
                List<float> arr2 = new List<float>();
                for (int j = 0; j < len2; j++)
                {
                    arr2.Add(float.Parse(arr1[j], System.Globalization.CultureInfo.InvariantCulture));
                }
                town.Add(arr2);
            }
        }
        if (((IDictionary)_data).Contains("ride"))
        {
            ride = _data["ride"].ToString();
        }
    }
}
