/*
 * Shows this object, moves it with iTween to the given local x and y over 1.5 seconds, and
 * destroys it through TweenEnd when the move completes.
 */
using System.Collections;
using UnityEngine;

public class MoveGold : MonoBehaviour {

	
    public void moveGetGold(float moveX, float moveY)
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

    public void TweenEnd()
    {
        GameObject.Destroy(gameObject);
    }
}
