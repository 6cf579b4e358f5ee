/*
 * Runs a tower-defence fight around one friendly tower. It randomises enemy spawn points, queues
 * tips for waves, sneak attacks and energy balls, and spawns what each tip announces.
 * OnSetFightData must run before OnFightStart, which reads the special config, finds the tower and
 * starts the first wave tip. Tips go through AddTip one at a time, with curTip as the slot. When a
 * tip closes, OnTipEnd spawns the wave or schedules the sneak attack. Update releases energy balls
 * at set run times and periodically kills enemies that are dead or out of the scene bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using UnityEngine;
using Battle;

public class FightTypeTowerRune : MonoBehaviour
{
    private FightEnemy ball;
    private int energy;
    /// <summary>
    /// canClick turns true once three energy balls have been collected.
    /// </summary>
    private const int energyMax = 3;
    private TowerDefenseStageObject tower;
    private TowerTuneTipType curTip = TowerTuneTipType.None;
    private int[] timeWaveInterval = new int[] { 7, 6, 6, 5, 5, 4, 4 };
    /// <summary>
    /// Default run times in seconds, replaced in OnFightStart by the configured values.
    /// </summary>
    private int[] timeAppear = new int[] { 10, 20, 30 };
    /// <summary>
    /// One flag per entry of timeAppear, so each ball time fires only once.
    /// </summary>
    private bool[] ballAppear = new bool[3];
    /// <summary>
    /// Starts at -1 because a Wave tip increments it before use, so the first wave is index 0 and
    /// is shown as 1.
    /// </summary>
    private int curWave = -1;
    private List<TowerTuneTipType> wait = new List<TowerTuneTipType>();
    public Base_fight base_fight;
    private RoleBase lastRole;
    /// <summary>
    /// One flag per wave, marking a rolled sneak attack that has not spawned yet.
    /// </summary>
    private List<bool> readySneak;
    private FightSneak sneak
    {
        get { return GameInfo.fightSType.fightStartTowerRune.fightData.jData.listFights[0].listSneak[0]; }
    }
    public bool canClick
    {
        get
        {
            return energy >= energyMax;
        }
    }
    /// <summary>
    /// Delays in seconds before a Sneak or Energy tip, or a Wave tip from NextWave, is retried
    /// while another tip is showing.
    /// </summary>
    private float waitSneak = 2, waitEnergy = 2;

    /// <summary>
    /// Uses the Attack1 range plus 2 (distanceAtk 6 gives 8), or 10 when the role has no Attack1.
    /// </summary>
    public float ViewDis(FightRoleVo v)
    {
        if(v.skills.ContainsKey("Attack1"))
            return v.skills["Attack1"].bs.distanceAtk+2;
        return 10f;
    }

    public void OnSetFightData(Base_fight d)
    {
        base_fight = d;

        d.jData.listFights[0].startZoom = false;
        // Enemies in a wave that share a delay get the same spawn point, 11 or 12 at even odds.
        // With delays 0, 0, 3, the first two enter together from one side.
        for (int i = 0, len = d.jData.listFights[0].listWave.Count; i < len; i++)
        {
            var loc = new Dictionary<float, int>();
            var wave = d.jData.listFights[0].listWave[i];
            for (var j = 0; j < wave.listEnemy.Count; ++j)
            {
                var em = wave.listEnemy[j];
                if (!loc.ContainsKey(em.delay))
                {
                    loc.Add(em.delay, UnityEngine.Random.Range(0f, 1f) < 0.5f ? 11 : 12);
                }
                em.pos = loc[em.delay];
            }
        }
    }

    private void Awake()
    {
        // Keeps this component alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    public void OnEnergyBallDie()
    {
        // energy counts the balls killed and passes the running total to the tower.
        ++energy;
        tower.AddEnergy(energy);
    }

    public void OnRoleApepar(RoleBase r)
    {
        if (r.Data.type != "enemy")
            return;

        //嘲讽
        if(r.findAtkArm!=null)
        {
            r.isRidicule = true;
            r.findAtkArm.FindSelectForRidicule(tower);
        }
    }
    public void PlayClean()
    {
        energy = 0;
    }

    private void OnTipEnd()
    {
        // Once the fight has ended, a closing tip spawns nothing.
        if (GameInfo.isFightEnd)
            return;

        switch (curTip)
        {
            case TowerTuneTipType.Sneak:
                // Sneak enemies arrive 2 s after their tip closes; an Energy tip only frees the
                // slot.
                Invoke("AppearSneak", 2);
                break;
            case TowerTuneTipType.Wave:
                Appear(curTip);
                break;
        }
        // Clearing curTip lets the next tip through AddTip.
        curTip = TowerTuneTipType.None;
    }

    private IEnumerator OnTimeTrigger(float waitTime, TowerTuneTipType tip)
    {
        yield return new WaitForSeconds(waitTime);
        if (GameInfo.isFightEnd)
            yield break;

        HandleTip(tip);
    }


    #region outer



    public void OnFightStart()
    {
        M.BaseISingleton<FightWaveManager>.I.InitWavePart(0, 0);
        ball = new FightEnemy(base_fight.jData.listFights[0].special[0]);

        // The comma-separated "timeAppear" value needs at least three entries, for example
        // "10,25,40"; any extra entries are ignored.
        var rat = base_fight.jData.listFights[0].special[0]["timeAppear"].ToString().ToArray(',');
        timeAppear = new int[3];
        timeAppear[0] = int.Parse(rat[0]);
        timeAppear[1] = int.Parse(rat[1]);
        timeAppear[2] = int.Parse(rat[2]);

        // Takes the first building on the own side as the tower; the as-cast gives null for any
        // other type.
        foreach (var item in GameInfo.SelfSideStageObjects.BuildingList)
        {
            tower = item as TowerDefenseStageObject;
            break;
        }

        readySneak = new List<bool>();
        for (int i = 0, len = base_fight.jData.listFights[0].listWave.Count; i < len; i++)
        {
            readySneak.Add(false);
        }

        //开始游戏
        StartCoroutine(OnTimeTrigger(0.0f, TowerTuneTipType.Wave));
    }

    public void OnEnemyDie(RoleBase r)
    {
        //死光所有怪物
        if (r == tower)
        {
            M.BaseISingleton<FightEndManager>.I.FightEnd(false);
            return;
        }

        if (r.Data.name == "EnergyBall")
            return;

        // Counts opponents that are not energy balls. The next wave starts only when none remain
        // and no sneak attack is pending.
        int cnt = 0;
        for (int i = 0; i < GameInfo.OpponentStageObjects.All.Count; ++i)
        {
            var role = GameInfo.OpponentStageObjects.All[i];
            if (role.Data.name == "EnergyBall")
                continue;

            ++cnt;
        }

        if (cnt == 0 && !IsSneak)
        {
            M.BaseISingleton<FightWaveManager>.I.Next(r);
        }
    }

    public void NextWave()
    {
        // With another tip showing, the Wave tip is retried after waitSneak seconds.
        if (curTip == TowerTuneTipType.None)
            AddTip(TowerTuneTipType.Wave);
        else
            Invoke("WaitTipWave", waitSneak);
    }
    private void WaitTipWave()
    {
        AddTip(TowerTuneTipType.Wave);
        // Cancels every other pending WaitTipWave so retries do not pile up.
        CancelInvoke("WaitTipWave");
    }

    public bool IsSneak;

    private void WaitTipSneak()
    {
        // Adds the Sneak tip only if some wave still has a sneak attack pending.
        var idx = readySneak.IndexOf(true);
        if (idx < 0)
            return;

        AddTip(TowerTuneTipType.Sneak);
        CancelInvoke("WaitTipSneak");
    }
    private void WaitTipEnergy()
    {
        AddTip(TowerTuneTipType.Energy);
        CancelInvoke("WaitTipEnergy");
    }

    private void AddTip(TowerTuneTipType tip)
    {
        if (GameInfo.isFightEnd)
            return;
        // A busy slot postpones Sneak and Energy tips. A Wave tip is not postponed and overwrites
        // curTip, so OnTipEnd then treats the open tip as a wave.
        if(curTip != TowerTuneTipType.None)
        {
            if(tip == TowerTuneTipType.Sneak)
            {
                Invoke("WaitTipSneak", waitSneak);
                return;
            }else if(tip == TowerTuneTipType.Energy)
            {
                Invoke("WaitTipEnergy", waitEnergy);
                return;
            }
        }

        curTip = tip;

        WaveTipVo vo = null;
        switch (curTip)
        {
            case TowerTuneTipType.Sneak:
                vo = new WaveTipVo_sneak() { };
                break;
            case TowerTuneTipType.Energy:
                vo = new WaveTipVo_energy() { };
                break;
            case TowerTuneTipType.Wave:
                // curWave advances when the tip is shown, so a tip announcing wave 2 appears
                // before wave index 1 spawns.
                curWave++;
                vo = new WaveTipVo_next() {
                    wave = curWave + 1
                };
                break;
        }

        if (vo != null)
        {
            // FightWaveTip calls OnTipEnd when the tip closes.
            FightWaveTip.I.View(vo, OnTipEnd);
        }
    }

    private void Appear(TowerTuneTipType tip)
    {
        if (GameInfo.isFightEnd)
            return;

        switch (tip)
        {
            case TowerTuneTipType.Energy:
                // The energy ball spawns at point 11 shifted right by 0.5 to 1.5 units, or at
                // point 12 shifted left by the same range.
                FightRoleVo vo = GameInfo.Fe2FightRoleVo(ball, "enemy", FightRoleType.Role);
                vo.partWave = -1;
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    vo.posId = 11;
                    vo.posOffsets = new Vector3(UnityEngine.Random.Range(0.5f, 1.5f), 0, 0);
                }
                else
                {
                    vo.posId = 12;
                    vo.posOffsets = new Vector3(UnityEngine.Random.Range(-0.5f, -1.5f), 0, 0);
                }
                M.BaseISingleton<Battle.InGameManager>.I.AddEnemy(vo, 0, true);
                break;
            case TowerTuneTipType.Wave:
                M.BaseISingleton<FightWaveManager>.I.Next(lastRole);
                // Only the first three waves (curWave 0 to 2) can roll a sneak attack.
                if (curWave >= 3)
                    break;

                // appearRatio is the chance of a sneak, so 0.3 gives 30%. Its tip follows 5 s
                // later, and IsSneak keeps OnEnemyDie from advancing the wave until the sneak has
                // spawned.
                readySneak[curWave] = sneak.appearRatio > UnityEngine.Random.Range(0f, 1f);
                if (readySneak[curWave])
                {
                    StartCoroutine(OnTimeTrigger(5, TowerTuneTipType.Sneak));
                    IsSneak = true;
                }
                else
                {
                    IsSneak = false;
                }

                break;
        }
    }

    //奇袭
    private void AppearSneak()
    {
        if (GameInfo.isFightEnd)
            return;

        // Takes the earliest pending sneak and clears its flag, so it spawns only once.
        var idx = readySneak.IndexOf(true);
        if (idx < 0)
            return;
        readySneak[idx] = false;

        for (int i = 0; i < sneak.listEnemys.Count; i++)
        {
            var num = sneak.listEnemys[i].num;

            // Spawns num copies of each entry, passing the entry index as AddEnemy's second
            // argument.
            for (; num > 0; --num)
            {
                FightRoleVo vo = GameInfo.Fe2FightRoleVo(sneak.listEnemys[i], "enemy", FightRoleType.Role);
                M.BaseISingleton<Battle.InGameManager>.I.AddEnemy(vo, i, true);
            }
        }
        // Clearing IsSneak lets OnEnemyDie advance the wave once these enemies are dead.
        IsSneak = false;
    }

    private void HandleTip(TowerTuneTipType tip)
    {
        if (GameInfo.isFightEnd)
            return;

        switch (tip)
        {
            case TowerTuneTipType.Sneak:
                AddTip(tip);
                waitSneak = 2.0f;
                break;
            case TowerTuneTipType.Energy:
                AddTip(tip);
                // An Energy tip spawns its ball at once, while Sneak and Wave tips wait for the
                // tip to close.
                Appear(tip);
                break;
            case TowerTuneTipType.Wave:
                AddTip(tip);
                break;
        }
    }
    #endregion

    float lastTime;
    int timeDeath;


    //气球生成
    private void Update()
    {
        lastTime -= Time.fixedTime;

        //大于0的时候直接返回，效率优于for(int i =0 ;i<n ;i++){ if(){}}，减少i++ 比较 
        if (lastTime > 0 || !GameInfo.isStartFight)
        {
            return;
        }


        lastTime = 1f;
        //气球生成
        for (int i = 0, len = timeAppear.Length; i < len; ++i)
        {
            // Each ball time fires once. With 10, 20 and 30, a tip and a ball appear when the run
            // time first reaches each value.
            if (!ballAppear[i] && FightPause.runTime >= timeAppear[i])
            {
                if (GameInfo.isFightEnd)
                    return;
                
                ballAppear[i] = true;
                AddTip(TowerTuneTipType.Energy);
                Appear(TowerTuneTipType.Energy);
            }
        }

        // While paused, balls can still appear, but the kill sweep counter does not advance.
        if (FightPause.isPause)//暂停直接返回
            return;

        //自杀
        if (GameInfo.fightSType.fightStartType.time - FightPause.runTime <= 10)
        {
            timeDeath += 50;
        }

        ++timeDeath;

        if (timeDeath >= 200)
        {
            for (int j = 0; j < GameInfo.OpponentStageObjects.All.Count; ++j)
            {
                var role = GameInfo.OpponentStageObjects.All[j];

                //四个摄像机的位置
                bool cameramax = false;
                bool cameramin = false;
                if (role.transform.position.x >= CameraManager.I.rightXScene)
                    cameramin = true;
                if (role.transform.position.x <= CameraManager.I.leftXScene)
                    cameramax = true;
                if (role.transform.position.y <= -100)
                    cameramax = true;//y轴-100的位置

                if (role.Data.hp <= 0f || cameramin || cameramax)
                {
                    role.FightDeath();
                }
            }
            timeDeath = 0;
        }
    }
}
