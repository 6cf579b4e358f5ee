/*
 * Holds the data for one row of a monster swap table. setData chooses among three row kinds. Type
 * 1 is a title and is left untouched. If the chapter of the first monster has not had all of its
 * main copies passed, the row becomes type 2 with a locked-chapter message naming the chapter. If
 * the chapter is passed but no monster has quality above 1, the row becomes type 2 with a
 * different message. Otherwise the list is sorted by quality, highest first, and the row becomes
 * type 3. height gives 50 for title and message rows, and 117 per line of three cards for type 3.
 */
using DB;
using M;
using System.Collections.Generic;
namespace MonsterCard
{
    /// <summary>
    /// 作用：用于TableView显示数据的vo
    /// </summary>
    public class MonsterChangeView_VO
    {
        //界面类型（1、标题，2、空，3、装卸数据）
        private int type;
        private List<Base_monster> listBaseMonster;
        //章节
        private int chapter;
        private string info;
        /// <summary>
        /// True only for type 3 rows; height uses it to give message rows the same 50 as titles.
        /// </summary>
        private bool hasInfo;
        private string _chapterName;

        public MonsterChangeView_VO(int _type, List<Base_monster> _listBaseMonster, string _title)
        {
            this.listBaseMonster = _listBaseMonster;
            this.type = _type;
            this._chapterName = _title;
            setData();
        }

        private void setData()
        {
            if (type == 1)
            {
                return;
            }
            // Every non-title row needs a non-empty list here, because the first element is read
            // before any other test.
            chapter = listBaseMonster[0].chapter;
            // The chapter check runs before the quality scan. A locked chapter therefore always
            // shows the locked message, whatever the monster qualities are.
            if (!DataPort.copy.isPassAll(chapter, Base_copy.TYPE_MAIN))
            {
                hasInfo = false;
                info = Language.Get(26060, new string[] { _chapterName });
                type = 2;
                return;
            }
            // Set to true as soon as one monster with quality above 1 is found; the loop stops
            // there.
            bool suss = false;
            for (int i = 0; i < listBaseMonster.Count; i++)
            {
                if (listBaseMonster[i].quality > 1)
                {
                    suss = true;
                    break;
                }
            }
            // Once this line is reached, the row becomes a message row whenever no monster has
            // quality above 1.
            if (listBaseMonster == null || (listBaseMonster != null && listBaseMonster.Count == 0 || !suss))
            {
                hasInfo = false;
                info = Language.Get(26061);
                type = 2;
            }
            else
            {
                // Sorts the caller's list in place, highest quality first.
                listBaseMonster.Sort(soft);
                type = 3;
                hasInfo = true;
            }
        }

        private int soft(Base_monster a, Base_monster b)
        {
            if (a.quality > b.quality)
            {
                return -1;
            }
            else if (a.quality < b.quality)
            {
                return 1;
            }
            return 0;
        }
        public int typeOf
        {
            get { return type; }
        }
        public string infoStr
        {
            get { return info; }
        }
        public string chapterName
        {
            get { return _chapterName; }
        }
        public List<Base_monster> listBase
        {
            get { return listBaseMonster; }
        }
        public int height
        {
            get
            {
                if (type == 1)
                {
                    return 50;
                }
                // Message rows (type 2) have a fixed height of 50.
                if (!hasInfo)
                {
                    return 50;
                }
                int len = listBaseMonster.Count;
                // The number of lines is the ceiling of len / 3, with a minimum of one. For len 3
                // the result is 1 line, or 117. For len 4 it is 1 + 1, or 234. For len 7 it is 2 +
                // 1, or 351.
                int num = len / 3;
                if (num <= 0)
                {
                    num = 1;
                }
                if (len > 3)
                {
                    if (len % 3 > 0)
                    {
                        num += 1;
                    }
                }
                return 117 * num;
            }
        }
    }
}
