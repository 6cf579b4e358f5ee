/*
 * Builds a general result screen from three parts: a tip, a content block and a button row, each
 * cloned from the fight/ui bundle, parented here and initialised with the same result data. The
 * win flag picks the tip and content prefabs, while the buttons always use FRBtnConnent. Reset and
 * Close forward to all three in the same order, after and before the base call respectively.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightResultCommon : FRBase
{
   /// <summary>
   /// Protected so subclasses such as the tower screen can reach the parts.
   /// </summary>
   protected FRTip tip;
   protected FRContent content;
   protected FRBtn btns;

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

      if (_vo.win)
         obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentCommon");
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
