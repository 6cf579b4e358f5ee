/*
 * Draws one stage entry: a normal or selected background, a "part-layer" label, and earned and
 * free star rows taken from the stage's base and user data. Clicks on an entry that is not
 * selected are passed to TowerDespair.instance.eventClickPass.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TowerD {
    public class TowerD_PassCell : MonoBehaviour {
        [SerializeField]
        private GameObject bgNormal;
        [SerializeField]
        private GameObject bgSelect;
        [SerializeField]
        private GameObject[] stars;
        [SerializeField]
        private GameObject[] starFrees;
        [SerializeField]
        private Text txtName;

        private TowerD_PassVO vo;

        private void Start() {

        }

        public void setData(TowerD_PassVO _vo) {
            vo = _vo;
            updateUI();
        }

        private void updateUI() {
            if (vo == null) {
                return;
            }
            // Both backgrounds are kept active, and the selected one is chosen by scaling X
            // between 0 and 1.
            if (!bgNormal.gameObject.activeSelf) bgNormal.gameObject.SetActive(true);
            if (!bgSelect.gameObject.activeSelf) bgSelect.gameObject.SetActive(true);
            if (vo.isSelect) {
                bgNormal.transform.SetLocalScaleX(0);
                bgSelect.transform.SetLocalScaleX(1);
            } else {
                bgNormal.transform.SetLocalScaleX(1);
                bgSelect.transform.SetLocalScaleX(0);
            }
            // For example, part 2 and layer 5 show as "2-5".
            txtName.text = vo.dataBase.part + "-" + vo.dataBase.layer;
            if (vo.dataUser == null) {
                setStarNum(vo.dataBase.num);
                setStarNum(vo.dataBase.free);
            } else {
                setStarNum(vo.dataUser.num);
                // skipNum is base stars minus earned stars. The free stars shown are free -
                // skipNum, with a floor of zero. For example, num 3, earned 2 and free 2 give
                // skipNum 1 and one free star.
                var skipNum = vo.dataBase.num - vo.dataUser.num;
                if (skipNum >= vo.dataBase.free) {
                    setStarFreeNum(0);
                } else {
                    var num = vo.dataBase.free - skipNum;
                    setStarFreeNum(num);
                }
            }
        }

        private void setStarNum(int num) {
            if (num == 0) {
                for (int i = 0; i < stars.Length; i++) {
                    stars[i].gameObject.SetActive(false);
                }
                return;
            }
            int j = num;
            // Stars light from the end of the array backward. For example, num 2 with three stars
            // lights indices 2 and 1, and index 0 stays off.
            for (var i = stars.Length - 1; i >= 0; i--) {
                if (j-- > 0) {
                    stars[i].gameObject.SetActive(true);
                } else {
                    stars[i].gameObject.SetActive(false);
                }
            }
        }
        private void setStarFreeNum(int num) {
            for (int i = 0; i < starFrees.Length; i++) {
                starFrees[i].gameObject.SetActive(false);
            }
            // Starts from index free - 1 and counts down, lighting num entries; free must not be
            // larger than starFrees.Length.
            int totalnum = vo.dataBase.free;
            int j = num;
            for (var i = totalnum - 1; i >= 0; i--) {
                if (j-- > 0) {
                    starFrees[i].gameObject.SetActive(true);
                }
            }
        }

        public void onClick() {
            if (vo.isSelect) return;//如果被选择 不处理
            if (TowerDespair.instance.eventClickPass != null) {
                TowerDespair.instance.eventClickPass(vo);
            }
        }
    }
}
