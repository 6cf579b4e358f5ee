/*
 * Shows one daily activity reward chest: its threshold, a progress bar for the span leading to it,
 * a claimed state, and an idle or bouncing animation chosen by whether the player's activity
 * points reach the threshold. A parent passes in the row data, the claim status and the span
 * through setData, which redraws at once. OnEnable replays the matching animation when the object
 * is shown again, using the same rule as updataUI. Clicking a chest that is claimed or out of
 * reach previews its rewards, while a reachable one sends a claim request whose reply shows the
 * rewards and refreshes red-dot state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class DayMissionBox : MonoBehaviour {
    [SerializeField]
    private TMPro.TextMeshProUGUI txt_lively;

    [SerializeField]
    private Image boxImg;

    [SerializeField]
    private Animator boxAnim;

    [SerializeField]
    private GameObject boxIsGet;

    [SerializeField]
    private UISliderController slide;

    [SerializeField]
    private Sprite[] sprites;


    /// <summary>
    /// Width of the activity span this chest covers, from the previous chest's threshold to its
    /// own; used as the progress bar denominator.
    /// </summary>
    private int maxV;

    private bool isGet;

    private Base_mission_lively vo;

    void Start()
    {
    }

    private void OnEnable() {
        if (vo == null) {
            return;
        }
        if (isGet) {
            boxAnim.PlayInFixedTime("Rbx_normal", 0, 0);
        }
        else {
            if (DataPort.user.data.lively >= vo.lively)
            {
                boxAnim.PlayInFixedTime("Rbx_jump", 0, 0);
            }
            else {
                boxAnim.PlayInFixedTime("Rbx_normal", 0, 0);
            }
        }
    }

    public void setData(Base_mission_lively _vo, string _status,int _Max) {
        vo = _vo;
        // Status "1" means already claimed; any other string counts as unclaimed.
        isGet = _status.Equals("1");
        maxV = _Max;
        updataUI();
    }

    private void updataUI() {
        if (vo == null) {
            return;
        }
        boxIsGet.gameObject.SetActive(isGet);
        Func.SetGrey(boxImg.gameObject, isGet);
        if (isGet)
        {
            boxAnim.PlayInFixedTime("Rbx_normal", 0, 0);
            boxImg.sprite = sprites[1];
        }
        else {
            if (DataPort.user.data.lively >= vo.lively)
            {
                boxAnim.PlayInFixedTime("Rbx_jump", 0, 0);
                boxImg.sprite = sprites[0];
            }
            else
            {
                boxAnim.PlayInFixedTime("Rbx_normal", 0, 0);
                boxImg.sprite = sprites[0];
            }
        }
        txt_lively.text = vo.lively.ToString();
        // Fill is the share of the span already covered, clamped to 0..1. Example: thresholds 20
        // and 50 give maxV 30 for the second chest; with 35 points, (35 - 20) / 30 = 0.5.
        float v = (DataPort.user.data.lively - (vo.lively - maxV)) /(float) maxV;
        if (v < 0) {
            v = 0;
        } else if (v > 1) {
            v = 1;
        }
        slide.fillAmount = v;
    }

    public void onClickBox(int index) {
        // A claimed or unreachable chest only previews its rewards, with the current points in red
        // against the threshold.
        if (isGet || DataPort.user.data.lively < vo.lively)
        {
            TipAwardBox.Show(vo.award, Language.Get(11023) + "\n" + Language.Get(11024) + "<color=#ff0000>" + DataPort.user.data.lively + "</color>/" + vo.lively);
            return;
        }

        JsonData data = new JsonData();
        data["sort"] = vo.sort;
        SocketController.api("Mission.GetLivelyAward", data, callback, true);
    }

    private void callback(JsonData obj) {
        if (obj != null && obj.Keys.Contains("addWards")) {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
        // Both red-dot entries are refreshed whether or not the reply carried rewards.
        DataPort.redMessage.UpdateMessageByName("mission/today");
        DataPort.redMessage.UpdateMessageByName("mission");
    }

    void OnDestroy()
    {
    }
}
