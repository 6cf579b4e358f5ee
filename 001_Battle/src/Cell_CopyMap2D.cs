/*
 * Shows one chapter node on a 2D copy map: the chapter name, a lock mark when the player has no
 * User_copy record for the copy, and a star-box marker. Before Start, SetData only stores the copy
 * and click callback and leaves drawing to Start; afterwards it redraws at once. The copy must be
 * set before Start, since UpdateUI reads data.
 */
using UnityEngine;
using System;
using M;
using UnityEngine.UI;

public class Cell_CopyMap2D : MonoBehaviour {

	[SerializeField]
	private GameObject objBar;

	[SerializeField]
	private GameObject objLock;

	[SerializeField]
	private TMPro.TextMeshProUGUI txtName;

    [SerializeField]
    private Cell_CopyBoxTip box;

    private int copyType;

	Action<GameObject,Base_copy> onClickBack;

	//data
	Base_copy data;

	private bool isAwake = true;

	// Use this for initialization
	void Start () {
        isAwake = false;
		UpdateUI ();
	}

    public void SetData(Base_copy _copy ,Action<GameObject,Base_copy> _onClickBack){
		this.onClickBack = _onClickBack;
		this.data = _copy;
        if (isAwake) {
            return;
        }
		UpdateUI ();
	}

    private void UpdateUI()
    {
        copyType = data.type;
        txtName.text = data.chapterName;
        box.updataUI(copyType , data.part);
        User_copy userCopy = DataPort.copy.GetCopyBuyID(data.id);
        if (userCopy == null)
        {
            objLock.gameObject.SetActive(true);
        }
        else
        {
            objLock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Showing lets the box decide its own visibility again, so it may still stay hidden.
    /// </summary>
    public void SetShowBox(bool isShow) {
        if(isShow) {
            box.updataUI(copyType , data.part);
        } else {
            this.box.gameObject.SetActive(false);
        }
        
    }

    public void OnClickBtn()
    {
        if (onClickBack != null)
        {
            onClickBack(this.gameObject, this.data);
        }
    }

    public Transform TipImgTransform
    {
        get
        {
            return objBar.transform;
        }
    }
}
