/*
 * Shows one server entry: its name, its enrollment count, and an icon for each top user built from
 * that user's rid. Each icon is drawn without a default background or star. Clicking one requests
 * FightServers.GetUserInfo for that user's uid and opens KOBTipUserInfo once the reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class KOBReadyJoinStageCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtTitle;
    [SerializeField]
    private LanguageLabel txtNum;
    [SerializeField]
    private CellItemList cellItemList;

    private FSServerVo fsServerVo;

    public void SetContent(FSServerVo _fsServerVo)
    {
        fsServerVo = _fsServerVo;

        txtTitle.text = fsServerVo.name;
        txtNum.text = Language.Get(54049, new string[] { fsServerVo.enroll.ToString() });
        // The handler is assigned before setData is called. Its i is used as an index into
        // topUsers, so icon order must match topUsers order, which GetPetStr keeps.
        cellItemList.OnUpdateCommonCell = (int i, CommonCell petItem) =>
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            petItem.onPointerClick = (CommonCell d) =>
            {
                JsonData jd = new JsonData();
                jd["fid"] = fsServerVo.topUsers[i].uid;
                SocketController.api("FightServers.GetUserInfo", jd, (JsonData jsonData) =>
                {
                    MainController.OpenUI("KOBTipUserInfo", MainController.ContainerFrontTop);
                });
            };
        };
        cellItemList.setData(GetPetStr(), ',');
    }

    private string GetPetStr()
    {
        int len = fsServerVo.topUsers.Count;
        string petStr = string.Empty;

        for (int i = 0; i < len; i++)
        {
            // There is no zero filter here: every top user adds an entry, e.g. rids 3 and 9 give
            // "p_3:0,p_9:0".
            petStr = petStr == string.Empty ? "p_" + fsServerVo.topUsers[i].rid + ":0" : petStr + ",p_" + fsServerVo.topUsers[i].rid + ":0";
        }

        return petStr;
    }

    private void OnDestroy()
    {
    }
}
