/*
 * Draws one layer button: a selection highlight from vo.isSelect and an open effect when the layer
 * has user data. setData stores the VO and a click callback, and onClick passes the VO to that
 * callback unless the layer is already selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace TowerD {
    public class TowerD_LayerCell : MonoBehaviour {

        [SerializeField]
        private GameObject openEff;
        [SerializeField]
        private GameObject select;

        private TowerD_LayerVO vo;

        private Action<TowerD_LayerVO> onClickCB;

        private void Start() {

        }

        public TowerD_LayerVO getVO() {
            return vo;
        }

        public void setData(TowerD_LayerVO _vo, Action<TowerD_LayerVO> _onClick) {
            onClickCB = _onClick;
            vo = _vo;
            updateUI();
        }

        private void updateUI() {
            // A null VO hides both highlights.
            if (vo == null) {
                select.gameObject.SetActive(false);
                openEff.gameObject.SetActive(false);
                return;
            }
            select.gameObject.SetActive(vo.isSelect);
            openEff.gameObject.SetActive(vo.dataUser != null);
        }

        public void onClick() {
            // Clicking an already selected layer does nothing, so the callback only fires when the
            // selection changes.
            if (vo.isSelect) return;
            if (onClickCB != null) {
                onClickCB(vo);
            }
        }
    }
}
