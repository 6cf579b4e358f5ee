/*
 * Shows one ranking row: the rank with a trailing dot (3 becomes "3."), the name, the play count
 * through entry 23153, and "X" plus today's award.
 */
using UnityEngine;
using UnityEngine.UI;


    public class GameGuessListCell : UIViewController<GameGuessListCellVo>
    {
        [SerializeField]
        private Text txt_No;

        [SerializeField]
        private Text txt_name;

        [SerializeField]
        private Text txt_time;

        [SerializeField]
        private Text txt_award;


        public override void UpdateUI()
        {
            base.UpdateUI();

            txt_No.text = Data.playerNo + ".";
            txt_name.text = Data.name;
            txt_time.text = Language.Get(23153, new string[] { Data.time.ToString() }, '#');
            txt_award.text = "X" + Data.awards;
        }
    }
