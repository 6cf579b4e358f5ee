/*
 * Receives the end event of the stand animation and calls heroWin on whichever of three panels is
 * assigned; any of them may be left empty.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class CardHerpPanelAnimEvent : MonoBehaviour
{
    [SerializeField]
    private CardHeroPanel panel;
    [SerializeField]
    private CardHeroLimit_TW panel2;
    [SerializeField]
    private CardHeroNormal_TW panel3;

    private void Start()
    {
    }

    public void OnHeroGoStandEnd()
    {
        if(panel != null)
        {
            panel.heroWin();
        }

        if(panel2 != null)
        {
            panel2.heroWin();
        }

        if(panel3 != null)
        {
            panel3.heroWin();
        }
    }

    private void OnDestroy()
    {
        // Drops the panel references when this object is destroyed.
        panel = null;
        panel2 = null;
        panel3 = null;
    }
}
