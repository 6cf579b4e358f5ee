/*
 * ChangeScene activates the role object for the player's career, which starts at 1, so career 1
 * shows role[0]; instance is set from Awake until OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 场景1创建0级人物动画
/// </summary>
public class FirstInScene : MonoBehaviour {
    public static FirstInScene instance = null;

    [SerializeField]
    GameObject[] role;
    int career;

    void Awake ()
    {
        instance = this;
    }

    public void ChangeScene()
    {
        career = DataPort.user.Role.BasePet.career - 1;
        role[career].SetActive(true);
    }

    void OnDestroy()
    {
        instance = null;
    }
}
