/*
 * Holds the data for one row of a monster card table. The constructor stores the type, list and
 * title, then calls setData, which settles the final row type. A type 1 row is kept as it is. A
 * null or empty list also becomes type 1 and carries a localized message. A non-empty list is
 * sorted by quality, highest first, and becomes type 2. The height property turns the row type and
 * card count into a pixel height, at five cards per grid line.
 */
using System.Collections.Generic;
using UnityEngine;
using DB;
using M;

namespace MonsterCard {
    public class MonsterCardListView_VO {
        private int type;
        private static List<Base_monster> staticListMonster;
        private List<Base_monster> listBaseMonster;

        private int chapter;
        private string info;
        private string _chapterName = string.Empty;

        public MonsterCardListView_VO(int _type, List<Base_monster> _baseMonster, string _title)
        {
            listBaseMonster = _baseMonster;
            type = _type;
            _chapterName = _title;

            setData();
        }

        private void setData()
        {
            if (type == 1)
            {
                return;
            }

            // A null or empty list reuses type 1, the same type as a title row, so height returns
            // 50 for it and infoStr carries the message.
            if (listBaseMonster == null || (listBaseMonster != null && listBaseMonster.Count == 0))
            {
                info = Language.Get(26059);
                type = 1;
            }
            else
            {
                // The chapter is read from the first monster, and only after the list is known to
                // be non-empty.
                chapter = listBaseMonster[0].chapter;
                // The list is sorted in place, and it is the same list the caller passed in.
                // List.Sort is unstable, so monsters of equal quality may change order.
                listBaseMonster.Sort(soft);
                type = 2;
            }
        }

        /// <summary>
        /// Comparer for a descending sort by quality: qualities 2, 5, 3 come out as 5, 3, 2.
        /// </summary>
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

        public List<Base_monster> listBase
        {
            get { return listBaseMonster; }
        }

        public string chapterName
        {
            get { return _chapterName; }
        }

        public int height
        {
            get
            {
                if (type == 1)
                {
                    return 50;
                }
                int len = listBaseMonster.Count;
                // The number of grid lines is the ceiling of len / 5, with a minimum of one. For
                // len 3: 3/5 is 0, raised to 1, giving 148. For len 7: 7/5 is 1, plus 1 for the
                // remainder, giving 296. For len 10: 2 lines with no remainder, giving 296.
                int num = len / 5;
                if (num <= 0)
                {
                    num = 1;
                }
                if (len > 5)
                {
                    if (len % 5 > 0)
                    {
                        num += 1;
                    }
                }
                return 148 * num;
            }
        }
    }
}
