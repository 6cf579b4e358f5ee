/*
 * Fills one row of the tower ranking list from a ranking record: name, level, fight power, highest
 * layer and a box count looked up by rank. Ranks 1 to 3 get their own rank icon and background
 * from the sprite arrays. Any other rank hides that icon, shows the alternative image and the
 * numeric rank text, and uses the fourth background.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace TowerUI
{
    public class TowerRankingCell : MonoBehaviour
    {
        [SerializeField]
        private Image rankImg;
        [SerializeField]
        private Image rankImg1;
        [SerializeField]
        private Image rankBgImg;
        [SerializeField]
        private Text txtName;
        [SerializeField]
        private Text txtLv;
        [SerializeField]
        private Text txtFight;
        [SerializeField]
        private TextMeshProUGUI txtNum;//排名
        [SerializeField]
        private TextMeshProUGUI txtBoxNum;//宝箱
        [SerializeField]
        private Text txtLayer;
        [SerializeField]
        private Sprite[] spRanks;
        [SerializeField]
        private Sprite[] spBgs;

        private RankingVo data;

        public void SetData(RankingVo _data)
        {
            data = _data;

            // Activates the row on each call, so a row that was hidden earlier appears again when
            // its data is set.
            gameObject.SetActive(true);

            txtName.text = data.name;
            txtLv.text = Language.Get(47)+data.lv.ToString();
            txtFight.text = Language.Get(48) + data.fight;
            txtNum.text = data.rank.ToString();

            // The box count comes from the ranking table row that TipTowerRanking.instance matches
            // to this rank; when there is no match, the count shows 0.
            Base_towerRanking bd= TipTowerRanking.instance.getLayerBuyRankVO(data.rank);
            if (bd != null)
            {
                txtBoxNum.text = bd.box.ToString();
            }
            else
            {
                txtBoxNum.text = "0";
            }
            
            txtLayer.text = data.maxLayer + Language.Get(27036);

            // These are the defaults for the top-three case, and the default branch reverses all
            // three. spRanks needs three entries and spBgs needs four.
            rankImg.gameObject.SetActive(true);
            rankImg1.gameObject.SetActive(false);
            txtNum.gameObject.SetActive(false);
            switch (data.rank)
            {
                case 1:
                    rankImg.sprite = spRanks[0];
                    rankBgImg.sprite = spBgs[0];
                    // Resizes the rank icon to the native size of the chosen sprite.
                    rankImg.SetNativeSize();
                    break;
                case 2:
                    rankImg.sprite = spRanks[1];
                    rankBgImg.sprite = spBgs[1];
                    rankImg.SetNativeSize();
                    break;
                case 3:
                    rankImg.sprite = spRanks[2];
                    rankBgImg.sprite = spBgs[2];
                    rankImg.SetNativeSize();
                    break;
                default:
                    // For ranks above 3, or any other value such as 0, the rank is shown as a
                    // number in txtNum instead of an icon.
                    rankImg.gameObject.SetActive(false);
                    rankImg1.gameObject.SetActive(true);
                    txtNum.gameObject.SetActive(true);
                    rankBgImg.sprite = spBgs[3];
                    break;
            }
        }

        void OnDestroy()
        {
        }
    }
}
