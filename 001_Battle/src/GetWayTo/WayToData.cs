/*
 * Holds one way-to-get destination parsed from JSON, together with the owner's id. SetData reads
 * the "qid" number and casts it to GoToType, then builds the view data for that type. Without a
 * "qid" key, goType stays Shop and vo is left unchanged.
 */
using System;
using LitJson;

namespace GetWayTo
{
    public class WayToData
    {
        public string id;
        public GetWayToVo vo;
        public GoToType goType = GoToType.Shop;

        public WayToData(string wid, JsonData jd)
        {
            id = wid;
            SetData(jd);
        }

        public void SetData(JsonData jd)
        {
            if (jd.Keys.Contains("qid"))
            {
                // Casts the number straight to the enum, so a qid with no matching member still
                // becomes a GoToType value.
                int qid = (int)jd["qid"];
                goType = (GoToType)qid;
                switch (goType)
                {
                    // Both branches build the view data the same way, passing -1 as the second
                    // argument.
                    case GoToType.Copy:
                        vo = new GetWayToVo(goType, -1);
                        break;
                    default:
                        vo = new GetWayToVo(goType, -1);
                        break;
                }
            }
            else
            {

            }
        }
    }
}
