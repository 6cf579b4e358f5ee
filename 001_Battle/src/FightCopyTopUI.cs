/*
 * Top bar for copy fights, run as a singleton. Start writes the stage name and wave counter into
 * txtInfo and resets gold to 0; ViewGolds then adds to or replaces the total, and KingView shows
 * damage in king mode.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class FightCopyTopUI : M.BaseISingleton<FightCopyTopUI>
{
    [SerializeField]
    TextMeshProUGUI txtGold;
    [SerializeField]
    TextMeshProUGUI txtInfo;
    [SerializeField]
    TextMeshProUGUI kingTxt;


    private int box;
    private int gold;

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        
    }

    private void Start()
    {
        ViewInfo();
        ViewGolds(0,true);
    }

    //显示关卡名,波数
    public void ViewInfo()
    {
        // Cleared first because every step below appends to it.
        txtInfo.text = string.Empty;

        if(GameInfo.fightSType.isPve)
        {
            txtInfo.text += (GameInfo.fightSType.fightStartType as FightStartPve).name;
        }

        //国王联盟战不显示波数
        if(GameInfo.fightSType.isKing)
        {
            kingTxt.gameObject.SetActive(true);
            // In king mode txtInfo is hidden but still filled in below.
            txtInfo.enabled = false;
        }

        int c, m;
        //设置波数
        if (GameInfo.fightSType.isMoreFight) {
            // curFightId counts from 0, so the first of three fights shows 1/3.
            c = FightTypeFights.curFightId + 1;
            m = FightTypeFights.maxFight;
        } else {
            m = FightWaveManager.I.maxWave;
            // Clamped into 1..maxWave. Before the first wave, curWave + 1 can be 0 and shows as 1;
            // past the last wave it stays at maxWave, so 5 of 5 remains 5/5.
            c = Mathf.Max (1, FightWaveManager.I.curWave + 1);
            c = Mathf.Min (c, m);
        }
		txtInfo.text += "\n" + Language.Get(163) + ":" + c + "/" + m;
    }

    public void ViewGolds(int d,bool set = false)
    {
        // With set true the value replaces the total, otherwise it adds to it; Start passes (0,
        // true).
        if (set)
            gold = d;
        else
            gold += d;

        txtGold.text = gold.ToString();
    }

    public void KingView(float hurt)
    {
        // "f0" rounds to a whole number, so 1234.6 shows as 1235.
        kingTxt.text = "伤害:"+hurt.ToString("f0");
    }
}
