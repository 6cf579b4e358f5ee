/*
 * Shows one guild member's guild fight standing: name, personal score, fight record, rank, a
 * rank-1 backdrop that turns grey when the fight was not won, and one pet icon read from JsonData.
 * On rows from the user's own side, a thumbs-up button appears for every member except the user,
 * and it is disabled when the VIP thumbs allowance is used up or the user's uid is already in that
 * member's thumbs list. setData caches the VIP record on its first call and redraws at once.
 * onClickGood repeats the checks with a fresh VIP lookup, then sends the GuildFight.thumbs request
 * and reopens the list when it succeeds.
 */
using GuildFightUI;
using LitJson;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    /// <summary>
    /// 军团系统 -- 队伍展示列表单元
    /// </summary>
    public class GuildFightMenberShowCell : MonoBehaviour
    {
        [SerializeField]
        private GameObject bgBlue;
        [SerializeField]
        private GameObject bgRed;
        [SerializeField]
        private Text txtName;
        [SerializeField]
        private Text txtFightNum;
        [SerializeField]
        private TMPro.TextMeshProUGUI txtRank;
        [SerializeField]
        private Text txtScore;

        [SerializeField]
        private GuildFightPetCell iconParent;

        [SerializeField]
        private Image imgRankBG; 

        [SerializeField]
        private Transform goodBtn;

        private User_guild_member data;
        private bool isMy;
        private int rank;
        private bool isWin;
        /// <summary>
        /// Looked up only on the first setData call and reused on later ones.
        /// </summary>
        private Base_vip vip;
        private JsonData iconData;

        void Start()
        {

        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_isMy">是否当前用戶</param>
        public void setData(User_guild_member _data, bool _isMy, int _rank, bool _isWin, JsonData _iconData)
        {
            isWin = _isWin;
            data = _data;
            isMy = _isMy;
            rank = _rank;
            iconData = _iconData;
            if (vip == null) vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            updataUI();
        }

        private void updataUI()
        {
            if (data == null) return;
            if (isMy) //如果是当前用戶
            {
                // The user's own row never shows the thumbs-up button.
                if (data.uid == DataPort.user.data.uid)
                {
                    goodBtn.SetLocalScaleX(0);
                }
                else
                {
                    goodBtn.SetLocalScaleX(1);
                    // The button is disabled once the user's member num reaches the VIP thumbs
                    // value, e.g. thumbs 3 and num 3 disable it while num 2 leaves it enabled.
                    if (vip.thumbs <= DataPort.guild.GetMyMember().num)//点赞限制
                    {
                        Func.SetGrey(goodBtn.gameObject, true);
                        goodBtn.GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        // thumbs holds the comma-separated uids of everyone who has already liked
                        // this member, and the user's uid is compared as a string.
                        string[] beGood = data.thumbs.ToArray(',',true,true);
                        if (beGood.Contains(DataPort.user.data.uid.ToString()))
                        {
                            Func.SetGrey(goodBtn.gameObject, true);
                            goodBtn.GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            Func.SetGrey(goodBtn.gameObject, false);
                            goodBtn.GetComponent<Button>().interactable = true;
                        }
                    }
                }

                // Own-side rows use the blue backdrop and other rows the red one.
                bgRed.transform.SetLocalScaleX(0);
                bgBlue.transform.SetLocalScaleX(1);
            }
            else
            {
                goodBtn.SetLocalScaleX(0);
                bgRed.transform.SetLocalScaleX(1);
                bgBlue.transform.SetLocalScaleX(0);
            }
            txtName.text = data.name;
            txtScore.text = Language.Get(23231) + "\n" + data.scoreShow;//个人得分
            // Commas in the score string are shown as slashes, e.g. "5,2" becomes "5/2".
            txtFightNum.text = data.score.Replace(",","/");
            txtRank.text = rank.ToString();

            // Only rank 1 shows the backdrop, greyed when isWin is false.
            if (rank == 1)
            {
                imgRankBG.transform.SetLocalScaleX(1);
                Func.SetGrey(imgRankBG.gameObject, !isWin, true);
            }
            else
            {
                imgRankBG.transform.SetLocalScaleX(0);
            }

            // iconData must hold pid, lv and grow entries whose text parses as integers.
            iconParent.setData(int.Parse(iconData["pid"].ToString()),
                int.Parse(iconData["lv"].ToString()),
                int.Parse(iconData["grow"].ToString()));
        }

        //点赞
        public void onClickGood()
        {
            // The same checks as in updataUI are made again here, this time with a VIP record read
            // fresh on each click.
            if (data.uid==DataPort.user.data.uid)
            {
                DataPort.tip.ViewSys(Language.Get(23232));//您不能给自己点赞
                return;
            }
            Base_vip tempVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            if (tempVip.thumbs<=DataPort.guild.GetMyMember().num)
            {
                DataPort.tip.ViewSys(Language.Get(23233));//您没有足够的点赞次数
                return;
            }
            JsonData jd = new JsonData();
            // The request sends the target member's uid as eid.
            jd["eid"] =data.uid;
            SocketController.api("GuildFight.thumbs", jd, (jb) =>
              {
                  DataPort.tip.ViewSys(Language.Get(23234));//点赞成功
                  // After the success tip, toOpen is called on the list instance.
                  GuildFightList.instance.toOpen();
                  return;

              }, true);
        }
    }
}
