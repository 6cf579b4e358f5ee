/*
 * Holds one row of the monster group bonus table. A type 1 row keeps only the chapter name of
 * bCopy, shown as a title. A type 2 row turns a chapter's list of bonus entries into one
 * multi-line string, with one line per entry. An entry with a group count shows a count text and a
 * raid text. An entry with a max number shows a count text and its property text. A line is
 * wrapped in a green color tag when the chapter's progress values reach that entry's threshold.
 * height grows by 32 per line, plus one extra line for each entry whose plain text is longer than
 * 43.
 */
using DB;
using M;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MonsterCard
{
    /// <summary>
    /// 作用：用于TableView显示数据的vo
    /// </summary>
    public class MonsterGroupProtView_VO
    {
        private int type;
        private string info;
        private Base_monster_copy bCopy;
        private List<Base_monster_copy_pro> listBaseCopyPro;
        private int length;
        private int heightNum;
        private string strLeft = string.Empty;
        private string strRight = string.Empty;

        public MonsterGroupProtView_VO(int _type, List<Base_monster_copy_pro> _listBaseCopy, Base_monster_copy _bCopy)
        {
            bCopy = _bCopy;
            type = _type;
            // Title rows leave listBaseCopyPro null and skip setData, so baseListMonsterCopy
            // returns null for them. bCopy must not be null here.
            if (type == 1)
            {
                info = bCopy.chapterName;
                return;
            }
            listBaseCopyPro = _listBaseCopy;
            setData();
        }
        /// <summary>
        /// StrLeft stays empty: this method only adds text to strRight.
        /// </summary>
        private void setData()
        {
            strLeft = string.Empty;
            strRight = string.Empty;

            string left = string.Empty;
            string right = string.Empty;
            string colorH = "<color=#4EA400>";
            // Progress for the chapter of the first entry, so every entry in the list is taken to
            // share that chapter. arr[0] is compared with groupNum and arr[1] with maxNum, so the
            // array needs at least two elements.
            int[] arr = DataPort.monsterC.GetGroupNumBuyChapter(listBaseCopyPro[0].chapter);
            length = listBaseCopyPro.Count;
            // Starts at one display line per entry; the loop below adds wrap lines.
            heightNum = length;
            // Holds the line without color tags, so the length test below measures only the
            // visible text.
            string strWh=string.Empty;
            for (int i = 0; i < length; i++)
            {
                left = string.Empty;
                right =string.Empty;
                if (listBaseCopyPro[i].groupNum > 0)
                {
                    left = Language.Get(26052, new string[] { listBaseCopyPro[i].groupNum.ToString() });
                    // "3" is checked before "2", so an entry matching both uses the 26055 text.
                    if (listBaseCopyPro[i].openRaidsArr.Contains("3"))
                    {
                        right = Language.Get(26055, new string[] { bCopy.chapterName });
                    }
                    else if (listBaseCopyPro[i].openRaidsArr.Contains("2"))
                    {
                        right = Language.Get(26054, new string[] { bCopy.chapterName });
                    }
                    else
                    {
                        right = Language.Get(26053, new string[] { bCopy.chapterName });
                    }
                    strWh = left + "     " + right;

                    // The entry is highlighted once progress reaches the group count. For example,
                    // arr[0] of 4 against a groupNum of 3 turns both halves green, while arr[0] of
                    // 2 leaves them uncolored.
                    if (arr[0] >= listBaseCopyPro[i].groupNum)
                    {
                        left = colorH + left + "</color>";
                        right = colorH + right + "</color>";
                    }
                    // Every entry with a group count or a max number adds exactly one line to
                    // strRight, with the two halves joined by five spaces.
                    strRight += left + "     " + right + "\n";
                }
                else if (listBaseCopyPro[i].maxNum > 0)
                {
                    // Entries with no group count fall back to the max number threshold, which is
                    // checked against arr[1].
                    left = Language.Get(26056, new string[] { listBaseCopyPro[i].maxNum.ToString() });
                    right = listBaseCopyPro[i].getProInfo();
                    strWh = left + "     " + right;
                    if (arr[1] >= listBaseCopyPro[i].maxNum)
                    {
                        left = colorH + left + "</color>";
                        right = colorH + right + "</color>";
                    }
                    strRight += left + "     " + right + "\n";
                }
                // A line longer than 43 is counted as wrapping onto a second display line. For
                // example, 5 entries with 2 long lines give a heightNum of 7, and a height of 224.
                if (Func.GetLength(strWh) > 43)
                {
                    heightNum++;
                }
            }
        }
        public int typeOf
        {
            get { return type; }
        }
        public string infoStr
        {
            get { return info; }
        }
        public string StrLeft
        {
            get { return strLeft; }
        }
        public string StrRight
        {
            get { return strRight; }
        }
        public List<Base_monster_copy_pro> baseListMonsterCopy
        {
            get { return listBaseCopyPro; }
        }

        public int height
        {
            get
            {
                if (type == 1)
                {
                    return 50;
                }
                // 32 pixels per display line, counting the extra lines added for wrapped entries.
                return heightNum * 32;
            }
        }
    }
}
