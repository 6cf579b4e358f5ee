/*
 * Top bar for the guild boss fight. Enabling it shows activeUIs and hides bossGuildHidObj,
 * disabling reverses both, and each frame it shows the boss point total.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class FightBossGuildTopUI : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtPoint;
    [SerializeField]
    GameObject[] activeUIs;
    [SerializeField]
    GameObject[] bossGuildHidObj;

    void OnEnable()
    {
        for (int i = 0; i < activeUIs.Length; i++)
        {
            activeUIs[i].SetActive(true);
        }
        foreach(GameObject go in bossGuildHidObj)
        {
            go.SetActive(false);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < activeUIs.Length; i++)
        {
            activeUIs[i].SetActive(false);
        }
        foreach (GameObject go in bossGuildHidObj)
        {
            go.SetActive(true);
        }
    }

    private void Update()
    {
        // While no boss fight instance exists, the text keeps its last value.
        if (FightTypeBoss.isValid)
        {
            float num = 0;
            // pointTotal is a string. Text that parses as a float, such as "12500", goes through
            // Func.NumAddUintComm; any other text is shown as it is.
            bool parseBool = float.TryParse(FightTypeBoss.I.pointTotal,out num);
            if(parseBool)
            {
                txtPoint.text = Func.NumAddUintComm(num);
            }
            else
            {
                txtPoint.text = FightTypeBoss.I.pointTotal.ToString();
            }
        }
    }
}
