/*
 * Fills one row of the guild fight ranking from a RankCellVo: the rank number, a backdrop sprite
 * chosen by rank, and the guild's name, level, server, wins, losses, total wins, score and icon.
 * When the VO carries no guild data, placeholder text and zero counts are shown instead.
 */
using GuildFightUI;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    /// <summary>
    /// 军团系统 -- 排行Item
    /// </summary>
    public class GuildFightRankCell : MonoBehaviour
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI txtRank;
        [SerializeField]
        private Sprite[] rankBGs;
        [SerializeField]
        private Image imgBG;
        [SerializeField]
        private Guild_IconCell iconCell;

        [SerializeField]
        private Text txtName;
        [SerializeField]
        private Text txtLvAndServer;
        [SerializeField]
        private Text txtWin;
        [SerializeField]
        private Text txtLose;
        [SerializeField]
        private Text txtWin2;
        [SerializeField]
        private Text txt_score;

        private RankCellVo data;
        private int rank;

        void Start()
        {

        }

        public void setData(RankCellVo _data)
        {
            rank = _data.rank;
            data = _data;
            updateUI();
        }

        private void updateUI()
        {
            // Ranks 1 to 3 use sprites 0 to 2, e.g. rank 2 uses rankBGs[1], and every other rank,
            // including 0 and -1, uses the last sprite.
            if (rank > 0 && rank <= 3)
            {
                imgBG.sprite = rankBGs[rank - 1];
            }
            else
            {
                imgBG.sprite = rankBGs[rankBGs.Length - 1];
            }
            // A rank of -1 is shown as "0".
            if (rank==-1)
            {
                txtRank.text = "0";
            }
            else
            {
                txtRank.text = rank.ToString();
            }

            if (data.data != null)
            {
                txtName.text = data.data.name;
                // The level is filled into template 23235, followed by a space and the server
                // name.
                txtLvAndServer.text = Language.Get(23235, new string[] { data.data.lv.ToString() }) + " " + data.data.sname;
                txtWin.text = data.data.win.ToString();
                txtLose.text = data.data.fail.ToString();
                txtWin2.text = data.data.allwin.ToString();
                txt_score.text = data.data.score.ToString();
                iconCell.setData(data.data.iconid);
            }
            else
            {//没有人拿第一
                // With no guild data, template 23236 stands in for the name, all counts read "0",
                // and icon id 1 is shown.
                txtName.text = Language.Get(23236);
                txtLvAndServer.text = string.Empty;
                txtWin.text = "0";
                txtLose.text = "0";
                txtWin2.text = "0";
                txt_score.text = "0";
                iconCell.setData(1);
            }
        }
    }
}
