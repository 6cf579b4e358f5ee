/*
 * Draws the tower progress bar as a window of nodes around the current layer. Setting CurLayer
 * recomputes each node's label, sprite and font, and the fill amount. SetEffect then moves the
 * highlight effects onto the current node.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 爬塔进度条
/// </summary>
public class TowerProgress : MonoBehaviour {

	[SerializeField] private Sprite[] pointIcon = null;//节点0=已通关  1=待挑战
	[SerializeField] private Font[] fonts = null;//节点0=已通关  1=待挑战
	/// <summary>
	/// SetEffect uses the first two entries.
	/// </summary>
	[SerializeField] private GameObject[] effectObj = null;
	[SerializeField] private UISliderController uiSliderController = null;
	[SerializeField] private Image[] pointImg = null;
	[SerializeField] private Text[] pointTxt = null;
	public int layerMax = 100;  //总层数
	public int layerInterval = 5;//爬塔间隔层数

	private int curLayer = 1;//当前通关层数
	public int CurLayer {
		get { return curLayer; }
		set {
			curLayer = value;
			UpdateUI();
		}
	}

	private void UpdateUI() {
		int len = pointImg.Length; //进度条节点长度
		// Example with five nodes and interval 5: layer 23 gives head 4 and tail 3, so the node
		// ids are 20 to 24. Layers 20 to 22 are shown as passed, 23 as current (node index 3), and
		// the fill is 3 × 0.2 = 0.6.
		int nodeHead = curLayer / layerInterval; //节点头下标
		int nodeTail = curLayer % layerInterval; //节点当前节点下标

		int iCur = 0;
		int nodeID = 0;
		for (int i = 0; i < len; i++) {
			nodeID = nodeHead * layerInterval + i;
			// An exact multiple stays in the previous window, so layer 25 gives ids 21 to 25
			// rather than 25 to 29.
			if (nodeTail == 0) {
				nodeID = (nodeHead - 1) * layerInterval + i + 1;
			}
			//小于5层默认为1-5
			if (curLayer < layerInterval + 1) {
				// Layers 1 to 5 always show labels 1 to 5, with the last reading "5-100".
				pointTxt[i].text = i == len - 1 ? i + 1 + "-100" : (i + 1).ToString();
				nodeID = i + 1;
			}
			//大于100-5层的时候默认最后一层
			else if (curLayer >= layerMax - layerInterval) {
				// Near the top, from layerMax minus layerInterval (95 by default) upward, no node
				// gets the "-100" suffix.
				pointTxt[i].text = i == 0 ? "1-" + nodeID : nodeID.ToString();
			}
			else {//默认显示
				if (i == 0) {
					pointTxt[i].text = "1-" + nodeID;
				}
				else if (i == len - 1) {
					pointTxt[i].text = nodeID + "-100";
				}
				else {
					pointTxt[i].text = nodeID.ToString();
				}
			}


			//设置样式
			pointTxt[i].font = fonts[1];
			if (curLayer > nodeID) {
				//已经通关
				pointImg[i].enabled = true;
				pointImg[i].sprite = pointIcon[0];
				pointTxt[i].font = fonts[0];
			}
			else if (curLayer == nodeID) {
				iCur = i;
				//当前通关
				pointImg[i].enabled = true;
				// At the top layer, the current node is shown as passed. Otherwise its image is
				// hidden, and only the effects mark it.
				if (curLayer == layerMax) { //通关100层
					pointImg[i].sprite = pointIcon[0];
					pointTxt[i].font = fonts[0];
				} else {
					pointImg[i].enabled = false;
					pointImg[i].sprite = pointIcon[1];
				}
				//挑战出现特效
				SetEffect(pointImg[i].transform);
			}
			else {
				//没有通关
				pointImg[i].enabled = false;
			}
		}

		// The fill grows 0.2 per node index and is capped at 1.
		uiSliderController.fillAmount = (iCur * 0.2f) >= 1 ? 1 : iCur * 0.2f;
	}

	private void SetEffect(Transform _transform) {
		int len = 2;
		for (int i = 0; i < len; i++) {
			// At the top layer the first effect is hidden; the second is still placed on the node.
			if (curLayer == layerMax && i == 0) {//是否满级
				effectObj[i].SetActive(false);
			} else {
				effectObj[i].SetActive(true);
				effectObj[i].transform.SetParent(_transform);
				effectObj[i].transform.localPosition = Vector3.zero;
				effectObj[i].transform.localScale = Vector3.one;
			}
		}
	}

}
