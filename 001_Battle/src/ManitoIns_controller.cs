/*
 * Fills the reward explanation panel from three reward strings on Manito_controller.Instance: gold
 * and spar awards split on ',' and rank awards split on '|'. How gold and spar rewards are shown
 * depends on the version's monitoAwardType, while the five rank reward groups are filled the same
 * way for every type. Each shown value is the amount after ':' in a key:amount pair, formatted by
 * Func.Obj2StringNumber and prefixed with "X".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ManitoIns_controller : MonoBehaviour {
    [SerializeField] private Text txt_awardG1;
    [SerializeField] private Text txt_awardG2;
    [SerializeField] private Text txt_awardG3;
    [SerializeField] private Text txt_awardG4;
    [SerializeField] private Text txt_awardS1;
    [SerializeField] private Text txt_awardS2;
    [SerializeField] private Text txt_awardS3;
    [SerializeField] private Text txt_awardS4;
    [SerializeField] private Text txt_topOne1;
    [SerializeField] private Text txt_topOne2;
    [SerializeField] private Text txt_topTwo1;
    [SerializeField] private Text txt_topTwo2;
    [SerializeField] private Text txt_topThree1;
    [SerializeField] private Text txt_topThree2;
    [SerializeField] private Text txt_topFour1;
    [SerializeField] private Text txt_topFour2;
    [SerializeField] private Text txt_topFive1;
    [SerializeField] private Text txt_topFive2;
    private string[] awardGold;
    private string[] awardSpar;
    private string[] awardRank;

    /// <summary>
    /// In the TypeTwo layout, slots 0, 1 and 2 hold the consCoin, devote and gexp amounts.
    /// </summary>
    [SerializeField] private Text[] txt_goldGet;
    [SerializeField] private Text[] txt_sparGet;

    void Start() {
        // These reads happen in Start, so Manito_controller.Instance and its award strings must be
        // set before this view starts.
        awardGold = Manito_controller.Instance.goldAward.Split(',');
        awardSpar = Manito_controller.Instance.sparAward.Split(',');
        awardRank = Manito_controller.Instance.rankAward.Split('|');
        string[] award;
        switch (VersionInit.Instance.versionVo.monitoAwardType) {
            // Layout by position: the first four gold and spar entries fill the four labels of
            // each row in order, so each string needs at least four key:amount entries.
            case VersionEnum.MonitoAwardType.TypeOne:
                award = awardGold[0].Split(':');
                txt_awardG1.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardGold[1].Split(':');
                txt_awardG2.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardGold[2].Split(':');
                txt_awardG3.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardGold[3].Split(':');
                txt_awardG4.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardSpar[0].Split(':');
                txt_awardS1.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardSpar[1].Split(':');
                txt_awardS2.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardSpar[2].Split(':');
                txt_awardS3.text = "X" + Func.Obj2StringNumber(award[1]);
                award = awardSpar[3].Split(':');
                txt_awardS4.text = "X" + Func.Obj2StringNumber(award[1]);
                break;
            // Layout by key: each entry goes to the slot whose key it contains, so entry order
            // does not matter.
            case VersionEnum.MonitoAwardType.TypeTwo:
                for (int i = 0; i < awardGold.Length; i++) {
                    string[] data = awardGold[i].ToArray(':');
                    Text txt = null;
                    // Keys are matched as substrings and tried in the order consCoin, devote,
                    // gexp.
                    if (data[0].Contains("consCoin")) {
                        txt = txt_goldGet[0];
                    }
                    else if (data[0].Contains("devote")) {
                        txt = txt_goldGet[1];
                    }
                    else if (data[0].Contains("gexp")) {
                        txt = txt_goldGet[2];
                    }
                    txt.text = "X" + Func.Obj2StringNumber(data[1]);
                }

                for (int i = 0; i < awardSpar.Length; i++) {
                    string[] data = awardSpar[i].ToArray(':');
                    Text txt = null;
                    if (data[0].Contains("consCoin")) {
                        txt = txt_sparGet[0];
                    }
                    else if (data[0].Contains("devote")) {
                        txt = txt_sparGet[1];
                    }
                    else if (data[0].Contains("gexp")) {
                        txt = txt_sparGet[2];
                    }
                    txt.text = "X" + Func.Obj2StringNumber(data[1]);
                }
                break;
        }

        // An award type that matches neither case leaves the gold and spar labels untouched. Rank
        // group N (N from 0 to 4) holds two key:amount pairs for the two labels of that place; for
        // "a:100,b:5" the first label shows the formatted 100 and the second the formatted 5.
        string[] award1 = awardRank[0].Split(',');
        award = award1[0].Split(':');
        txt_topOne1.text = "X" + Func.Obj2StringNumber(award[1]);
        award = award1[1].Split(':');
        txt_topOne2.text = "X" + Func.Obj2StringNumber(award[1]);

        award1 = awardRank[1].Split(',');
        award = award1[0].Split(':');
        txt_topTwo1.text = "X" + Func.Obj2StringNumber(award[1]);
        award = award1[1].Split(':');
        txt_topTwo2.text = "X" + Func.Obj2StringNumber(award[1]);

        award1 = awardRank[2].Split(',');
        award = award1[0].Split(':');
        txt_topThree1.text = "X" + Func.Obj2StringNumber(award[1]);
        award = award1[1].Split(':');
        txt_topThree2.text = "X" + Func.Obj2StringNumber(award[1]);

        award1 = awardRank[3].Split(',');
        award = award1[0].Split(':');
        txt_topFour1.text = "X" + Func.Obj2StringNumber(award[1]);
        award = award1[1].Split(':');
        txt_topFour2.text = "X" + Func.Obj2StringNumber(award[1]);

        // At least five groups are needed, and groups past the fifth are not shown.
        award1 = awardRank[4].Split(',');
        award = award1[0].Split(':');
        txt_topFive1.text = "X" + Func.Obj2StringNumber(award[1]);
        award = award1[1].Split(':');
        txt_topFive2.text = "X" + Func.Obj2StringNumber(award[1]);
    }

    /// <summary>
    /// Hiding this view brings back the role models and status badges that were hidden when it opened.
    /// </summary>
    public void OnClickClose() {
        UIViewSwitcher.SetState("ManitoIns", ViewState.Hide);
        Manito_controller.Instance.SetRoleActive(true);
        Manito_controller.Instance.SetStatusActive(true);
    }

    void OnDestroy() {

    }
}
