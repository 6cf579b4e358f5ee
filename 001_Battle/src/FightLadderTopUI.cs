/*
 * Top bar for ladder fights. Enabling it hides ladderHidUI and shows ladderShowUI, disabling
 * reverses both, and Start fills in both sides' names.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class FightLadderTopUI : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtMine;
    [SerializeField]
    TextMeshProUGUI txtEnemy;

    [SerializeField]
    GameObject[] ladderHidUI;
    [SerializeField]
    GameObject[] ladderShowUI;

    void OnEnable()
    {
        for (int i = 0; i < ladderHidUI.Length; i++)
        {
            ladderHidUI[i].SetActive(false);
        }
        foreach (GameObject go in ladderShowUI)
        {
            go.SetActive(true);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < ladderHidUI.Length; i++)
        {
            ladderHidUI[i].SetActive(true);
        }
        foreach (GameObject go in ladderShowUI)
        {
            go.SetActive(false);
        }
    }

    private void Start()
    {
        // The names are written once, at Start, and only when the fight is PVP.
        if (GameInfo.fightSType.isPvp)
        {
            var fs = GameInfo.fightSType.fightStartType as FightStartPvp;
            txtMine.text = fs.mName;
            txtEnemy.text = fs.eName;
        }
    }
}
