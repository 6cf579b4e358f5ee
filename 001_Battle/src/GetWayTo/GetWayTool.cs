/*
 * Turns an entry's quick_get JSON text into a list of WayToData entries, each tagged with the
 * entry's wid. It returns null when the text is empty or cannot be parsed. It returns an empty
 * list when there is no "qcd" key. It accepts "qcd" either as an array or as a single object, so
 * {"qcd":[{"qid":1},{"qid":2}]} yields two entries and {"qcd":{"qid":1}} yields one.
 */
using System.Collections.Generic;
using LitJson;

namespace GetWayTo
{
    public class GetWayTool
    {
        public static List<WayToData> GetWayData(IGetWayData wayData)
        {
            if (string.IsNullOrEmpty(wayData.quick_get))
            {
                return null;
            }
            List<WayToData> wayTos = new List<WayToData>();
            JsonData jsonDateQuick = null;
            try
            {
                // Any parse exception is swallowed, and null is returned instead of a list.
                jsonDateQuick = JsonMapper.ToObject(wayData.quick_get);
            }
            catch
            {
                return null;
            }
            if (jsonDateQuick.Keys.Contains("qcd"))
            {
                jsonDateQuick = jsonDateQuick["qcd"];
                // An array gives one entry per element, in order; any other value is treated as a
                // single entry.
                if (jsonDateQuick.IsArray)
                {
                    for (int i = 0; i < jsonDateQuick.Count; i++)
                    {
                        WayToData wayTo = Json2WayToData(wayData.wid, jsonDateQuick[i]);
                        wayTos.Add(wayTo);
                    }
                }
                else
                {
                    WayToData wayTo = Json2WayToData(wayData.wid, jsonDateQuick);
                    wayTos.Add(wayTo);
                }
            }
            return wayTos;
        }

        static WayToData Json2WayToData(string wid, JsonData jd)
        {
            return new WayToData(wid, jd);
        }
    }
}
