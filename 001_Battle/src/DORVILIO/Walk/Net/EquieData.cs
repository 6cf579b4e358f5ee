/*
 * Holds three equipment IDs and converts them to and from a LitJson object under the keys eh, eb
 * and ew.
 */
namespace DORVILIO.Walk.Net
{
    public struct EquieData
    {
        public string head;
        public string body;
        public string weapon;

        public static EquieData FromJsonData(LitJson.JsonData json)
        {
            var data = new EquieData();
            data.head = json["eh"].ToString();
            data.body = json["eb"].ToString();
            data.weapon = json["ew"].ToString();
            return data;
        }

        /// <summary>
        /// Writes into the given object and returns the same one, so it can be chained with
        /// WalkData.ToJsonData as EnterRoom does.
        /// </summary>
        public LitJson.JsonData ToJsonData(LitJson.JsonData json)
        {
            json["eh"] = head;
            json["eb"] = body;
            json["ew"] = weapon;
            return json;
        }

        /// <summary>
        /// Hides object.ToString, so it applies only through an EquieData-typed reference.
        /// </summary>
        public new string ToString()
        {
            return string.Format("{0},{1},{2}", head, body, weapon);
        }
    }
}
