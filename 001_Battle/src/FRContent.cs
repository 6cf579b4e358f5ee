/*
 * Content part of a result screen, a base whose Init and Reset only store the result data.
 */
using UnityEngine;

public class FRContent : MonoBehaviour
{
   public FRBase frBase;
   protected FightEndVo vo;
   public virtual void Init(FightEndVo _vo)
   {
      vo = _vo;
   }
   public virtual void Reset(FightEndVo _vo)
   {
      vo = _vo;
   }
   public virtual void Close()
   {

   }
}
