/*
 * Represents one guild activity entry. It fills its labels according to its serialized type and
 * opens the matching view when clicked. Awake calls setData, which calls onUpdataUI. For the Fight
 * type, onUpdataUI may also hide the entry or grey it out. onClick opens the view for the type,
 * unless a refresh-time check blocks Boss or Worship. It then closes GuildPlay through its static
 * instance. openLv returns 0 for every type, so GuildPlay's sort sees equal keys.
 */
using UnityEngine;

public class GuildPlay_Cell : MonoBehaviour, IGuildPlay_Cell
{
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;
    [SerializeField]
    private GuildPlayType type;

    void Awake()
    {
        setData();
    }

    public int openLv()
    {
        // No case changes result, so every type reports level 0.
        int result = 0;

        switch (type)
        {
            case GuildPlayType.Guess:
                break;
            case GuildPlayType.Boss:
                break;
            case GuildPlayType.Worship:
                break;
            default:
                break;
        }
        return result;
    }

    void onChangeValue()
    {
        setData();
    }

    void setData()
    {

        onUpdataUI();
    }

    public void onUpdataUI()
    {
        // Cleared first so that only Boss and Fight show a number line. The other types keep it
        // empty.
        txt_Num.text = string.Empty;
        string tmpInfo = string.Empty;

        switch (type)
        {
            case GuildPlayType.Guess:
                tmpInfo = Language.Get("guild122");
                break;
            case GuildPlayType.Boss:
                tmpInfo = Language.Get("guild124");
                // Appends the guild boss num value from DataPort.guild.userGuildBoss to the
                // guild125 text.
                txt_Num.text = Language.Get("guild125") + DataPort.guild.userGuildBoss.num ;
                break;
            case GuildPlayType.Worship:
                tmpInfo = Language.Get("guild1101");
                break;
            case GuildPlayType.Fight:
                // A guildFight of 0 compares the guild level with the open level, and -1 always
                // hides the entry. With 0, a guild at level 3 against an open level of 5 reads the
                // base_openfunc row: beforState 3 hides the entry and 2 greys it. Any other value
                // leaves it unchanged.
                if (DataPort.BaseInit.guildFight == 0)
                {
                    if (DataPort.guild.userGuild.lv < DataPort.guildFight.openLv)
                    {
                        // Selects the first base_openfunc row whose typeID is the integer value of
                        // the guild-fight button type and whose enterType is 1.
                        Base_openFunc _func = DB.DBManager.I.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + (int)BtnFuncCellType.g公会战 + " and enterType=1");
                        if (_func.beforState == 3)
                        {
                            gameObject.SetActive(false);
                        }
                        else if (_func.beforState == 2)
                        {
                            Func.SetGrey(gameObject, true, true);
                        }
                    }
                }
                else if (DataPort.BaseInit.guildFight == -1)
                {
                    gameObject.SetActive(false);
                }

                // The labels are still written after the entry has been hidden or greyed.
                tmpInfo = Language.Get("fightText70");
                txt_Num.text = Language.Get("fightText71");
                break;
            default:
                break;
        }
        txt_info.text = tmpInfo;
    }


    public void onClick()
    {
        switch (type)
        {
            case GuildPlayType.Guess:

                GuildMain.OpenUI("GameGuess");
                break;
            case GuildPlayType.Boss:
                // When CheckRefreshTime returns true, only the systips10 tip appears. The return
                // also skips closing GuildPlay below.
                if (DataPort.func.CheckRefreshTime("GuildBoss"))
                {
                    DataPort.tip.ViewSys( Language.Get("systips10"));
                    return;
                }
                GuildMain.OpenUI("GuildBoss");
                break;
            case GuildPlayType.Worship:
                if (DataPort.func.CheckRefreshTime("GuildManito"))
                {
                    DataPort.tip.ViewSys( Language.Get("systips10"));
                    return;
                }
                GuildMain.OpenUI("Manito");
                break;
            case GuildPlayType.Fight:
                GuildMain.OpenUI("GuildFightList");
                break;

            default:
                break;
        }
        // Runs for every type, including unmatched ones. It needs GuildPlay.instance to be set.
        GuildPlay.instance.OnClickClose();
    }


    public int openfuncID()
    {
        return 0;
    }
    void OnDestroy()
    {
    }

}
