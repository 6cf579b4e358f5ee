/*
 * Fills the wave-number or layer-number prompt. The version setting picks one of two layouts. In
 * the old layout txtInfo carries the label and txt carries the number alone. In the neo layout
 * txtInfo is cleared and the number is formatted into the label in txt. ViewType has to be called
 * before View, because View's neo branch reads the stored type.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightWaveTip_next : MonoBehaviour
{
    [SerializeField]
    TextMesh txt;
    [SerializeField]
    TextMesh txtInfo;

    /// <summary>
    /// 0 selects the next-wave label and 1 the next-layer label, as set by ViewType.
    /// </summary>
    int type=0;
    /// <summary>
    /// 0.下一波  1.下一层
    /// </summary>
    /// <param name="t"></param>
    public void ViewType(int t)
    {
        type = t;
        switch (VersionInit.Instance.versionVo.fightWaveTip)
        {
            case VersionEnum.FightWaveTip.old:
                switch (t)
                {
                    case 1:
                        txtInfo.text = Language.Get(44046);
                    break;
                    case 0:
                    default:
                       txtInfo.text = Language.Get(44047);
                    break;
                }
                break;
            case VersionEnum.FightWaveTip.neo:
                txtInfo.text = string.Empty;
                break;
        }
        
    }
    public void View(int num)
    {
        switch (VersionInit.Instance.versionVo.fightWaveTip)
        {
            case VersionEnum.FightWaveTip.old:
            {
                // For these four server types the number is padded with leading spaces, which
                // moves it within the text.
                if(VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.VALREVAN || VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.MELNONIX || VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.TALRELIO || VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.GALDANIA)
                {
                    txt.text = "             " + num.ToString();
                }
                else
                {
                    txt.text = num.ToString();
                }
            }
            break;
            case VersionEnum.FightWaveTip.neo:
            {
                // Any value other than 1 uses the next-wave label.
                switch (type)
                {
                    case 1:
                        txt.text = Language.Get(44046, new string[] { num.ToString() });
                    break;
                    case 0:
                    default:
                        txt.text = Language.Get(44047, new string[] { num.ToString() });
                    break;
                }
            }
            break;
        }
            
    }
}
