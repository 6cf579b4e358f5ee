using System;
using System.Collections.Generic;
using M;
using UnityEngine;
using LitJson;

public class GameData
{
    /// <summary>
    /// 返回权重随机数所在的第几个索引
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static int GetIdWeight(List<float> list)
    {
        List<int> weightList = new List<int>();
        int totalNum = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            totalNum += (int)(list[i] * 10000f);
            weightList.Add(totalNum);
        }
        int rand = weightList[weightList.Count - 1];
        // An empty list throws here, and all-zero weights give Range(0,0)=0, which returns index
        // 0.
        int index = UnityEngine.Random.Range(0, rand);
        for (int i = 0; i < weightList.Count; i++)
        {
            if (index < weightList[i])
            {
                return i;
            }
        }
        // Reached only when the total weight is zero, in which case index 0 is returned.
        return 0;
    }
}
