/*
 * Extends the common result screen with an FRBtnTower button set, created only when
 * TowerPanel.isNextAuto is true at Init; after a won fight, Reset hides the common buttons in
 * favour of that set.
 */
using UnityEngine;

public class FightResultTower : FightResultCommon
{
   private FRBtnTower frBtnTower;
   public FightResultTower()
   {
      
   }
   private bool next;
   public override void Init(FightEndVo _vo)
   {
      // Kept from before base.Init so later Resets follow the flag as Init saw it.
      next = TowerPanel.isNextAuto;
      base.Init(_vo);
      if (next)
      {
         GameObject obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRBtnTower");
         frBtnTower = Instantiate(obj).GetComponent<FRBtnTower>();
         frBtnTower.transform.SetParent(this.transform, false);
         frBtnTower.Init(_vo);
         frBtnTower.onCancel = OnCancel;
         frBtnTower.onNextTower = OnNextTower;
      }
   }
   
   public override void Reset(FightEndVo _vo)
   {
      base.Reset(_vo);
      if (next && _vo.win)
      {
         btns.gameObject.SetActive(false);
         frBtnTower.Reset(_vo);
      }
   }

   private void OnCancel()
   {
      btns.gameObject.SetActive(true);
   }

   private void OnNextTower()
   {
      frBtnTower.gameObject.SetActive(false);
      btns.gameObject.SetActive(true);
      // If the tower cannot fight again, the common buttons handle NextTower, which needs btns to
      // be an FRBtnCommon.
      if (DataPort.tower.CanFight(null, true)) DataPort.tower.Fight(null);
      else (btns as FRBtnCommon).OnClick(ResultBtnState.NextTower);
   }
}
