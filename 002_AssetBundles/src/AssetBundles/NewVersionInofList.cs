/*
 * Serializable holder for an array of version strings, nothing more.
 */
using System;
using UnityEngine;

//动态版本信息描述
namespace AssetBundles
{
    [Serializable]
    public class NewVersionInofList
    {
        public string[] newVersionList;
    }
}
