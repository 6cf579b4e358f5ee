/*
 * Fills the VIP level widget from the user's vip and spartotal values. It shows current and next
 * level labels, a progress bar toward the next level's needspar, and money text. It reads base_vip
 * rows for the current and next level, and a missing next row means the player is at the top
 * level. On GM servers the badge sprites switch on whether a row has a gm_lv, and shown level
 * numbers prefer a nonzero gm_lv.
 */
using UnityEngine;
using GM;
using DB;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;


public class VipLvView : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI _vipLvText;
    [SerializeField]
    private UISliderController _vipProgress;
    [SerializeField]
    private TextMeshProUGUI _vipProgressText;
    [SerializeField]
    private Text _vipNextLvMoneyText;
    [SerializeField]
    private TextMeshProUGUI _vipNextLvText = null;
    [SerializeField]
    private Image _vipImg = null;
    [SerializeField]
    private Image _vipImgBg = null;
    [SerializeField]
    private Image _vipNextImg = null;
    [SerializeField]
    private Sprite[] _vipSpr;
    [SerializeField]
    private Sprite[] _vipBgSpr;

    /// <summary>
    /// Displayed current level. It is set only in the not-max branch of UpdateVipLv and keeps its
    /// old value at the top level.
    /// </summary>
    [HideInInspector]
    public int nowVipLv;

    private int nextVipLv;
    private int maxValue = 1;

    void Start()
    {

    }

    public void UpdateVipLv()
    {
        #region VIP等级 标签 图片 玩家和下一等级的描述
        // Row for the next level; null means there is none, which selects the max branch below.
        Base_vip baseVip = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip",
                                                                "lv = " + (DataPort.user.data.vip + 1), string.Empty);
        Base_vip baseVipNow = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip",
                                                                "lv = " + DataPort.user.data.vip, string.Empty);
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.GM)
        {
            // Index 1 of _vipSpr and _vipBgSpr is used for rows whose gm_lv is above zero and
            // index 0 otherwise, so both arrays need two entries.
            if (baseVipNow.gm_lv > 0)
            {
                if (_vipImg != null) _vipImg.sprite = _vipSpr[1];
                if (_vipImgBg != null) _vipImgBg.sprite = _vipBgSpr[1];
            }
            else
            {
                if (_vipImg != null) _vipImg.sprite = _vipSpr[0];
                if (_vipImgBg != null) _vipImgBg.sprite = _vipBgSpr[0];
            }
            // A missing next row also picks index 1.
            if (baseVip == null || baseVip.gm_lv > 0)
            {
                if (_vipNextImg != null) _vipNextImg.sprite = _vipSpr[1];
            }
            else
            {
                if (_vipNextImg != null) _vipNextImg.sprite = _vipSpr[0];
            }
        }

        if (baseVip == null)//超过VIP等级条件
        {
            Base_vip baseVipNow2 = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            if (_vipLvText != null) _vipLvText.text = (baseVipNow2.gm_lv > 0 ? baseVipNow2.gm_lv : baseVipNow2.lv).ToString();
            if (_vipProgress != null) _vipProgress.fillAmount = 1;
            if (_vipProgressText != null) _vipProgressText.text = Language.Get(304);
            int flag = 0;
            if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.Official)
            {
                // flag is 0 when spartotal is a whole number and 2 otherwise, so 1500 gives 0 and
                // 1500.5 gives 2. It is passed as the second argument of Func.Obj2StringNumber.
                flag = DataPort.user.data.spartotal == (int)DataPort.user.data.spartotal ? 0 : 2;
                if (_vipNextLvMoneyText != null) _vipNextLvMoneyText.text = Language.Get(41004) + Func.Obj2StringNumber(DataPort.user.data.spartotal, flag);
            }
            else
            {
                // This branch prints RMBTotal but still takes flag from spartotal.
                flag = DataPort.user.data.spartotal == (int)DataPort.user.data.spartotal ? 0 : 2;
                if (_vipNextLvMoneyText != null) _vipNextLvMoneyText.text = Language.Get(41004) + Func.Obj2StringNumber(DataPort.user.data.RMBTotal, flag);
            }
            if (_vipNextLvText != null) _vipNextLvText.text = string.Empty;
            if (_vipNextImg != null) _vipNextImg.gameObject.SetActive(false);
        }
        else
        {
            // When ConvertVIP2GM returns 0, the raw lv is used instead; with baseVip.lv 5 and no
            // mapping, the next label shows 5 and the current label shows 4.
            int gm_lv = DataPort.vip.ConvertVIP2GM(baseVip.lv);
            nextVipLv = gm_lv == 0 ? baseVip.lv : gm_lv;
            nowVipLv = DataPort.vip.ConvertVIP2GM(baseVip.lv - 1);
            nowVipLv = nowVipLv == 0 ? (baseVip.lv - 1) : nowVipLv;
            if (_vipLvText != null) _vipLvText.text = nowVipLv.ToString();
            // Fraction of the next level's needspar already reached; spartotal 300 against
            // needspar 1200 fills the bar to 0.25.
            float v = float.Parse(DataPort.user.data.spartotal.ToString()) / float.Parse(baseVip.needspar.ToString());
            Debug.Log(baseVip.needspar);
            if (_vipProgress != null) _vipProgress.fillAmount = v;
            if (_vipProgressText != null) _vipProgressText.text = Func.Obj2StringNumber(DataPort.user.data.spartotal) + "/" + Func.Obj2StringNumber(baseVip.needspar);
            // Amount still needed for the next level, which is 1200 - 300 = 900 in the same
            // example.
            if (_vipNextLvMoneyText != null) _vipNextLvMoneyText.text = Language.Get(41005, new string[] { Func.Obj2StringNumber((baseVip.needspar - DataPort.user.data.spartotal), -1) });
            if (_vipNextLvText != null) _vipNextLvText.text = nextVipLv.ToString();
        }
        #endregion
    }
}
