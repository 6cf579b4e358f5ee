/*
 * Decides once per fight whether a hint panel appears before combat, and shows it. getView picks a
 * BoarTipType from the fight mode and the copy's condition text. Init loads and instantiates the
 * boarTip prefab only for a non-Null type, and InitData fills the title and body from language
 * keys. The static IsFightStart flag is false when no panel is shown and true once one is up.
 * FightStart clears the flag and destroys the panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class BoarUITip : MonoBehaviour
{
    /// <summary>
    /// Static, so it carries over between fights; each Init call sets it again.
    /// </summary>
    public static bool IsFightStart = true;
    
    [SerializeField]
    TextMeshProUGUI txtTitle;
    [SerializeField]
    TextMeshProUGUI txtContent;
	[SerializeField]
	Button butshiled;

    BoarTipType type;

    /// <summary>
    /// A type with no case leaves the texts as they are in the prefab. Only BoomCar turns on
    /// butshiled.
    /// </summary>
    void InitData(BoarTipType _type)
    {
        type = _type;
        switch (type)
        {
            case BoarTipType.Boar:
                txtTitle.text = Language.Get(44005);
                txtContent.text = Language.Get(44006);
                break;
            case BoarTipType.Camp:
                txtTitle.text = Language.Get(44007);
                txtContent.text = Language.Get(44008);
                break;
            case BoarTipType.Protect:
                txtTitle.text = Language.Get(44009);
                txtContent.text = Language.Get(44010);
                break;

            case BoarTipType.Fights:
                txtTitle.text = Language.Get(44011);
                txtContent.text = Language.Get(44012);
                break;

            case BoarTipType.TowerRune:
                txtTitle.text = Language.Get(210);
                txtContent.text = Language.Get(209);
                break;

			case BoarTipType.BoomCar:
				txtTitle.text = Language.Get(238);
				txtContent.text = Language.Get(239);
				this.butshiled.gameObject.SetActive (true);
                break;
        }
    }

    /// <summary>
    /// Reading this property has a side effect in tower-rune mode: it stores TowerRune = 1 in
    /// PlayerPrefs. As a result, that tip appears only on the first read on a device.
    /// </summary>
    public static BoarTipType getView
    {
        get
        {
            //默认不显示
            var bt = BoarTipType.Null;

            if (GameInfo.fightSType.isTowerRune)
            {
                var t = PlayerPrefs.GetInt("TowerRune", -1);
                // -1 is the default that GetInt returns when the key was never written.
                if (t == -1)
                {
                    bt = BoarTipType.TowerRune;
                }
                PlayerPrefs.SetInt("TowerRune", 1);
            }
            else if (GameInfo.fightSType.isCopy)
            {
                //活动
                if (GameInfo.fightSType.fightStartCommon.isAct)
                    return bt;

                // Only the first fight of a sequence (curFightId 0) can get a tip. The type comes
                // from matching the copy's condition text against localized strings, so text that
                // matches none leaves Null.
                if (!DataPort.copy.isPassAll(3) && FightTypeFights.curFightId == 0)
                {
                    var c = DataPort.copy.GetCopyBuyID(GameInfo.fightSType.fightStartCommon.id);
                    //显示疾风如猛火，野火烧至顶一样。
                    if (c.baseData.conditionInfo == Language.Get(44013))
                    {
                        bt = BoarTipType.Boar;
                    }
                    //显示：擒贼先擒王，射人先射马
                    else if (c.baseData.conditionInfo == Language.Get(44014))
                    {
                        bt = BoarTipType.Camp;
                    }
                    //请保护好女武神。
                    else if (c.baseData.conditionInfo == Language.Get(44015))
                    {
                        bt = BoarTipType.Protect;
                     }
                   //全精灵灭贼。
                   else if (c.baseData.conditionInfo == Language.Get(44016))
                    {
                        bt = BoarTipType.Fights;
                     }
					else if(c.baseData.conditionInfo == Language.Get(238))//幻多组队
					{
						bt = BoarTipType.BoomCar;
					}

                }
				else if(FightTypeFights.curFightId == 0)
                {
					// Reduces to "not both isPassAll(10) and isPassAll(10,2)"; in this branch
					// BoomCar is the only type that can be chosen.
					if (!DataPort.copy.isPassAll (10) || 
						(DataPort.copy.isPassAll (10)  && !DataPort.copy.isPassAll(10,2)))
					{
						var c = DataPort.copy.GetCopyBuyID(GameInfo.fightSType.fightStartCommon.id);

						if (c.baseData.conditionInfo == Language.Get(238))//幻多组队
						{
							bt = BoarTipType.BoomCar;
						}
					}
                }
            }
            return bt;
        }
    }

    public static void Init(Transform parent)
    {
        var bt = getView;
        // With no tip, the fight flag is cleared at once and nothing is loaded.
        if (bt == BoarTipType.Null)
        {
            IsFightStart = false;
            return;
        }

        AppLoad.LoadAsset("fight/ui", "Fight", delegate ()
        {
            var prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "boarTip");
            BoarUITip but = GameObject.Instantiate(prefab).GetComponent<BoarUITip>();
            but.transform.SetParent(parent, false);
            but.InitData(bt);
            // Set inside the callback, so it becomes true only after the bundle has loaded.
            IsFightStart = true;
        });
    }

    public void FightStart()
    {
        IsFightStart = false;
        Destroy(this.gameObject);
        
    }
}
