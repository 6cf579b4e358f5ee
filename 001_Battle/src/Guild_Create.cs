/*
 * Runs the guild-creation dialog: it picks a starting icon, checks the typed name, and sends the
 * create request to the server. Start subscribes to the shared icon-change event, sets the static
 * instance and builds the UI; OnDestroy undoes both. The icon picker opened by OnClickChangeIco
 * reports its choice through that event, so selectIndex always holds the icon id that ToJava
 * sends. ToJava checks the name length, the sensitive-word list, then the player's funds, and only
 * then calls Guild.createGuild. On success it closes this dialog and the guild list, then opens
 * the guild main view.
 */
using DB;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 创建帮派
/// </summary>
public class Guild_Create : MonoBehaviour {
    [SerializeField]
    private InputField txtName;

    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Text txt_money;

    //当前选中头像index
    private int selectIndex;

    /// <summary>
    /// Loaded once in UpdateUI, which runs from Start. ToJava relies on it being set before it
    /// checks for sensitive words.
    /// </summary>
    private List<Base_name_filter> filters = null;//过滤的数据

    public static Guild_Create instance;

    #region 头像
    [SerializeField]
    private Transform GuildIconCont;
    [SerializeField]
    private GameObject GuildIconRes;
    private Guild_IconCell img_icon;
    #endregion
    void Start() {
        DataPort.guild.onChangedIcon += updataICON;
        instance = this;
        UpdateUI();
    }
    void UpdateUI() {
        if (filters == null) {
            // Empty where and order arguments, so every row of base_name_filter is loaded.
            filters = DBManager.I.DBH.SelectDB<Base_name_filter>("base_name_filter", string.Empty, string.Empty);
        }
        List<Base_guildIcon> listIcon = DBManager.I.DBH.SelectDB<Base_guildIcon>("base_guild_icon", "lv=1", string.Empty);

        // Shows element 1 of the pieces returned by splitting the guildCreate cost string on ':'.
        // The same string is passed whole to Ample when funds are checked.
        txt_money.text = DataPort.BaseInit.guildCreate.ToArray(':', true)[1];
        //创建icon
        if (img_icon == null) {
            img_icon = Instantiate(GuildIconRes).GetComponent<Guild_IconCell>();
            img_icon.transform.SetParent(GuildIconCont, false);
        }
        System.Random rdm = new System.Random();
        // Next has an exclusive upper bound, so with 5 level-1 icons this picks a value from 1 to
        // 5. With no icons, Next(1, 1) returns 1.
        selectIndex = rdm.Next(1, listIcon.Count + 1);
        img_icon.setData(selectIndex);
    }
    void updataICON(int index) {
        // Kept in step with the picker so the create request uses the icon the player chose, not
        // the random starting one.
        selectIndex = index;
        if (img_icon != null) {
            img_icon.setData(index);
        }
    }


    /// <summary>
    /// 选择头像
    /// </summary>
    public void OnClickChangeIco() {
        MainController.OpenUI("GuildChangeIcon", MainController.ContainerTop, selectIndex);
    }
    /// <summary>
    /// 创建按钮
    /// </summary>
    public void OnClickCreate() {
        ToJava();
    }
    public void OnClickClose() {
        Destroy(gameObject);
    }


    /// <summary>
    /// 是否带有敏感词
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private bool IsTextHasSensitiveKeyWord(string name) {
        bool reslut = false;
        // Plain substring test against every filter word, and it stops at the first hit. "abcd" is
        // rejected if any filter word is "bc".
        for (int i = 0, length = filters.Count; i < length; i++) {
            if (name.IndexOf(filters[i].fname) != -1) {
                reslut = true;
                break;
            }
        }
        return reslut;
    }



    /// <summary>
    /// 给java
    /// </summary>
    public void ToJava() {
        //验证字符合法性
        int l = Func.GetLength(txtName.text);
        // Length limits depend on the build's language type: 3–20 for localization, 4–12
        // otherwise. Both are measured by Func.GetLength and share message 23102.
        if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.localization) {
            if (l < 3 || l > 20) {
                DataPort.tip.ViewSys(Language.Get(23102), false);
                return;
            }
        }
        else {
            if (l < 4 || l > 12) {
                DataPort.tip.ViewSys(Language.Get(23102), false);
                return;
            }
        }
        if (IsTextHasSensitiveKeyWord(txtName.text)) {
            DataPort.tip.ViewSys(Language.Get(23103), false);
            return;
        }
        //是否有金币
        if (!DataPort.BaseInit.Ample(DataPort.BaseInit.guildCreate)) {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
                //slot动画相关关闭
                if (CardAnimManager.instance) {
                    CardAnimManager.instance.Close();
                }
                MainController.OpenUI("Charge");
            });
            return;
        }
        JsonData jd = new JsonData();
        jd["name"] = txtName.text;
        jd["iconid"] = selectIndex;

        SocketController.api("Guild.createGuild", jd, (JsonData p) => {
            // The response counts as a success only when it carries both user_guild_member and
            // user_guild. Any other reply leaves the dialog open with no message.
            if (p.Contains("user_guild_member") && p.Contains("user_guild")) {
                DataPort.tip.ViewSys(Language.Get(23104), false);
                Destroy(gameObject);
                if (Guild_List.instance)
                    Guild_List.instance.OnClickClose();
                MainController.OpenUI("GuildMain");
            }
        });
    }
    public static void Show(Transform _parent) {
        string viewName = "GuildCreate";
        GameObject res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
        // If the prefab is already in the loaded bundle, it is instantiated at once. Otherwise the
        // bundle is loaded asynchronously and the lookup is retried in the callback. If the retry
        // also fails, nothing is shown.
        if (res) {
            GameObject obj = Instantiate(res) as GameObject;
            obj.transform.SetParent(_parent, false);
        } else {
            AppLoad.LoadAsset("town/ui", viewName, () => {
                res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
                if (res != null) {
                    GameObject obj = Instantiate(res) as GameObject;
                    obj.transform.SetParent(_parent, false);
                }
            });
        }
    }
    void OnDestroy() {
        DataPort.guild.onChangedIcon -= updataICON;
        instance = null;
    }
}
