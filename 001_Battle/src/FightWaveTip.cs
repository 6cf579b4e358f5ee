/*
 * Shows the animated wave prompts of a fight as a singleton. Json2Vo turns config text into
 * WaveTipVo subclasses. View fetches or instantiates one cached prefab per tip kind, fills it and
 * activates it. Update watches that prefab's animator, and when a non-looping clip finishes it
 * sets isEnd and runs the stored callback once. FightWaveManager relies on that callback and on
 * isEnd to time its spawns. When the fight ends, OnRemove hides every cached prompt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using M;
using LitJson;
using Battle;
/// <summary>
/// 战斗波次提示
/// </summary>
public class FightWaveTip: BaseISingleton<FightWaveTip>
{
    /// <summary>
    /// The tip now shown. Update reads its loop and endDisappear flags.
    /// </summary>
    private WaveTipVo curTipVo;
    /// <summary>
    /// One instantiated prompt per tip kind, reused on later calls.
    /// </summary>
    Dictionary<WaveTipType, GameObject> tips = new Dictionary<WaveTipType, GameObject>();
    private Transform m_transform;
    private Animator an;
    /// <summary>
    /// Callback for the current tip. A new View replaces it, and it is cleared after it runs.
    /// </summary>
    private Action onEnd;
    public static WaveTipVo Json2Vo(WaveTipType t)
    {
        return Json2Vo(t, null);
    }
    /// <summary>
    /// Accepts either a bare enum name such as "Sneak" or a JSON object with a "type" field, for
    /// example a SceneOver object with "appear" 0. Enum.Parse throws on an unknown name.
    /// </summary>
    public static WaveTipVo Json2Vo(string json)
    {
        WaveTipVo _re = null;
        WaveTipType t;
        JsonData data;
        if (!json.Contains("{"))
        {
            t = (WaveTipType)Enum.Parse(typeof(WaveTipType), json);
            data = null;
        }
        else
        {
            data = JsonMapper.ToObject(json);
            t = (WaveTipType)Enum.Parse(typeof(WaveTipType), data["type"].ToString());
        }
        return Json2Vo(t, data);
    }
    /// <summary>
    /// Builds the matching WaveTipVo subclass. None and any type without a case return null.
    /// </summary>
    public static WaveTipVo Json2Vo(WaveTipType t, JsonData d)
    {
        WaveTipVo re = null;
        switch (t)
        {
            case WaveTipType.Go:
                re = new WaveTipVo_go();
                break;
            case WaveTipType.Layer:
                re = new WaveTipVo_layer();
                break;
            case WaveTipType.Next:
                re = new WaveTipVo_next();
                break;
            case WaveTipType.SceneOver:
                bool _r = true;
                if (d != null)
                {
                    // appear 1 means the Appear clip plays. Any other number means Disappear. With
                    // no data it defaults to Appear.
                    _r = (int)d["appear"] == 1 ? true : false;
                }
                re = new WaveTipVo_sceneOver(_r);
                break;
            case WaveTipType.Sneak:
                re = new WaveTipVo_sneak();
                break;
            case WaveTipType.Energy:
                re = new WaveTipVo_energy();
                break;
			case WaveTipType.Warning:
                re = new WaveTipVo(WaveTipType.Warning);
                break;
            case WaveTipType.None:
            default:
                break;
        }
        return re;
    }
    /// <summary>
    /// False from View until the non-looping animation finishes, or until the tips are hidden.
    /// </summary>
    public bool isEnd { get; private set; }
    protected override void Awake()
    {
        base.Awake();
        this.m_transform = this.GetComponent<Transform>();
        // Starts hidden and idle, and is shown only by View.
        gameObject.SetActive(false);
        GameInfo.onFightEnd += OnRemove;
        isEnd = true;
    }
    /// <summary>
    /// Picks a cache key from the exact runtime type, creating and parenting the prefab on first
    /// use, and then writes the tip's content into it.
    /// </summary>
    GameObject GetTip(WaveTipVo vo)
    {
        // Types are compared exactly, so any other type, including a plain WaveTipVo, falls to the
        // Sneak key.
        WaveTipType key;
        if (vo.GetType() == typeof(WaveTipVo_next))
        {
            key = WaveTipType.Next;
        }
        else if (vo.GetType() == typeof(WaveTipVo_layer))
        {
            key = WaveTipType.Layer;
        }
        else if (vo.GetType() == typeof(WaveTipVo_go))
        {
            key = WaveTipType.Go;
        }
        else if (vo.GetType() == typeof(WaveTipVo_sceneOver))
        {
            key = WaveTipType.SceneOver;
        }
        else if (vo.GetType() == typeof(WaveTipVo_energy))
        {
            key = WaveTipType.Energy;
        }
        else if (vo.GetType() == typeof(WaveTipVo_text))
        {
            key = WaveTipType.Text;
        }
        else if (vo.GetType() == typeof(WaveTipVo_img))
        {
            key = WaveTipType.Img;
        }
        else
        {
            key = WaveTipType.Sneak;
        }
        GameObject go = null;
        if (tips.ContainsKey(key))
        {
            go = tips[key];
        }
        else
        {
            switch (key)
            {
                case WaveTipType.Sneak:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "fx_tou");
                    break;
                case WaveTipType.Energy:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "fx_energy");
                    break;
                case WaveTipType.Next:
                // Next and Layer load the same prefab but are cached under separate keys, so each
                // gets its own instance.
                case WaveTipType.Layer:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "fx_boshu");
                    break;
                case WaveTipType.Go:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "Go");
                    break;
                case WaveTipType.SceneOver:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "SceneOver");
                    break;
				case WaveTipType.Text:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "TextTip");
                    break;
				case WaveTipType.Img:
                    go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "ImgTip");
                    break;
            }
            if (go != null)
            {
                go = GameObject.Instantiate(go);
                go.transform.SetParent(m_transform, false);
                tips[key] = go;
            }
        }
        switch (key)
        {
            case WaveTipType.Next:
                WaveTipVo_next vnext = vo as WaveTipVo_next;
                // ViewType must run before View, because View reads the mode it stores.
                go.GetComponent<FightWaveTip_next>().ViewType(0);
                go.GetComponent<FightWaveTip_next>().View(vnext.wave);
                break;
            case WaveTipType.Layer:
                WaveTipVo_layer vlayer = vo as WaveTipVo_layer;
                go.GetComponent<FightWaveTip_next>().ViewType(1);
                go.GetComponent<FightWaveTip_next>().View(vlayer.layer);
                break;
            case WaveTipType.Text:
                WaveTipVo_text vtext = vo as WaveTipVo_text;
				go.GetComponent<FightWaveTip_text>().View(vtext.content);
                break;
            case WaveTipType.Img:
                WaveTipVo_img vimg = vo as WaveTipVo_img;
				go.GetComponent<FightWaveTip_img>().View(vimg.content);
                break;
        }
        return go;
    }
    /// <summary>
    /// Shows the tip and stores the callback. Completion is detected later in Update, not here.
    /// </summary>
    public void View(WaveTipVo vo, Action _onEnd = null)
    {
        this.isEnd = false;
        this.curTipVo = vo;
        this.onEnd = _onEnd;
        this.gameObject.SetActive(true);
        GameObject go = GetTip(curTipVo);
        go.SetActive(true);
        // Update polls this animator to tell when the tip ends.
        an = go.GetComponentInChildren<Animator>();
        if(vo.GetType() == typeof(WaveTipVo_sceneOver))
        {
            WaveTipVo_sceneOver wf = vo as WaveTipVo_sceneOver;
            if(wf.appear)
            {
                an.Play("Base Layer.Appear");
            }
            else
            {
                an.Play("Base Layer.Disappear");
            }
        }
        AnimatorStateInfo info = an.GetCurrentAnimatorStateInfo(0);
    }
    /// <summary>
    /// Hides every cached prompt except the one of type save, marks the tip as ended and detaches
    /// OnRemove.
    /// </summary>
    public void UnView(WaveTipType save)
    {
        GameInfo.onFightEnd -= OnRemove;
        foreach (KeyValuePair<WaveTipType, GameObject> info in tips)
        {
            if (save != info.Key)
            {
                info.Value.SetActive(false);
            }
        }
        isEnd = true;
    }
    /// <summary>
    /// Runs on fight end and hides the root and all cached prompts.
    /// </summary>
    private void OnRemove()
    {
        GameInfo.onFightEnd -= OnRemove;
        gameObject.SetActive(false);
        foreach (KeyValuePair<WaveTipType, GameObject> info in tips)
        {
            info.Value.SetActive(false);
        }
        isEnd = true;
    }
    /// <summary>
    /// Only non-looping tips finish here. A looping tip stays with isEnd false until UnView or
    /// OnRemove.
    /// </summary>
    void Update()
    {
        if (an == null)
            return;
        if (!curTipVo.loop)
        {//如果未循环播放
            // normalizedTime of 1 or more means the current state has played through once.
            if (an.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {//动画播放完成
                if (curTipVo.endDisappear)
                {//需要在播放完成后隐藏
                    this.gameObject.SetActive(false);
                    this.an.gameObject.SetActive(false);
                }
                isEnd = true;
                if (onEnd != null)
                {
                    onEnd();
                    // Cleared after the call so that the next frames do not run it again.
                    onEnd = null;
                }
            }
        }
    }
    protected override void OnDestroy()
    {
        onEnd = null;
        // Removes the handler from the static fight-end event so the event keeps no reference to
        // this destroyed object.
        GameInfo.onFightEnd -= OnRemove;
        base.OnDestroy();
    }
}
