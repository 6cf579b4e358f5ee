/*
 * Caches each fighting pet's RuntimeAnimatorController by controller name in a Prepare store, so
 * the controllers are at hand when a fight starts. The static methods create the host object on
 * first use and forward to instance methods. BeforeFight opens a fight session and loads each
 * pet's controller from the fight/roleref bundle. AddPetInFight registers a controller taken from
 * a live role, and EndFight closes the session so that controllers left unused for several fights
 * are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗前载入宠物上阵的Animator, 使战斗开始不卡
/// </summary>
public class AnimatorPrepare : M.BaseISingleton<AnimatorPrepare>
{
    /// <summary>
    /// With 3, an entry is dropped at the third fight end that passes without it being referenced,
    /// counting the end of the fight in which it was first added.
    /// </summary>
    Prepare prepareManager = new Prepare(3);
    List<string> keyRemove = new List<string>();

    void _BeforeFight(List<User_pet> myPets)
    {
        prepareManager.OnceStart();

        for (int i = 0, max = myPets.Count; i < max; ++i)
        {
            _AddPetInFight(PetVo2Ab(myPets[i].BasePet));
        }
    }

    string PetVo2Ab(Base_pet vo)
    {
        // The bundle asset name is the pet's urlSwf with "_ac" appended, so "x" becomes "x_ac".
        return vo.urlSwf + "_ac";
    }

    void _AddPetInFight(RoleBase role)
    {
        if (role.animator != null && role.animator.runtimeAnimatorController != null)
        {
            _AddPetInFight(role.animator.runtimeAnimatorController.name,
                role.animator.runtimeAnimatorController);
        }
        else
        {
            Debug.LogError("请确认" + role.name + "是否不存在Animator");
        }
    }

    void _AddPetInFight(string anName, RuntimeAnimatorController an = null)
    {
        if (string.IsNullOrEmpty(anName))
        {
            Debug.LogError("Animator名字为空");
            return;
        }

        // A known key is only marked as used in the current session, which spares it from the
        // countdown at the next EndFight; a new key takes the passed controller or is otherwise
        // loaded from the bundle.
        if (!prepareManager.Exist(anName))
        {
            if (an == null)
            {
                an = LoadManager.GetBundleAsset("fight/roleref", anName) as
                    RuntimeAnimatorController;
            }

            if (an == null)
            {
                Debug.LogError("搜索不到" + anName + "的Animator");
                return;
            }

            prepareManager.Add(anName, an);
        }
        else
        {
            prepareManager.Update(anName);
        }
    }


    public void _EndFight()
    {
        prepareManager.OnceEnd();
    }

    static void _Init()
    {
        // When IsValid reports false, a new host is built and kept across scene loads, so the
        // cache survives between fights.
        if (!AnimatorPrepare.IsValid())
        {
            GameObject o = new GameObject("PrepareFightAn");
            o.AddComponent<AnimatorPrepare>();
            DontDestroyOnLoad(o);
        }
    }

    /// <summary>
    /// roleref.ru 必须提前载入
    /// </summary>
    /// <param name="myPets"></param>
    public static void BeforeFight(List<User_pet> myPets)
    {
        _Init();
        AnimatorPrepare.I._BeforeFight(myPets);
    }

    /// <summary>
    /// 初始化 roleref.ru 的时候使战斗时不卡, 直接调这个方法
    /// </summary>
    public static void AddPetInFight(RoleBase role)
    {
        _Init();
        AnimatorPrepare.I._AddPetInFight(role);
    }

    public static void EndFight()
    {
        _Init();
        AnimatorPrepare.I._EndFight();
    }
}
