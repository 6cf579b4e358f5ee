/*
 * Per-role voice table: Awake indexes the serialized list by name, keeping the first entry when
 * names repeat. GetClip returns that entry's clip, or null for an unknown name, which
 * FightSoundManager.PlaySound treats as nothing to play.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class SoundRoleVo {
    /**名称，也用于AssetBundle中的名称*/
    public string name;
    /**注意：左边填写的是gameObject的名字而不是动画的名字！*/
    public AudioClip audio;
}
public class SoundRole : UnityEngine.MonoBehaviour {
    /**数据在gameObject挂载的檫脚本中*/
    public List<SoundRoleVo> list;

    private Dictionary<string, SoundRoleVo> dic;
    private bool isChange;

    void Awake() {
        dic = new Dictionary<string, SoundRoleVo>();
        for (int i = 0, max = list.Count; i < max; i++) {
            if (!dic.ContainsKey(list[i].name)) {
                dic.Add(list[i].name, list[i]);
            }
        }
    }

    public AudioClip GetClip(string soundName) {
        if (dic.ContainsKey(soundName)) {
            return dic[soundName].audio;
        } else {
            return null;
        }
    }
}
