/*
 * Builds the ladder result screen: Init creates a tip, a content block and a button row from the
 * fight/ui bundle under this object, giving each a link back here and the result data. A win uses
 * FRTipWin with FRContentLadder; a loss uses FRTipLost with FRContentLost.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightResultLadder : FRBase
{
   private FRTip tip;
   private FRContent content;
   private FRBtn btns;
   public static string[] resources
   {
      get { return new string[] { "fight/ui" }; }
   }

   public override void Init(FightEndVo _vo)
   {
      base.Init(_vo);

      GameObject obj;
      if (_vo.win)
         obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRTipWin");
      else
         obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRTipLost");
      tip = Instantiate(obj).GetComponent<FRTip>();
      tip.transform.SetParent(this.transform, false);
      tip.frBase = this;
      tip.Init(_vo);

      if(_vo.win)
         obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentLadder");
      else
         obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentLost");
      content = Instantiate(obj).GetComponent<FRContent>();
      content.transform.SetParent(this.transform, false);
      content.frBase = this;
      content.Init(_vo);

      obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRBtnConnent");
      btns = Instantiate(obj).GetComponent<FRBtn>();
      btns.transform.SetParent(this.transform, false);
      btns.frBase = this;
      btns.Init(_vo);
   }
   /// <summary>
   /// Sends new data to the base and then to each part; the prefabs chosen at Init stay in place
   /// even if the win flag has changed since.
   /// </summary>
   public override void Reset(FightEndVo _vo)
   {
      base.Reset(_vo);
      tip.Reset(_vo);
      content.Reset(_vo);
      btns.Reset(_vo);
   }

   public override void Close()
   {
      tip.Close();
      content.Close();
      btns.Close();
      base.Close();
   }
}
