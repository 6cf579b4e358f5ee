/*
 * A defeat banner that stops the playlists, plays the loss sound and, for wild-boar copies,
 * reveals the boar0 objects. Its click handlers follow the same rule as the other defeat buttons:
 * refuse with a message during teaching, otherwise dispatch a result state to FightResult.
 */
using UnityEngine;

public class FRTipLost : FRTip
{
    [SerializeField] private GameObject[] boar0;
    [SerializeField] private AudioClip acLose;

    private void Awake()
    {
        // The boar0 objects start hidden, so only wild-boar copies show them.
        foreach (var item in boar0)
        {
            item.SetActive(false);
        }
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        // Stopping all MasterAudio playlists first keeps background music from playing over
        // acLose.
        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        M.Common.SoundManager.I.PlayKeySound2D(acLose);
        ViewOthers();
    }

    private void ViewOthers()
    {
        if (GameInfo.fightSType.isWildBoarCopy)
        {
            foreach (var item in boar0)
            {
                item.SetActive(true);
            }
        }
    }

    public void OnClickGetHero()
    {
        // During a teaching step only the system message is shown, and no result state is
        // dispatched.
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44028), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Card);
    }

    public void OnClickEquip()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44029), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Hero);
    }

    public void OnClickHero()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44030), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Pet);
    }

    public void OnClickShop()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44031), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Shop);
    }
}
