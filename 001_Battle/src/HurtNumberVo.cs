/*
 * Describes one floating number popup, and the constructor fills every field except index and
 * size, which keep 0 and 0.5.
 */
using UnityEngine;

//数值飘字
public class HurtNumberVo{
	 public string hurt;
     public Vector3 postion;
     public GameInfo.HurtType hitType;
     public bool recover;
     public int index;
     public float size = 0.5f;

     /// <summary>
     /// The only constructor always sets roleType, so this default never survives construction.
     /// </summary>
     public string roleType = "enemy";

     public float hight;

     public HurtNumberVo(string _hurt, Vector3 _p, string rtype, GameInfo.HurtType _hitType, bool _recover,float _hight){
        hurt = _hurt;
        postion = _p;
        roleType = rtype;
        hitType = _hitType;
        recover = _recover;
        hight = _hight;
    }
}
