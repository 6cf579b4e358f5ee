/*
 * Shows one opponent on the ladder challenge list. Assigning Vo fills the name, the lead-pet
 * portrait, the rank text, the power text and the sweep button. Low-score challenge opponents get
 * the player's own level, a disabled portrait and a visible sweep button. The challenge and sweep
 * buttons pass the opponent's uid to the callbacks set by the owner.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LadderPlayerChallenge : MonoBehaviour
{
    public LanguageLabel playerName;
    public Transform playerIcon;
    public LanguageLabel rankingData;
    public LanguageLabel battleData;
    public Button buttonChallenge;
    public Button buttonSweep;

    private LadderPlayerChallengeVo _vo;

    CommonCell cell;

    /// <summary>
    /// Callbacks set by the owner: a portrait click passes the whole vo; challenge and sweep pass
    /// the opponent's uid.
    /// </summary>
    public System.Action<LadderPlayerChallengeVo> actionCell;
    public System.Action<string> actionSweep;
    public System.Action<string> actionChallenge;

    private void Start()
    {
    }

    private void init()
    {
        playerName.text = _vo.name;
        // This changes the vo's own pets, so every pet's level becomes the current player's level.
        if (_vo.isLowChallenge)
        {
            foreach (User_pet pet in _vo.pets)
            {
                pet.lv = DataPort.user.GetUser().lv;
            }
        }

        // The portrait cell is made once and reused; later assignments only replace its data with
        // the lead pet from the list.
        if (cell == null)
        {
            cell = CommonCell.Create(playerIcon, DataPort.pet.GetMainRoleByList(_vo.pets));
        }
        else
        {
            cell.Data = new CommonCellData(DataPort.pet.GetMainRoleByList(_vo.pets), 0);
        }

        // Only normal opponents get a working portrait click; the handler is assigned, not added,
        // so reassigning does not stack it.
        if (Vo.isLowChallenge == false)
        {
            cell.onPointerClick = onClickCell;
            cell.enabled = true;
        }
        else
        {
            cell.enabled = false;
        }
        // Low-score opponents show text 25023 instead of a rank number.
        rankingData.text = _vo.isLowChallenge ? Language.Get(25023) : Language.Get(25024, new string[] { _vo.rank.ToString() });
        battleData.text = Language.Get(25025, new string[] { Func.Obj2StringNumber(_vo.fight) });
        // The sweep button appears only for low-score challenges.
        buttonSweep.gameObject.SetActive(_vo.isLowChallenge);
    }

    private void onClickCell(CommonCell data)
    {
        if (actionCell != null)
        {
            actionCell.Invoke(Vo);
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public LadderPlayerChallengeVo Vo
    {
        set
        {
            _vo = value;
            init();
        }
        get
        {
            return _vo;
        }
    }

    /// <summary>
    /// 挑战
    /// </summary>
    public void challenge()
    {
        if (_vo != null)
        {
            actionChallenge(_vo.uid);
        }
    }

    /// <summary>
    /// 扫荡
    /// </summary>
    public void sweep()
    {
        if (_vo != null)
        {
            actionSweep(_vo.uid);
        }
    }

    /// <summary>
    /// Drops the callbacks, clears the vo's pet list and the portrait cell, so no references remain
    /// after destruction.
    /// </summary>
    private void OnDestroy()
    {
        actionCell = null;
        actionSweep = null;
        actionChallenge = null;
        if (_vo != null)
        {
            _vo.remove();
        }
        _vo = null;
        if (cell)
        {
            cell.Clear();
        }
        cell = null;
    }
}
