/*
 * Holds one role's walk state and converts it to and from the pipe-separated text exchanged with
 * the server. ToJsonData builds the local player's outgoing line under key "d". FromMSG parses
 * broadcast entries laid out as uid|town|x|y|z|ride|dress, then optional pet, name, title, lv and
 * vip. FromJsonData reads a layout that also carries velocity and direction. IsOutLimit tells
 * whether two states have drifted apart, and Update advances position by velocity.
 */
using UnityEngine;

namespace DORVILIO.Walk.Net
{
    public struct WalkData
    {
        /// <summary>
        /// Static, so shared by every WalkData value; ToJsonData records the last ride and dress
        /// sent here.
        /// </summary>
        private static string myRide = string.Empty;
        private static string myDress = string.Empty;

        public string uid;
        public Vector3 position;
        public Vector3 velocity;
        public int direction;
        public string ride;
        public string dress;
        public string pet;

        public string name;
        public string title;
        public string lv;
        public string vip;

        public string cmd;

        public string urlPic;

        public int town;
        /// <summary>
        /// 大于0.5为超出位置
        /// 方向不一致为超出位置
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool IsOutLimit(WalkData data)
        {
            // Any direction change counts as out of limit. After that the y tolerance is 0.25
            // while x and z allow 0.5, so a y difference of 0.3 is enough even when x and z match.
            if (direction != data.direction)
            {
                return true;
            }

            if (Mathf.Abs(position.x - data.position.x) > 0.5f)
            {
                return true;
            }

            if (Mathf.Abs(position.y - data.position.y) > 0.25f)
            {
                return true;
            }

            if (Mathf.Abs(position.z - data.position.z) > 0.5f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies movement and appearance only; uid, name, title, lv, vip and pet keep their
        /// current values.
        /// </summary>
        public void InitWithData(WalkData data)
        {
            position = data.position;
            velocity = data.velocity;
            direction = data.direction;
            ride = data.ride;
            dress = data.dress;
        }

        /// <summary>
        /// Advances position by the frame's movement: a velocity of (2,0,0) at a deltaTime of 0.02
        /// adds 0.04 to x. This mutates the struct, so calling it on a copy, such as a value read
        /// from a property, leaves the original unchanged.
        /// </summary>
        public void Update()
        {
            position += velocity * Time.deltaTime;
        }

        /// <summary>
        /// Builds roomId|x|y|z|ride|dress|pet from the local user's data. dress and pet read
        /// DataPort.user.data without a check, so it must be set first.
        /// </summary>
        public LitJson.JsonData ToJsonData(LitJson.JsonData json)
        { 
            var msg = string.Empty;
            msg += ControllerScene.roomId;
            msg += "|";
            // Rounds to one decimal with invariant culture, then parses and prints again, which
            // drops a trailing ".0". For example 3.04 becomes "3.0" and then "3", and 2.36 becomes
            // "2.4".
            msg += System.Convert.ToDouble(this.position.x.ToString("f1", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            msg += "|";
            msg += System.Convert.ToDouble(this.position.y.ToString("f1", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            msg += "|";
            msg += System.Convert.ToDouble(this.position.z.ToString("f1", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            msg += "|";

            // A null ride leaves the field empty, but the separator is still written so the later
            // fields stay in place.
            if (DataPort.user != null && DataPort.user.data != null && DataPort.user.data.ride != null)
            {
                msg += DataPort.user.data.ride;
                myRide = DataPort.user.data.ride;
            }
            msg += "|";

            msg += DataPort.user.data.dress;
            myDress = DataPort.user.data.dress;
            msg += "|";

            msg += DataPort.user.data.pet;

            json["d"] = msg;
            return json;
        }

        /// <summary>
        /// Any exception from indexing or parsing is caught and returned as a value whose uid is
        /// null; fields already filled stay set.
        /// </summary>
        public static WalkData FromMSG(string arrStr)
        {
            var data = new WalkData();
            try
            {
                // A blank string returns a default value with a null uid.
                if (arrStr.Trim().Equals(string.Empty))
                {
                    return data;
                }
                var arr = StringExtensions.ToArray(arrStr, '|', false, true);
                data.uid = arr[0];

                // A second field starting with "C" marks a command: only uid and cmd are set. For
                // example "123|C5" gives uid "123" and cmd "C5".
                if (arr[1] != null && arr[1].ToString().StartsWith("C"))
                {
                    data.cmd = arr[1].ToString();
                    return data;
                }

                // Example: "42|3|1.5|0|-2|r|d" gives town 3, position (1.5, 0, -2), ride "r" and
                // dress "d", with no pet or name.
                data.town = int.Parse(arr[1]);
                data.position.x = (float)double.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture);
                data.position.y = (float)double.Parse(arr[3], System.Globalization.CultureInfo.InvariantCulture);
                data.position.z = (float)double.Parse(arr[4], System.Globalization.CultureInfo.InvariantCulture);

                data.ride = arr[5];
                data.dress = arr[6];

                // Field 7 is a numeric pet ID, turned into a model URL and a picture through
                // PersonModel.
                if (arr.Length > 7)
                {
                    data.pet = PersonModel.getRoleUrl(int.Parse(arr[7]));
                    data.urlPic = PersonModel.getRolePic(int.Parse(arr[7]));
                }

                // Name, title, lv and vip are set only when their field exists and is non-empty;
                // otherwise they stay null.
                if (arr.Length > 8 && !arr[8].Equals(string.Empty))
                {
                    data.name = arr[8];
                }

                if (arr.Length > 9 && !arr[9].Equals(string.Empty))
                {
                    data.title = arr[9];
                }

                if (arr.Length > 10 && !arr[10].Equals(string.Empty))
                {
                    data.lv = arr[10];
                }

                if (arr.Length > 11 && !arr[11].Equals(string.Empty))
                {
                    data.vip = arr[11];
                }
                return data;
            }
            catch (System.Exception)
            {
                data.uid = null;
                return data;
            }
        }

        /// <summary>
        /// Has no try/catch, so a missing field or a bad number throws to the caller. A blank "d"
        /// returns a default value.
        /// </summary>
        public static WalkData FromJsonData(LitJson.JsonData json)
        {
            var data = new WalkData();
            var _data = (string)json["d"];
            if (_data.Trim().Equals(string.Empty))
            {
                return data;
            }
            // Expected layout: uid|x|y|z|vx|vy|vz|direction|ride|dress, then field 11 for pet and
            // field 12 for name; field 10 is not read.
            var arr = StringExtensions.ToArray(_data, '|', false, true);
            data.uid = arr[0];
            data.position.x = (float)double.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture);
            data.position.y = (float)double.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture);
            data.position.z = (float)double.Parse(arr[3], System.Globalization.CultureInfo.InvariantCulture);
            data.velocity.x = (float)double.Parse(arr[4], System.Globalization.CultureInfo.InvariantCulture);
            data.velocity.y = (float)double.Parse(arr[5], System.Globalization.CultureInfo.InvariantCulture);
            data.velocity.z = (float)double.Parse(arr[6], System.Globalization.CultureInfo.InvariantCulture);
            data.direction = int.Parse(arr[7]);
            data.ride = arr[8];
            data.dress = arr[9];

            if (arr.Length > 11)
            {
                data.pet = PersonModel.getRoleUrl(int.Parse(arr[11]));
            }

            if (arr.Length > 12 && !arr[12].Equals(string.Empty))
            {
                data.name = arr[12];
            }
            return data;
        }

        /// <summary>
        /// Hides object.ToString, so it applies only through a WalkData-typed reference.
        /// </summary>
        public new string ToString()
        {
            return string.Format("{0},{1},{2},{3},{4},{5}", this.direction, this.position, this.velocity, this.ride, this.dress, this.pet);
        }
    }
}
