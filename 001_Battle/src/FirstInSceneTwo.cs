/*
 * InScene reads the career again and activates the matching role (career 1 → role[0]);
 * sceneTwoClose hides this object and has LocalRoleCreater set up the novice role.
 */
using UnityEngine;

/// <summary>
/// 场景2创建0级人物动画
/// </summary>
public class FirstInSceneTwo : MonoBehaviour
{
    public static FirstInSceneTwo instance = null;

    [SerializeField]
    GameObject[] role;
    int career;

    void Awake()
    {
        instance = this;
        career = DataPort.user.Role.BasePet.career - 1;
    }

    public void InScene()
    {
        career = DataPort.user.Role.BasePet.career - 1;
        role[career].SetActive(true);
    }  
    public void sceneTwoClose()
    {
        gameObject.SetActive(false);
        DORVILIO.Walk.LocalRoleCreater.singleton.setNoviceRoleSceneT();
    }
    void OnDestroy()
    {
        instance = null;
    }
}
