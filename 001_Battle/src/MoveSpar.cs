/*
 * Moves this object with iTween in local coordinates. moveGetSpar flies it to a target in 1.5
 * seconds and destroys it at the end. moveTo places it at a start point, waits delayTimer, tweens
 * it to the end point over time seconds, then calls the stored callback and keeps the object.
 */
using System.Collections;
using UnityEngine;

public class MoveSpar : MonoBehaviour {

    public void moveGetSpar(float moveX,float moveY)
    {
        gameObject.SetActive(true);
        Hashtable colorHash = new Hashtable();
        colorHash = new Hashtable();
        colorHash.Add("time", 1.5f);
        colorHash.Add("islocal", true);//使用是世界坐标还是localpositon值
        colorHash.Add("x", moveX);//移动到x
        colorHash.Add("y", moveY);
        colorHash.Add("oncomplete", "TweenEnd");
        iTween.MoveTo(gameObject, colorHash);
    }
    //自己写个接口快速支持本框架
    System.Action CB;
    public void moveTo(Vector2 startXY, Vector2 endXY, float time, float delayTimer,System.Action _CB) {
        // Only the latest callback is kept, so a second moveTo before the first finishes replaces
        // it.
        CB= _CB;
        gameObject.SetActive(true);
        // The two-argument Vector3 sets z to 0.
        this.transform.localPosition = new Vector3(startXY.x, startXY.y);
        Hashtable colorHash = new Hashtable();
        colorHash = new Hashtable();
        colorHash.Add("delay", delayTimer);
        colorHash.Add("time", time);
        colorHash.Add("islocal", true);//使用是世界坐标还是localpositon值
        colorHash.Add("x", endXY.x);//移动到x
        colorHash.Add("y", endXY.y);//移动到y
        colorHash.Add("oncomplete", "moveToEnd");
        iTween.MoveTo(gameObject, colorHash);
    }
    void moveToEnd() {
        if (CB != null) {
            CB();
        }
        
    }
    void TweenEnd()
    {
        GameObject.Destroy(gameObject);
    }
}
//通过这种方式可以在预制体间传递动画+回调方法的方式传递UI新建简单动画控制器。
