/*
 * Carries fight results to the result screens. FightEndVo holds the win flag and star;
 * FightEndCommonVo adds experience, awards and two flags; the ladder and boss types add rank,
 * honor, spar or point fields, with curRank and the world-boss-help curPoint defaulting to -1.
 * SliderVo holds a slider's current and max values, and BtnData ties a button to its state and
 * grey flag.
 */
using UnityEngine.UI;


public class FightEndVo
{
   public bool win;

   /// -1 无星，0 - 3 ,-2 测试。
   public int star = -1;
}

public class FightEndCommonVo : FightEndVo
{
   public int lastExpSum = -1;
   public int curExpSum;
   public int expGet;
   public string awards;
   public bool tipSkillNum;
   
   public bool IsDespair;
}

public class FightEndLadderVo : FightEndCommonVo
{
   public int honor;
   public int spar;
   public int bestRank;
   public int curRank = -1;
}

public class FightEndBossGuildVo : FightEndCommonVo
{
   public string curPoint;
   public bool kickout;
   public int curRank = -1;
}

public class FightEndBossWorldHelpVo : FightEndCommonVo
{
   public string curPoint = "-1";
}

public class SliderVo
{
   public float cur;
   public float max;
   public int curSlider;
}

public class BtnData
{
   public Button btn;
   public ResultBtnState state;
   public bool grey;
   public BtnData(Button btn, ResultBtnState state,  bool grey)
   {
      this.btn = btn;
      this.state = state;
      this.grey = grey;
   }
}
