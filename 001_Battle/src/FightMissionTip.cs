/*
 * Shows the mission tip effect: Init loads the fight effect bundle and places a MissionTip
 * instance under the given parent, without keeping it in world position. Each instance destroys
 * itself once its animator's first layer has played through.
 */
using UnityEngine;

public class FightMissionTip : M.BaseISingleton<FightMissionTip>
{
    Animator an;

    private void Awake()
    {
        an = GetComponent<Animator>();
    }

    private void Update()
    {
        // A normalizedTime of 1 or more means the current state has completed at least one full
        // play.
        if (an.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            GameObject.Destroy(gameObject);
        }
    }

    public static void Init(Transform parent)
    {
        if (!Warning.IsValid())
        {
            AppLoad.LoadAsset("fight/eff", "Fight", () =>
            {
                GameObject missionTip = LoadManager.GetBundleAsset<GameObject>("fight/eff", "MissionTip");
                FightMissionTip warning = GameObject.Instantiate(missionTip).GetComponent<FightMissionTip>();
                warning.transform.SetParent(parent, false);
                return;
            });
        }
    }
}
