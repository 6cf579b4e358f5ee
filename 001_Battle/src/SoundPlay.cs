/*
 * Plays serialized clip lists at lifecycle points. Awake merges the entries by SoundPlayType into
 * a dictionary, plays the Awake clips and can then deactivate the object. OnEnable and OnDisable
 * play their own clips through SoundManager.
 */
using UnityEngine;
using System.Collections.Generic;
using M;
using M.Common;

/// <summary>
/// Values serve only as dictionary keys and are never combined.
/// </summary>
public enum SoundPlayType {
    /**激活时*/
    Awake = 1,
    /**可见时*/
    OnEnable = 2,
    /**不可见时*/
    OnDisable = 4
}
[System.Serializable]
public class SoundPlayVo {
    public SoundPlayType type;
    public List<AudioClip> audio;
}
public class SoundPlay : MonoBehaviour {
    [SerializeField]
    bool unActiveOnAwake;
    [SerializeField]
    List<SoundPlayVo> list;

    Dictionary<SoundPlayType, List<AudioClip>> dic = new Dictionary<SoundPlayType, List<AudioClip>>();
    void Awake() {
        SetData();
        PlayAudio(SoundPlayType.Awake);
        if (unActiveOnAwake) {
            gameObject.SetActive(false);
        }
    }
    void SetData() {
        for (int i = 0, max = list.Count; i < max; i++) {
            SoundPlayVo vo = list[i];
            List<AudioClip> value;
            // Entries of the same type are concatenated in list order: two OnEnable entries with
            // one and two clips give a single key with three clips, all started together.
            if (!dic.ContainsKey(vo.type)) {
                value = new List<AudioClip>();
                dic.Add(vo.type, value);
            } else {
                value = dic[vo.type];
            }
            value.AddRange(vo.audio);
        }
    }
    void PlayAudio(SoundPlayType t) {
        if (!dic.ContainsKey(t)) {
            return;
        }
        List<AudioClip> value = dic[t];
        for (int i = 0, max = value.Count; i < max; i++) {
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(value[i]);
        }
    }

    void OnEnable() {
        PlayAudio(SoundPlayType.OnEnable);
    }
    void OnDisable() {
        PlayAudio(SoundPlayType.OnDisable);
    }
}
