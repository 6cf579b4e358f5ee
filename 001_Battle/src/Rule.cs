/*
 * Shows a popup with rule text, either text the caller passes in or text built from a display
 * type. SoulStone and Bible get a composition title and lines generated from the composite table.
 * Every other type gets a fixed block of decomposition rules. Both setContent overloads make the
 * popup active, and clicking it hides it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rule: MonoBehaviour
{
    [SerializeField]
    private Text content;
    [SerializeField]
    private Text title;

    void Start() {
        // If the object has no Button, one is added and wired to close. An existing Button gets no
        // close listener here.
        Button btn = transform.GetComponent<Button>();
        if (btn == null) {
            btn = transform.gameObject.AddComponent<Button>();
            btn.onClick.AddListener(close);
        }
    }
    public void setContent(string info) {
        transform.gameObject.SetActive(true);
        content.text = info;
    }
    public void setContent(EnumType.DisplayType type) {
        string tempStr = string.Empty;
        // SoulStone and Bible use the composition rules; every other type uses the fixed
        // decomposition text.
        if (type == EnumType.DisplayType.SoulStone || type == EnumType.DisplayType.Bible)
        {
            title.text = "合成说明";
            tempStr = createInfo(type);
        }
        else
        {
            title.text = "分解说明";
            tempStr = createInfo();
        }
      
        transform.gameObject.SetActive(true);
        content.text = tempStr;
    }
    string createInfo() {
        string info = "装备分解规则\n";
        info+="1.在材料中添加装备和装备碎片，可以将其分解成1级幻化星石 \n";
        info += "2.分解获得的幻化星石可用于幻化星盘，幻化出高级物品  \n";
        info += "3.材料的品阶、强化等级、星级影响分解幸运值的高低  \n";
        info += "4.幸运值越高，分解出的1级幻化星石数量越多  \n";

        return info;
    }

    string createInfo( EnumType.DisplayType type)
    {
        string showStr = string.Empty;   
        int group;
        // Groups 0 and 1 select the composite table rows for soul stones and books; any other type
        // returns an empty string.
        if (type == EnumType.DisplayType.SoulStone)
        {
            showStr = "魂石";
            group = 0;
        }
        else if(type == EnumType.DisplayType.Bible)
        {
            showStr = "天书";
            group = 1;
        }
        else
        {
            return string.Empty;
        }
       
        string info = "1.合成规则\n";
        List<Base_composite> listBase = DataPort.composite.getBaseByType(group);
        for (int i = 0; i < listBase.Count; i++)
        {
            string needStrArr = string.Empty;
            string getStrArr = string.Empty;
            int count = listBase[i].generate_q_List.Count;
            // For n outputs this builds n-1 slashes followed by the item name, so three outputs
            // give "//" plus showStr.
            for (int j=0;j<count;j++)
            {
                if (j == count - 1)
                    getStrArr += string.Empty + showStr;
                else
                    getStrArr += "/";
            }
            string tempStr = string.Empty;
            // The rate gets a percent sign and is right-aligned to width 5 in the line, so 50
            // shows as "  50%".
            tempStr = (listBase[i].rate )+ "%";

            info += string.Format("{0}  {1,5}  获得  {2,0}\n", needStrArr, tempStr, getStrArr);
        }
       
        // Adds two more numbered lines after the table lines, with text that depends on the type.
        if (type == EnumType.DisplayType.SoulStone)
        {
            info += "2.每次合成后将刷新结果魂石的所属英雄\n";
            info += "3.魂石来源:抽卡时抽中已有英雄后，英雄卡片自动转换成对应英雄魂石\n";
        }
        else if(type == EnumType.DisplayType.Bible)
        {
            info += "2.每次合成后将刷新天书的加成类型\n";
            info += "3.天书来源：XXXXXXXXXXXXXX\n";
        }
        return info;
    }

    void close() {
        transform.gameObject.SetActive(false);
    }
}
