/*
 * Text helpers for a tip panel. starToChs turns a digit from 0 to 9 into its Chinese numeral. pre
 * builds a 基础-prefixed attribute label from a stat key. appendText adds colour-tagged rich text to
 * a Text. clear destroys the objects tracked in textList.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using TipWindows;

namespace TipWindows
{
    public class fetterContent : MonoBehaviour
    {

        static Dictionary<string, int> das;
        static Dictionary<string, int> dat;

        enum addTextType
        {
            gray,
            white,
            golden,
            coffee,
        }

        //临近图标
        [SerializeField]
        List<Text> vesselList = new List<Text>();

        List<Transform> textList = new List<Transform>();
        public void setInfo(Base_pet bPet, string starLvStr = "-1,-1,-1,-1")
        {

        }


        private string starToChs(int star)
        {
            string value = string.Empty;
            // Switching on the decimal string means only 0 to 9 match; 10 or -1 fall to default
            // and give an empty string.
            switch (star.ToString())
            {
                case "0":
                    value = "零";
                    break;
                case "1":
                    value = "一";
                    break;
                case "2":
                    value = "二";
                    break;
                case "3":
                    value = "三";
                    break;
                case "4":
                    value = "四";
                    break;
                case "5":
                    value = "五";
                    break;
                case "6":
                    value = "六";
                    break;
                case "7":
                    value = "七";
                    break;
                case "8":
                    value = "八";
                    break;
                case "9":
                    value = "九";
                    break;
                default:
                    break;
            }
            return value;
        }


        private string pre(string _str)
        {
            // The key may have a leading $ or not; an unknown key returns only 基础. Example: "$spd"
            // gives 基础速度.
            string result = "基础";

            switch (_str)
            {
                case "$hp":
                case "hp":
                    result += "生命";
                    break;
                case "$atkW":
                case "atkW":
                    result += "物攻";
                    break;
                case "$atkM":
                case "atkM":
                    result += "魔攻";
                    break;
                case "$defW":
                case "defW":
                    result += "物防";
                    break;
                case "$defM":
                case "defM":
                    result += "魔防";
                    break;
                case "$spd":
                case "spd":
                    result += "速度";
                    break;
                case "$lucky":
                case "lucky":
                    result += "幸运";
                    break;
                case "$skillPr":
                case "skillPr":
                    result += "特技";
                    break;
            }
            return result;
        }

        private void addText(GameObject parent, addTextType type, string info)
        {

        }

        private void appendText(Text txt, addTextType type, string info)
        {
            string _info = info;
            // coffee has no case, so its text is added without a colour tag; the tags are
            // rich-text markup, which the Text must have enabled.
            switch (type)
            {
                case addTextType.white:
                    _info = "<color=\"#FFFFFFFF\">" + _info + "</color>";
                    break;
                case addTextType.golden:
                    _info = "<color=\"#FFBA30FF\">" + _info + "</color>";
                    break;
                case addTextType.gray:
                    _info = "<color=\"#CECECEFF\">" + _info + "</color>";
                    break;
            }
            // Appends to the existing text rather than replacing it.
            txt.text += _info;
        }

        private void clear()
        {
            for (int i = 0; i < textList.Count; i++)
            {
                Destroy(textList[i].gameObject);
            }

            // Destroy takes effect at the end of the frame; the list is replaced now, so later
            // calls see no stale entries.
            textList = new List<Transform>();
        }
    }
}
