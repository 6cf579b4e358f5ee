/*
 * Lays out the row of daily activity chests and the player's activity points. It sorts the
 * activity table by sort, then hands each chest its entry, its claim status and the span from the
 * previous threshold. It also shows the daily refresh time. It redraws on every user or
 * chest-status change, subscribing in Start and unsubscribing in OnDestroy.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class DayMissionCell : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI txt_lively;

    [SerializeField]
    private DayMissionBox[] boxs;


    [SerializeField]
    private TMPro.TextMeshProUGUI txtRefreshTime;

    private List<Base_mission_lively> baseList;
    private int livelyUserNum;

    private Base_balance baseBalance;
    private string[] refreshTime;
	void Start ()
    {
        DataPort.user.onValueChanged += changeUserValue;
        DataPort.missionDaily.onValueChangedBox += changeValue;

        baseBalance = DataPort.func.ListBaseBalance.Find(d => { return d.key.Equals("DayMission"); });
        // Refresh times come from the "DayMission" balance entry as a comma-separated list; only
        // the first is shown.
        refreshTime = baseBalance.T.ToArray(',', true, true);
        updataUI();
    }

    private void changeUserValue(User obj) {
        updataUI();
    }
    private void changeValue(User_mission_box obj) {
        updataUI();
    }

    private void updataUI() {
        livelyUserNum = DataPort.user.data.lively;
        txt_lively.text = livelyUserNum.ToString();

        // Sorting is in place, and baseList keeps a reference to this same list, so later sorts
        // also reorder baseList.
        DataPort.missionDaily.ListBaseMissionLively.Sort((x,y) => { return x.sort.CompareTo(y.sort); });
        if (baseList == null)
        {
            baseList = DataPort.missionDaily.ListBaseMissionLively;
        }
            Base_mission_lively vo;
            // The table and the status array need at least as many entries as there are chests.
            // Thresholds 20, 50, 100 give spans 20, 30, 50.
            for (int i = 0; i < boxs.Length; i++)
        {
            vo = baseList[i];
            if (i == 0)
            {
                boxs[i].setData(vo, DataPort.missionDaily.box.status[i], vo.lively);
            }
            else
        {
            boxs[i].setData(vo, DataPort.missionDaily.box.status[i], vo.lively - baseList[i - 1].lively);
        }
        }
        // A stored time such as "5.00" is shown as "5:00".
        txtRefreshTime.text = Language.Get(11005, new string[] { refreshTime[0].Replace('.',':') });
    }

    void OnDestroy()
    {
        DataPort.user.onValueChanged -= changeUserValue;
        DataPort.missionDaily.onValueChangedBox -= changeValue;
    }
}
