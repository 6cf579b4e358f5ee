/*
 * Button part of a result screen; it only keeps the result data and a link to its owning screen.
 */
using UnityEngine;
public class FRBtn : MonoBehaviour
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
