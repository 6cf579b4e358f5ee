/*
 * Shows an optional parent object and plays a named animator state; playComplete hides that parent
 * again.
 */
using UnityEngine;

public class NpcAnimation : MonoBehaviour {

    [SerializeField]
    GameObject parentObj=null;

    [SerializeField]
	Animator animation=null;

    [SerializeField]
    string playName = "";

    //开始播放
    public void startAction()
    {
        if(parentObj!=null){
            parentObj.SetActive(true);
        }
        // The animator must be assigned, although parentObj is optional.
        animation.PlayInFixedTime(playName);
    }


    //结束播放
    public void playComplete()
    {
        if(parentObj!=null){
            parentObj.SetActive(false);
        }
    }
}
