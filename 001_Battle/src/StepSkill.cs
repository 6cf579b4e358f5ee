/*
 * Builds a three-skill string from successive dropdown picks and publishes it to
 * TextData.SkillName for the test battle.
 */
using UnityEngine.UI;
using M;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// <技能Item
/// </summary>
public class StepSkill : MonoBehaviour
{
    [SerializeField]
    private Dropdown sd;
    [SerializeField]
    private Text text;
    private int index;
    [SerializeField]
    private TextData td;
    public string str = string.Empty;
    private string s1 = string.Empty;
    private string s2 = string.Empty;
    private string s3 = string.Empty;
    /// <summary>
    /// The options are added in this array's order, so a pick's index selects the name at the same
    /// position.
    /// </summary>
    private string[] JieData = new string[]
    {
        "Skill1","Skill2","Skill3","Skill4","Skill5"
        ,"Skill6","Skill7","Skill8","Skill9","Skill10","Aoyi"
    };
    private void Start()
    {
        foreach (string i in JieData)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = i +"";
            sd.options.Add(option);
        }
        text.text = TextData.SkillName;
    }
    public void SetData(int i)
    {
        // index rotates 0, 1, 2 so each pick fills the next slot, and the fourth pick overwrites
        // the first. Picking Skill2, Skill5 and Aoyi gives "Skill2,Skill5,Aoyi", while after only
        // the first pick the text is "Skill2,".
        if (index == 0)
        {
            s1 = sd.options[i].text + ",";
        }    
        else if (index == 1)
        {
            s2 = sd.options[i].text + ",";
        }
        else if (index == 2)
        {
            s3 = sd.options[i].text;
        }
        index ++;
        if(index >= 3)
        {
            index = 0;
        }
        str = s1 + s2 + s3;
        text.text = str;
        TextData.SkillName = str;
    }
}
