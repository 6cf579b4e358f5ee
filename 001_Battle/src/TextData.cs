/*
 * Holds the custom battle settings in static fields, so they survive scene loads and can be
 * reached without an instance.
 */
using UnityEngine;

public class TextData : MonoBehaviour
{
    public string _data;
    [SerializeField]
    private GameObject _obj;
    public string nameSecen = "Scene_Fight_1";
    public static string SkillName = "Skill1,Skill2,Skill3";
    public static int RideNum = 4051;
    /// <summary>
    /// Two null slots by default; StepData treats null as unset.
    /// </summary>
    public static DemoInitVo[] role = new DemoInitVo[2];
    public static DemoInitVo[] enemy = new DemoInitVo[2];
    public static string enemyData = string.Empty;
    public static TextData obj;
    // Start is called before the first frame update
    void Start()
    {
       
        obj = this;
    }
}
