/*
 * Shows or hides a guild-fight reminder from the user's red-flag list. Awake keeps one child rect
 * visible, chosen by the serialized tip type. It then subscribes to OnRedNew and applies the
 * current list at once. Each later list update runs SetTip again, and OnDestroy unsubscribes.
 */
using DB;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
// 公会战行动提醒
public class GuildFightTip : MonoBehaviour
{
    [SerializeField] private Text[] txtDown;
    [SerializeField] private RectTransform[] rectT;
    // 提示类型
    [SerializeField] GuildFightTipType guildFightTipType = GuildFightTipType.UP;
    [SerializeField] GuildFightTipType filterType = GuildFightTipType.UP;

    private void Awake()
    {
        // Only the rect whose index equals the tip type's numeric value stays active; the loop
        // runs over txtDown's length, so rectT needs at least that many entries.
        for (int i = 0; i < txtDown.Length; i++)
        {
            rectT[i].gameObject.SetActive(guildFightTipType == (GuildFightTipType)i);
        }
        DataPort.user.GetUser().OnRedNew += OnRedNew;
        SetTip(DataPort.user.GetUser().ListReds);
    }

    void OnRedNew(List<int> obj)
    {
        SetTip(obj);
    }

    private void SetTip(List<int> listInt)
    {
        int up = 28;
        int down = 27;
        Debug.Log("gft:" + up + "#" + (up < listInt.Count ? listInt[up].ToString() : "-") + "  gf:" + down + "#" + (down < listInt.Count ? listInt[down].ToString() : "-"));
        // Index 28 wins over 27: if both are 1, the first message is shown. An index past the end
        // of the list counts as not set.
        if (up < listInt.Count && listInt[up] == 1)
        {
            gameObject.SetActive(true);
            txtDown[(int)guildFightTipType].text = Language.Get(203, null);
        }
        else if (down < listInt.Count && listInt[down] == 1)
        {
            // With only index 27 set, a tip whose filter is UP stays hidden, though its text is
            // still updated.
            if (filterType != GuildFightTipType.UP)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
            txtDown[(int)guildFightTipType].text = Language.Get(204, null);
        }
        else
        {
            // Hiding the object doesn't unsubscribe it, so a later OnRedNew can show it again.
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        DataPort.user.GetUser().OnRedNew -= OnRedNew;
    }
}
