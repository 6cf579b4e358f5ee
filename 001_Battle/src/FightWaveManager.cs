/*
 * Turns each wave's enemy list into timed spawn groups, called parts, and steps through them
 * during a fight. InitWaveData fills the static wave and part table first. Next then moves the
 * cursor (curWave, curPart), updates tower modes and the top UI, and may show a wave tip. NextPart
 * spawns the part's enemies. Parts inside one wave chain themselves through Invoke timers, but
 * moving into a new wave needs a call to Next(RoleBase). When no part remains, a boss has died or
 * the fight has ended, control passes to the fight entrance's WaveEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using M;
using Battle;
[System.Serializable]
public class FightRoleWave
{
    public string bgm;
    public WaveTipVo tip;
    /// <summary>
    /// Seconds to wait after the previous part, not after the wave start. Enemy delays 0, 0, 2, 5
    /// give parts with delays 0, 2 and 3.
    /// </summary>
    public float delay;
    public int num;
    public float deviation; // 偏差
    public List<FightRoleVo> fightRoleVo = new List<FightRoleVo>();
}
public class FightWaveManager : BaseISingleton<FightWaveManager>
{
    public int curWave { get; private set; }
    public int curPart { get; private set; }
    private bool isBossDie;
    /// <summary>
    /// Outer list is waves and inner list is parts. It is static, so InitWaveData must fill it
    /// before any cursor method runs.
    /// </summary>
    static List<List<FightRoleWave>> fightRoleWave = new List<List<FightRoleWave>>();
    protected override void Awake()
    {
        base.Awake();
        this.curWave = 0;
        this.curPart = 0;
    }
    /// <summary>
    /// 当前所处第几波
    /// </summary>
    /// <param name="wave"></param>
    public void InitWavePart(int wave, int part)
    {
        this.curWave = wave;
        this.curPart = part;
    }
    /// <summary>
    /// Returns {wave, part} of the part after the given one. It moves within the wave, then to part
    /// 0 of the next wave, then to -1 past the last wave. With wave 1 holding two parts of three
    /// waves: (1,0) gives (1,1), (1,1) gives (2,0), and the last part of wave 2 gives (-1,0).
    /// </summary>
    int[] NextPartId(int wave, int part)
    {
        //下一个part
        int[] re = new int[2];
        // For wave -1 the array keeps its zero defaults, so the next part is (0,0), the first part
        // of the fight.
        if (wave != -1)
        {
            re[0] = wave;
            re[1] = part;
            if (fightRoleWave[wave].Count > part + 1)
            {
                re[1]++;
            }
            else
            {
                re[1] = 0;
                if (fightRoleWave.Count > wave + 1)
                {
                    re[0]++;
                }
                else
                {
                    re[0] = -1;
                }
            }
        }
        return re;
    }
    /// <summary>
    /// 波次提示
    /// </summary>
    WaveTipVo PartTip(int curWave, int curPart)
    {
        FightRoleWave fwave = GetPartData(curWave, curPart);
        return fwave.tip;
    }
    public FightRoleWave GetPartData(int wave, int part)
    {
        if (fightRoleWave.Count <= wave || fightRoleWave[wave].Count <= part)
        {
            Debug.LogError("获取该节数据错误");
            return null;
        }
        return fightRoleWave[wave][part];
    }
    public FightRoleWave GetCurPartData()
    {
        if (fightRoleWave.Count <= curWave || fightRoleWave[curWave].Count <= curPart)
        {
            Debug.LogError("获取该节数据错误");
            return null;
        }
        return fightRoleWave[curWave][curPart];
    }
    void End() //最后一节结束时的处理
    {
        BaseISingleton<InGameManager>.I.fightEntrance.WaveEnd();
    }

    /// <summary>
    /// True when the next part is in another wave or past the end, so the coming step crosses a
    /// wave boundary.
    /// </summary>
    public bool flagNextWave { get { int[] ids = NextPartId(curWave, curPart); return !(ids[0] == curWave); } }
    /// <summary>
    /// Invoke can only call a method with no parameters, so the timer in NextPart targets this
    /// overload.
    /// </summary>
    void Next()
    {
        Next(null);
    }
    public void Next(RoleBase r)
    {
        // In tower defense, progress waits while a tip animation is still playing.
        if (!FightWaveTip.I.isEnd && GameInfo.fightSType.isTowerDefense)
            return;
        
        // A boss death blocks all later parts through isCanNext.
        if(r!=null&&r.IsBoss)
        {
            isBossDie = true;
        }
        int[] ids = NextPartId(curWave, curPart);
        // Past the last part, after a boss death or after the fight ended, the wave flow ends.
        if (ids[0] == -1 || !isCanNext)
        {
            End();
        }
        else
        {
            int lastId = curWave;
            curWave = ids[0];
            curPart = ids[1];
            // The teaching hook fires only when the wave index grows, not on each part.
            if (lastId < curWave)
            {
                FightTeachManager.OnTarget(FightTeachType.NextWave, null, true);
            }
            if (GameInfo.fightSType.isTowerRune)
            {
                // Entering a new wave from a real wave (not from the start at -1) is what counts
                // for the rune mode. In sneak mode that step returns before any enemy spawns.
                bool flagTip = lastId < curWave && !(lastId == -1);
                if(GameInfo.fightSType.fightStartTowerRune.typeData.IsSneak && flagTip)
                {
                    return;
                }
                if(flagTip)
                {
                    GameInfo.fightSType.fightStartTowerRune.typeData.NextWave();
                }
            }
            if (GameInfo.fightSType.isTower)
            {
                FightTypeTower.SetCurWaveRoleVo(false, curWave, GetPartData(curWave, curPart).fightRoleVo);
            }
            if (BaseISingleton<FightCopyTopUI>.IsValid())
            {
                BaseISingleton<FightCopyTopUI>.I.ViewInfo();
            }
            // The part's tip decides whether spawning waits for a tip to finish or happens right
            // away.
            WaveTipVo tv = PartTip(curWave, curPart);
            if (tv != null)
            {
                switch (tv.type)
                {
                    case WaveTipType.None:
                        NextPart(r);
                        break;
					case WaveTipType.Warning:
                        Warning.Init(BaseISingleton<InGameManager>.I.fightEntrance.fightUI.transform);
                        BaseISingleton<Warning>.I.onEnd = () =>
                        {
                            NextPart(r);
                        };
                        break;
                    case WaveTipType.Sneak:
                        FightWaveTip.I.View(tv, () =>
                           {
                               NextPart(r);
                           });
                        break;
                    case WaveTipType.Next:
                        WaveTipVo_next vn = tv as WaveTipVo_next;
                        // The displayed wave number is one-based, so wave index 2 shows as 3.
                        vn.wave = curWave + 1;
                        FightWaveTip.I.View(tv, () =>
                        {
                            NextPart(r);
                        });
                        break;
                    // Layer tips play alongside the spawn instead of delaying it.
                    case WaveTipType.Layer:
                        FightWaveTip.I.View(tv, null);
                        NextPart(r);
                        break;
                }
            }
            else
            {
                NextPart(r);
            }
        }
    }
    /// <summary>
    /// Spawns the current part and arms the timer for the next part of the same wave.
    /// </summary>
    void NextPart(RoleBase r)
    {
        // Drops any pending timer so that only one Next call is queued at a time.
        CancelInvoke("Next");
        FightRoleWave part = GetPartData(curWave, curPart);
        ForWaveEnemy(part);
        FightSoundManager.PlayBgm(false);
        int[] ids = NextPartId(curWave, curPart);
        // Crossing into a new wave sets no timer, so that step waits for Next(RoleBase) to be
        // called.
        if (ids[0] != -1 && ids[0] == curWave)
        {
            part = GetPartData(ids[0], ids[1]);
            // The delay is relative to the part just spawned.
            Invoke("Next", part.delay);
        }
    }
    void ForWaveEnemy(FightRoleWave list)
    {
        for (int i = 0; i < list.fightRoleVo.Count; i++)
        {
            BaseISingleton<InGameManager>.I.AddEnemy(list.fightRoleVo[i], i, true);
        }
        BaseISingleton<InGameManager>.instance.fightEntrance.EnemyAppearEndInWave();
    }
    /// <summary>
    /// Rebuilds the whole table, one inner list per FightWave, in input order.
    /// </summary>
    public static void InitWaveData(List<FightWave> _fightWave)
    {
        fightRoleWave = new List<List<FightRoleWave>>();
        for (int i = 0, max = _fightWave.Count; i < max; i++)
            fightRoleWave.Add(FightRoleWaveList(_fightWave[i]));
    }

    /// <summary>
    /// Groups one wave's enemies by absolute delay, expands each entry into num role instances and
    /// returns the parts sorted by that delay.
    /// </summary>
    static List<FightRoleWave> FightRoleWaveList(FightWave _list)
    {
        List<FightRoleWave> l = new List<FightRoleWave>();
        List<FightEnemy> le = new List<FightEnemy>();
        Dictionary<float, FightRoleWave> dic = new Dictionary<float, FightRoleWave>();
        le = _list.listEnemy;
        float parmDelay = 0;
        int i = 0;
        foreach (FightEnemy fe in le)
        {
            FightRoleWave one;
            List<FightRoleVo> subList;
            // The first enemy seen with a new delay opens a part. Later enemies with the same
            // delay join it.
            if (!dic.ContainsKey(fe.delay))
            {
                FightRoleWave a = new FightRoleWave();
                dic[fe.delay] = a;
                one = a;
                // parmDelay holds the previous enemy's delay in list order, so this difference is
                // the gap from the last distinct step.
                one.delay = fe.delay - parmDelay;
                one.fightRoleVo = subList = new List<FightRoleVo>();
            }
            else
            {
                one = dic[fe.delay];
                subList = one.fightRoleVo;
            }
            int num = fe.num;
            int index = 0;
            while (num > 0)
            {
                AppearVo vo = new AppearVo();
                vo.isFirst = _list.isFirst;
                FightRoleVo fv = GameInfo.Fe2FightRoleVo(fe, "enemy", FightRoleType.Role);
                // index counts copies within one enemy entry, from 0 up to num-1.
                fv.isAppear = AppearManager.IsAppear(fv, vo, index, _list.numEnemy);
                subList.Add(fv);
                GameInfo.listESafety.Add(fv);
                num--;
                index++;
            }
            // Only the part of the wave's first enemy carries the wave's bgm.
            if (i == 0)
            {
                one.bgm = _list.bgm;
            }
            // A part keeps the first non-null appearTip among its enemies.
            if (one.tip == null)
            {
                one.tip = fe.appearTip;
            }
            parmDelay = fe.delay;
            i++;
        }
        // Dictionary order is not sorted, so the keys are sorted ascending before the parts are
        // listed.
        System.Collections.ArrayList tDelay = new System.Collections.ArrayList(dic.Keys);
        tDelay.Sort();
        for (int k = 0, max = tDelay.Count; k < max; k++)
        {
            l.Add(dic[(float)tDelay[k]]);
        }
        return l;
    }

    /// <summary>
    /// Progress stops for good once a boss has died or the fight has ended.
    /// </summary>
    private bool isCanNext { get { return !isBossDie && !GameInfo.isFightEnd; } }

    public int maxWave { get { return fightRoleWave.Count; } }

    /// <summary>
    /// After this call the table must be rebuilt by InitWaveData before maxWave or any cursor
    /// method is used.
    /// </summary>
    public static void DestroyData()
    {
        FightWaveManager.fightRoleWave = null;
    }
}
