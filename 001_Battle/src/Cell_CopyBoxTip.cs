/*
 * Shows a chapter's star-box marker only when the chapter is open as a main chapter and
 * CopyBox.HasGetStarBox holds. It listens to DataPort.starBox changes from Awake until OnDestroy
 * and redraws with the chapter and copy type last passed to updataUI.
 */
using UnityEngine;
using M;
using UnityEngine.UI;

public class Cell_CopyBoxTip : MonoBehaviour {

    private int chapter;
    private int copyType = Base_copy.TYPE_MAIN;

	void Awake () {
        DataPort.starBox.onValueChange += changeValue;
	}

    private void changeValue(User_star_box obj)
    {
        updataUI(copyType,chapter);
    }

    public void updataUI(int _copyType, int _chapter)
    {
        chapter = _chapter;
        copyType = _copyType;
        if (!DataPort.copy.isOpenChapterID(chapter, Base_copy.TYPE_MAIN)){
            this.gameObject.SetActive(false);
            return;
        }
        if(CopyBox.HasGetStarBox(chapter , copyType)){
            this.gameObject.SetActive(true);
        }else{
            this.gameObject.SetActive(false);
        }

    }

    private void OnDestroy()
    {
        DataPort.starBox.onValueChange -= changeValue;
    }
}
