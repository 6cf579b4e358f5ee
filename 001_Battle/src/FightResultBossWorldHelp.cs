/*
 * Builds the result screen for the world boss help mode. Init loads FRContentBossWorldHelp and the
 * shared FRBtnConnent buttons from fight/ui, places both under this object, links them back and
 * runs their Init with the same data. Reset forwards new data to both, and Close closes them
 * before the base, so Init must come first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightResultBossWorldHelp : FRBase
{
   private FRContent content;
   private FRBtn btns;
   public static string[] resources
   {
      get { return new string[] { "fight/ui" }; }
   }

   public override void Init(FightEndVo _vo)
   {
      base.Init(_vo);

      GameObject obj = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentBossWorldHelp");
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
      content.Reset(_vo);
      btns.Reset(_vo);
   }

   public override void Close()
   {
      content.Close();
      btns.Close();
      base.Close();
   }
}
