/*
 * Orders sprites in depth by writing their z position. Each registered LayerItem sits in one list
 * per LayerType, and each type owns a band of z values. Callers register items (AddItem, SetLayer)
 * and mark types dirty (UpdateLayer). Update then drops destroyed items, sorts only the dirty
 * lists, rewrites their z values and clears their flags. One instance is kept in I: the first
 * constructor sets it and Destroy clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LayerM
{
    public class LayerManager
    {
        /// <summary>
        /// The z spacing between neighbouring items in one list.
        /// </summary>
        const float dis = 5;
        Dictionary<LayerType, List<LayerItem>> listItems;
        /// <summary>
        /// Dirty flags per type; Update only does work when one of them is true.
        /// </summary>
        Dictionary<LayerType, bool> dicUpdate;
        /// <summary>
        /// Base z for each type, computed in Init.
        /// </summary>
        Dictionary<LayerType, float> dicDep;

        private Dictionary<LayerType, float> deps = new Dictionary<LayerType, float>();

        public LayerManager()
        {
            // Only the first instance sets itself up and becomes I; later instances return with
            // their dictionaries unset.
            if (valid) { return; }
            Init();
            InitLists();
            InitUpdate();
            I = this;
        }

        void Init()
        {
            listItems = new Dictionary<LayerType, List<LayerItem>>();
            dicDep = new Dictionary<LayerType, float>();
            dicDep.Add(LayerType.EffFront, 1000);
            dicDep.Add(LayerType.Role, 500);
            dicDep.Add(LayerType.UI, 500);
            dicDep.Add(LayerType.Shadow, 100);
            dicDep.Add(LayerType.EffBack, 900);
            dicDep.Add(LayerType.Bg, 100);

            // Turns the sizes above into running offsets in key order (in .NET, insertion order
            // while nothing has been removed): EffFront 0, Role 1000, UI 1500, Shadow 2000,
            // EffBack 2100, Bg 3000. Reordering the Add calls changes every base.
            float tempFloat = 0;
            float tempFloat2 = 0;
            LayerType[] tempKeys = new LayerType[dicDep.Count];
            dicDep.Keys.CopyTo(tempKeys, 0);
            foreach (LayerType key in tempKeys)
            {
                tempFloat2 = dicDep[key];
                dicDep[key] = tempFloat;
                tempFloat += tempFloat2;
            }
        }

        void InitUpdate()
        {
            dicUpdate = new Dictionary<LayerType, bool>();
            dicUpdate.Add(LayerType.Bg, false);
            dicUpdate.Add(LayerType.EffBack, false);
            dicUpdate.Add(LayerType.Shadow, false);
            dicUpdate.Add(LayerType.Role, false);
            dicUpdate.Add(LayerType.EffFront, false);
            dicUpdate.Add(LayerType.UI, false);
        }

        void InitLists()
        {
            listItems = new Dictionary<LayerType, List<LayerItem>>();
            listItems.Add(LayerType.Bg, new List<LayerItem>());
            listItems.Add(LayerType.EffBack, new List<LayerItem>());
            listItems.Add(LayerType.Shadow, new List<LayerItem>());
            listItems.Add(LayerType.Role, new List<LayerItem>());
            listItems.Add(LayerType.EffFront, new List<LayerItem>());
            listItems.Add(LayerType.UI, new List<LayerItem>());
        }

        public LayerData Layer2Data(int layer)
        {
            // Only the layers named "Eff_back" and "EffectBack" map to EffBack; every other Unity
            // layer maps to UI.
            return layer == LayerMask.NameToLayer("Eff_back") ||
                   layer == LayerMask.NameToLayer("EffectBack") ? LayerData.EffBack : LayerData.UI;
        }

        private LayerType data2type(LayerData i)
        {
            // All role-like values share the Role list, where the sort then orders them by their
            // LayerData value; None and any unlisted value fall to UI.
            switch (i)
            {
                //Belong:ROLE
                case LayerData.RoleTop:
                case LayerData.RoleMain://主角
                case LayerData.RoleLeft://我方
                case LayerData.Boss://boss
                case LayerData.RoleRightJ://敌方远程
                case LayerData.RoleRightY://敌方近战次近战
                case LayerData.Thing:
                case LayerData.Tower:
                case LayerData.RoleLast:
                return LayerType.Role;

                case LayerData.UI:

                    return LayerType.UI;
                case LayerData.EffFront:

                    return LayerType.EffFront;
                case LayerData.EffBack:

                    return LayerType.EffBack;
                case LayerData.Bg:

                    return LayerType.Bg;
                default:

                    return LayerType.UI;
            }
        }

        public static LayerManager I { get; private set; }
        public static bool valid { get { return I != null; } }

        public static void Destroy()
        {
            I = null;
        }

        public void SetLayer(FightRoleVo role, LayerData l)
        {
            // Only records the chosen value on the role's data, creating its LayerVo on first use;
            // nothing is moved or sorted here.
            if (role.layerVo == null)
            {
                role.layerVo = new LayerVo();
            }

            role.layerVo.role = l;
        }

        public void SetLayer(FightRoleVo role, LayerBloodUi l)
        {
            if (role.layerVo == null)
            {
                role.layerVo = new LayerVo();
            }

            role.layerVo.bloodUi = l;
        }

        public void SetLayer(GameObject gobj)
        {
            SetLayer(gobj, LayerData.None, null);
        }

        public void SetLayer(GameObject gobj, LayerData data)
        {
            SetLayer(gobj, data, null);
        }

        public void SetLayer(GameObject gobj, LayerData data, string key)
        {
            LayerType type;
            // AddComponent runs Awake, which may already register the item; removing it from its
            // old type's list before adding it to the new one moves it between lists.
            LayerItem item = gobj.GetComponent<LayerItem>();
            if (item == null)
            {
                item = gobj.AddComponent<LayerItem>();
            }
            type = data2type(item.data);
            listItems[type].Remove(item);
            item.data = data;
            // Set after data, so the OnEnable run by the key setter marks the new type as dirty.
            item.key = key;
            type = data2type(item.data);
            listItems[type].Add(item);
        }

        public void SetLayer(RoleBase role)
        {
            //establish index
            if (role.layerItem == null)
            {
                role.layerItem = role.gameObject.AddComponent<LayerItem>();
            }
            // The eid text is the second sort key. It is set before data changes below, so the
            // dirty mark it triggers goes to the role's previous type.
            role.layerItem.key = role.Data.eid.ToString();

            //remove style
            LayerType type = data2type(role.layerItem.data);
            listItems[type].Remove(role.layerItem);

            //initialize hierarchy
            if (role.roleType == FightRoleType.Trap.ToString())
            {
                role.layerItem.data = LayerData.Thing;
            }
            else if (role.name.StartsWith("Mota"))
            {
                role.layerItem.data = LayerData.Tower;
            }
            else if (role.name.StartsWith("ZhangPeng") || role.name.StartsWith("B_Snow_Castle") || role.name.StartsWith("Car_Camp"))
            {
                role.layerItem.data = LayerData.RoleLast;
            }
            else if (role.name.StartsWith("Transfer"))
            {
                role.layerItem.data = LayerData.Thing;
            }
            else if (role.Data.controlRole)
            {
                role.layerItem.data = LayerData.RoleMain;
            }
            else if (role.Data.type == Belong.ROLE)
            {
                role.layerItem.data = LayerData.RoleLeft;
            }
            else if (role.IsBoss)
            {
                role.layerItem.data = LayerData.Boss;
            }
            else if (role.career == 1)
            {
                role.layerItem.data = LayerData.RoleRightJ;
            }
            else if (role.career == 3 || role.career == 2)
            {
                role.layerItem.data = LayerData.RoleRightY;
            }
            else
            {
                role.layerItem.data = LayerData.RoleLast;
            }

            //add style
            type = data2type(role.layerItem.data);
            listItems[type].Add(role.layerItem);
        }

        public void AddItem(LayerItem item)
        {
            LayerType type = data2type(item.data);
            // Avoids double registration, since both Awake and SetLayer can add the same item.
            if (!listItems[type].Contains(item))
            {
                listItems[type].Add(item);
            }
        }

        public void UpdateLayer()
        {
        }

        public void UpdateLayer(LayerData d)
        {
            UpdateLayer(data2type(d));
        }

        public void UpdateLayer(LayerType t)
        {
            dicUpdate[t] = true;
        }

        void CheckList()
        {
            foreach (var item in listItems)
            {
                for (int i = 0, leni = item.Value.Count; i < leni; i++)
                {
                    // The Unity == null check also catches destroyed objects; moving i and leni
                    // back keeps the index on the element that shifted into the removed slot.
                    if (item.Value[i] == null || item.Value[i].gameObject == null)
                    {
                        item.Value.RemoveAt(i);
                        i--;
                        leni--;
                    }
                }
            }
        }

        public void Update()
        {
            if (!dicUpdate.ContainsValue(true))
            {
                return;
            }
            CheckList();
            foreach (KeyValuePair<LayerType, List<LayerItem>> items in listItems)
            {
                if (!dicUpdate.ContainsKey(items.Key) || !dicUpdate[items.Key])
                {
                    continue;
                }

                // Sorts by LayerData value, then by key when both keys are non-empty, then by
                // current z. Keys compare as strings, so eid "10" sorts before "9". Ties fall back
                // to the z written last time, which keeps the previous order.
                items.Value.Sort((LayerItem r1, LayerItem r2) =>
                {
                    int result;

                    LayerData temp1 = r1.data;
                    LayerData temp2 = r2.data;
                    result = temp1.CompareTo(temp2);

                    if (result == 0)
                    {
                        if (!string.IsNullOrEmpty(r1.key) && !string.IsNullOrEmpty(r2.key))
                        {
                            result = r1.key.CompareTo(r2.key);
                            if (result == 0)
                            {
                                result = r1.tf.position.z.CompareTo(r2.tf.position.z);
                            }
                        }
                        else
                        {
                            result = r1.tf.position.z.CompareTo(r2.tf.position.z);
                        }
                    }
                    return result;
                });
            }

            SetLayer();
        }

        public void UpdateShadow(Transform tf, float dis = 0)
        {
            Vector3 pos = tf.position;
            // Shadows get a fixed z from the Shadow base: dis 3 gives 2003.
            pos.z = dicDep[LayerType.Shadow] + dis;
            tf.position = pos;
        }

        void SetLayer()
        {
            Vector3 r;
            foreach (KeyValuePair<LayerType, List<LayerItem>> items in listItems)
            {
                if (!dicUpdate[items.Key])
                {
                    continue;
                }
                // After this, a type is only re-sorted once UpdateLayer marks it again.
                dicUpdate[items.Key] = false;
                float depth = dicDep[items.Key];
                // Each item sits 5 further along z than the one before: a dirty Role list of three
                // gets 1000, 1005 and 1010.
                for (int i = 0, leni = items.Value.Count; i < leni; i++)
                {
                    r = items.Value[i].tf.position;
                    r.z = depth;
                    depth += dis;
                    items.Value[i].tf.position = r;
                }
            }
        }
    }
}
