/*
 * Holds a pet's summary fields, either parsed from a JSON object or set directly from pid, lv and
 * grow.
 */
using LitJson;
using System.Collections;

namespace GuildFightUI
{
    public class GuildFightPetVO
    {
        public int uid;
        public int lv;
        public int grow;
        public int pid;
        public int rid;
        public string name = string.Empty;
        /// <summary>
        /// Neither constructor sets hp, so it starts at -1.
        /// </summary>
        public int hp = -1;

        public GuildFightPetVO(JsonData jd)
        {
            IDictionary id = jd;
            // Each key is read only if present; absent keys keep their defaults (0, or an empty
            // name). Values must be integer text, or int.Parse throws.
            if (id.Contains("uid"))
                uid = int.Parse(id["uid"].ToString());
            if (id.Contains("lv"))
                lv = int.Parse(id["lv"].ToString());
            if (id.Contains("grow"))
                grow = int.Parse(id["grow"].ToString());
            if (id.Contains("pid"))
                pid = int.Parse(id["pid"].ToString());
            if (id.Contains("rid"))
                rid = int.Parse(id["rid"].ToString());
            if (id.Contains("name"))
                name = id["name"].ToString();
        }

        /// <summary>
        /// Sets only pid, lv and grow; uid and rid stay 0 and name stays empty.
        /// </summary>
        public GuildFightPetVO(int _pid, int _lv, int _grow)
        {
            pid = _pid;
            lv = _lv;
            grow = _grow;
        }
    }
}
