/*
 * Plays the rune reveal animation: StarPlay shows each rune id in a CommonCell under the matching
 * runeObjs slot, then activates the object and restarts "Rune_ani" from its first frame, and
 * PlayEnd hides it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroPetRuneAni : MonoBehaviour
{
    [SerializeField]
    private GameObject[] runeObjs;
    [SerializeField]
    private Animator animator;

    private List<CommonCell> listCommonCell = new List<CommonCell>();

    public void StarPlay(List<int> listRunes)
    {
        for (int i = 0, max = listRunes.Count; i < max; i++)
        {
            // A cell is created only when the index reaches the list size, so later plays reuse
            // cells; runeObjs needs an entry for every rune.
            if (i == listCommonCell.Count)
            {
                listCommonCell.Add(CommonCell.Create(runeObjs[i].transform));
            }
            // For example, rune 1203 becomes the cell key "f_1203:0".
            listCommonCell[i].Data = new CommonCellData("f_" + listRunes[i] + ":0", 0);
        }
        this.gameObject.SetActive(true);
        animator.PlayInFixedTime("Rune_ani", 0, 0);
    }

    public void PlayEnd()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDestory()
    {
        for(int i = 0,max = listCommonCell.Count; i < max; i++)
        {
            listCommonCell[i].Clear();
            listCommonCell[i] = null;
        }
        listCommonCell = null;
    }
}
