/*
 * Shows one guild icon: a quality frame sprite and the picture for a base_guild_icon row. The row
 * comes either from an id lookup or from a caller-supplied record.
 */
using DB;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 带头像选择cell
/// </summary>
public class Guild_IconCell : MonoBehaviour {
    [SerializeField]
    private Image cellParent;//头像icon
    [SerializeField]
    private Image imgQuality;
    [SerializeField]
    private Sprite[] qualitySprite;


    private Base_guildIcon vo;

    void Awake() {
    }

    void Start() {

    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="baseID"></param>
    public void setData(int baseID) {
        // If no row matches the id, vo becomes null and updataUI leaves the previous sprites
        // untouched.
        vo = DBManager.I.DBH.SelectFirstDB<Base_guildIcon>("base_guild_icon", "id=" + baseID, string.Empty);

        updataUI();
    }
    public void setData(Base_guildIcon _vo) {
        vo = _vo;
        updataUI();
    }


    /// <summary>
    /// 更新ui方法
    /// </summary>
    void updataUI() {
        if (vo == null) {
            return;
        }
        // quality is used directly as an index into qualitySprite, so the array needs an entry for
        // every quality value in the table.
        imgQuality.sprite = qualitySprite[vo.quality];
        DataPort.func.IconGuild(cellParent, vo.urlPic.ToString());
    }
    protected void OnDestroy() {
    }
}
