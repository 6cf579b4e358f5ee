/*
 * Spawns walking role models and tracks them. Each frame, while count is above zero, Update takes
 * a spawn point from GetGroundPosition and creates one random role, so a count of 5 spawns over
 * five frames. Creation is asynchronous: the PersonModel callback places the role, attaches a
 * GhostRoleCtrl pointing back to this creater, and records it both in the static list and in the
 * instance-ID registry. Update also reapplies Show or Hide every frame from the static isHide
 * flag, so a call to the static Hide keeps every creater's roles hidden until Show is called.
 */
using System.Collections;
using System.Collections.Generic;
using DORVILIO.Walk.Test;
using UnityEngine;
using UnityEngine.UI;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Registry of Unity objects keyed by GetInstanceID, so the same object cannot be stored twice.
    /// </summary>
    public class U3DObjectManager<T> where T : UnityEngine.Object
    {
        Dictionary<int, T> objects;


        public U3DObjectManager()
        {
            objects = new Dictionary<int, T>();
        }

        public void Add(T obj)
        {
            var key = obj.GetInstanceID();
            // A duplicate is ignored and the first stored reference is kept.
            if (!this.objects.ContainsKey(key))
            {
                this.objects.Add(obj.GetInstanceID(), obj);
            }
        }

        public void Dec(T obj)
        {
            // Returns at once on an empty registry; removing an ID that is not stored also changes
            // nothing.
            if (objects.Count <= 0) { return; }
            this.objects.Remove(obj.GetInstanceID());
        }

        public T RandObject()
        {
            // The int overload of Random.Range excludes its maximum, so rid is 0 to Count-1. After
            // the increment, rid calls to MoveNext land on entry rid-1. With 3 entries and a roll
            // of 2, three MoveNext calls return the third entry.
            int rid = Random.Range(0, this.objects.Count);
            var dic = this.objects.GetEnumerator();
            rid++;
            for (int i = 0; i < rid; i++)
            {
                dic.MoveNext();
            }
            return dic.Current.Value;
        }

        /// <summary>
        /// Searches the stored values one by one rather than looking up the key.
        /// </summary>
        public bool ContainVlaue(T obj)
        {
            return objects.ContainsValue(obj);
        }

        public void Clear()
        {
            this.objects.Clear();
        }

        public int Count
        {
            get
            {
                return objects.Count;
            }
        }

    }
    public class NPCCreater : BaseRoleCreater
    {
        public ChildrenManager randomBornPos;
        
        public Button btAdd;
        public Button btDec;
        public Text txCount;
        private U3DObjectManager<PersonModel> objects;
        /// <summary>
        /// Number of roles still waiting to spawn; each Update spawns at most one and decrements
        /// it.
        /// </summary>
        public int count = 0;

        /// <summary>
        /// Static, so one flag covers every creater and every role in the shared list.
        /// </summary>
        private static bool isHide = false;

        private string[] roles = new string[]
        {
            "Leon_1", "Elsa_1"
        };

        private string[] roleNames = new string[]
        {
            "爱丽丝",
            "聂豪",
            "祁鹰",
            "夏七汐",
            "志玲姐姐",
            "高冷男神。",
            "公冶中恶",
            "诸葛翎",
            "Happy Girl",
            "赵雲",
            "Max",
            "猪神恋",
            "令狐复天",
            "南宫疾",

            "火山熔岩",
            "江无极",
            "高冷灬女神",
            "汤成败",
            "余师",
            "天才小熊猫",
            "情缘边缘",
            "吉中道",
            "惠焱"
        };

        private void Start()
        {
            objects = new U3DObjectManager<PersonModel>();
        }

        private void Update()
        {
            if (count > 0)
            {
                bool isHit;
                var pos = GetGroundPosition(Vector3.down, out isHit);
                if (isHit)
                {
                    CreateRandomRole(pos);
                    count--;
                }
            }

            // Runs every frame and calls SetActive on each listed role.
            if (isHide)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// Ignores dir and uses no raycast: it returns one of the twelve fixed points below and
        /// always reports a hit.
        /// </summary>
        public Vector3 GetGroundPosition(Vector3 dir, out bool isHit)
        {
            ArrayList sp = new ArrayList();
            sp.Add(new Vector3(-9.2f, 1.1f, -10.4f));
            // The first point is listed twice, so it is picked with chance 2/12 and each other
            // point with 1/12.
            sp.Add(new Vector3(-9.2f, 1.1f, -10.4f));
            sp.Add(new Vector3(-11.2f, 0.5f, -15.5f));

            sp.Add(new Vector3(-1.8f, 2.3f, -8.5f));
            sp.Add(new Vector3(-0.1f, 2.5f, -6.2f));
            sp.Add(new Vector3(1.7f, 2.3f, -7.6f));

            sp.Add(new Vector3(9.3f, 1.7f, -7.6f));
            sp.Add(new Vector3(10.3f, 0.6f, -11.6f));
            sp.Add(new Vector3(11.5f, 0.4f, -11.5f));

            sp.Add(new Vector3(1f, 0.3f, -16.2f));
            sp.Add(new Vector3(3.5f, 0.5f, -15.4f));
            sp.Add(new Vector3(4.5f, 0.2f, -16.2f));

            int Rp = int.Parse(Random.Range(0, sp.Count).ToString());
            isHit = true;
            return (Vector3)sp[Rp];
        }

        private void CreateAdd()
        {
            count++;
        }

        private void Create(string roleid, Vector3 createPos)
        {
            // The model ID comes from a fresh RandomRoleID call; the roleid argument does not
            // reach it. The null check covers a load that returns no model.
            PersonModel.CreatePersonModelWalk(RandomRoleID(), string.Empty, false, this.transform, pm =>
            {
                var role = pm;
                if (role != null)
                {
                    var nav = role.GetComponent<NavMove>();
                    list.Add(role);
                    var ghost = Game.Utils.Extends.GameObjectExtends.AddComponentOnce<GhostRoleCtrl>(role.gameObject);
                    ghost.creater = this;
                    role.transform.position = createPos;

                    objects.Add(role);
                }
            });
        }

        /// <summary>
        /// Sets the shared flag first, so later Updates keep the roles hidden. Null entries in the
        /// list are skipped.
        /// </summary>
        public static void Hide()
        {
            isHide = true;
            var count = list.Count;
            for (var i = 0; i < count; i++)
            {
                if ((PersonModel) list[i] == null)
                {
                    continue;
                }
                ((PersonModel) list[i]).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clears the shared flag and reactivates every non-null listed role.
        /// </summary>
        public static void Show()
        {
            isHide = false;
            var count = list.Count;
            for (var i = 0; i < count; i++)
            {
                if ((PersonModel) list[i] == null)
                {
                    continue;
                }
                ((PersonModel) list[i]).gameObject.SetActive(true);
            }
        }

        private string RandomRoleID()
        {
            var i = Random.Range(0, roles.Length);
            return roles[i];
        }

        private string RandomRoleName()
        {
            var i = Random.Range(0, roleNames.Length);
            return roleNames[i];
        }

        /// <summary>
        /// Returns "1", "2" or "3", since Random.Range(0, 3) yields 0 to 2.
        /// </summary>
        private string RoleEquie()
        {
            var count = Random.Range(0, 3) + 1;
            return count.ToString();
        }

        private void CreateRandomRole(Vector3 createPos)
        {
            Create(RandomRoleID(), createPos);
        }

        /// <summary>
        /// Removes the entry from the registry before destroying it; the static list keeps its own
        /// reference.
        /// </summary>
        private void Delete()
        {
            var pm = objects.RandObject();
            objects.Dec(pm);
            Destroy(pm);
        }

        /// <summary>
        /// Shared by every creater and by the static Hide and Show.
        /// </summary>
        public static ArrayList list = new ArrayList();

        private void OnDestroy()
        {
            // Assigns a new list instead of clearing the old one, so roles recorded before this
            // creater was destroyed are no longer hidden or shown.
            list = new ArrayList();
        }
    }
}
