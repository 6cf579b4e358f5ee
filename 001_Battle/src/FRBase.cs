/*
 * Base for a fight-end result screen; Init and Reset only store the result data and Close is
 * empty, leaving behaviour to subclasses.
 */
using UnityEngine;
public class FRBase : MonoBehaviour
{
   [HideInInspector]
   public FRBtn ftBtn;
   [HideInInspector]
   public FRContent ftContent;
   [HideInInspector]
   public FRTip ftTip;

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
