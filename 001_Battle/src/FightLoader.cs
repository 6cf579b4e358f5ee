/*
 * Declares a MonoBehaviour whose static StartLoad, taking a scene and a role list, has an empty
 * body.
 */
using System.Collections.Generic;
using M;
using UnityEngine;

using AssetBundles;
using DB;
using M.Common;

/// <summary>
/// 战斗加载器
/// </summary>
public class FightLoader : MonoBehaviour
{
    public static void StartLoad(string scene, List<string> listAppearRole)
    {
    }
}
