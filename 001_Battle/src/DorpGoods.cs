/*
 * Spawns pooled pickup objects for battle rewards and warms up pools of reward, damage-number and
 * blood-bar objects. ProLoading must run first: it loads the pickup prefab and the gold, spar and
 * badge sprites. It also fills totGoodsControList with inactive pickups and creates the blood
 * tracks. Reward strings are parsed by ItemAnalysis into ItemType entries. DorpGoodsInIt and
 * DorpChest turn each entry into a piece count and a per-piece value, and InstantiateGoods takes
 * inactive pickups from the pool or clones new ones. DeletGoods releases the whole pool and the
 * prefab.
 */
using Battle;
using System.Collections.Generic;
using UnityEngine;

public class DorpGoods : MonoBehaviour
{

    /// <summary>
    /// Shared pool of every pickup created. An inactive entry is free for reuse, and new clones are
    /// appended.
    /// </summary>
    public static List<GoodsController> totGoodsControList = new List<GoodsController>();
    /// <summary>
    /// Pickup prefab set by ProLoading and cleared by DeletGoods and OnDestroy.
    /// </summary>
    static GameObject good;
    /// <summary>
    /// 物品sprite
    /// </summary>
    static Sprite goodSprite;
    /// <summary>
    /// 钻石sprite
    /// </summary>
    static Sprite sparSprite;
    /// <summary>
    /// 勋章sprite
    /// </summary>
    static Sprite badgeSprite;
    /// <summary>
    /// 掉落物品
    /// </summary>
    /// <param name="_str"></param>
    /// <param name="_position"></param>
    public static void DorpGoodsInIt(string _str, Vector3 _position)
    {
        GameObject RuL = good;
        List<ItemType> itemArray = ItemAnalysis(_str);
        for (int i = 0; i < itemArray.Count; i++)
        {
            ItemType Item = itemArray[i];
            string rul = "icon/";
            // Item entries ("i", "e") spawn num pieces with typeName 1. Badge entries keep the
            // defaults.
            int count = Item.num;
            int typeId = Item.id;
            int typeName =0;
            Sprite goodsSprite =null;
            switch (Item.name)
            {
                case "i":
                    typeName = 1;
                    break;
                case "e":
                    typeName =1;
                    break;
                // The empty gold label falls through to the spar code.
                case "gold":

                case "spar":
                    // typeId becomes 2 for spar and 1 for gold. The integer Random.Range excludes
                    // cost, so num 3 and cost 6 give 3, 4 or 5 pieces.
                    typeId = Item.name == "spar" ? 2 : 1;
                    count = UnityEngine.Random.Range(Item.num, Item.cost);
                    break;
            }
            rul = Item.url;
            // Each piece gets Item.id divided by the piece count. For gold:100_3_6 yielding 4
            // pieces, each carries 25.
            InstantiateGoods(goodsSprite, RuL, Item.name, rul, count, typeId, typeName, Item.id / (float)count, _position);
        }
    }
    /// <summary>
    /// 掉落宝箱掉落的物品金币等
    /// </summary>
    /// <param name="NewCage"></param>
    /// <param name="Item"></param>
    /// <param name="_position"></param>
    public static void DorpChest(List<ItemType> ItemArray, Vector3 _position, int once)
    {
        GameObject Ruland = good;
        for (int i = 0; i < ItemArray.Count; i++)
        {
            ItemType Item = ItemArray[i];
            string rul = "icon/";
            int count = Item.num;
            int typeId = Item.id;
            int typeName = 0;
            float coinPro = 0;
            Sprite goodsSprite =null;
            switch (Item.name)
            {
                case "i":
                    typeName = 1;
                    break;
                case "e":
                    typeName = 1;
                    break;
                case "gold":
                case "spar":
                    typeId = Item.name == "spar" ? 2 : 1;
                    count = UnityEngine.Random.Range(Item.num, Item.cost);
                    break;
            }
            // once scales both the value and the piece count by 0.2, 0.3 or 0.5. For count 10 and
            // once 1, this gives 3 pieces sharing id*0.3. Any other once leaves the value at 0 and
            // the count unchanged.
            switch (once)
            {
                case 0:
                    coinPro = Item.id * 0.2f;
                    // The cast truncates, so fewer than 5 pieces at 0.2 becomes 0 and nothing is
                    // spawned.
                    count = (int)(count * 0.2f);
                    break;
                case 1:
                    coinPro = Item.id * 0.3f;
                    count = (int)(count * 0.3f);
                    break;
                case 2:
                    coinPro = Item.id * 0.5f;
                    count = (int)(count * 0.5f);
                    break;
            }
            rul = Item.url;
            InstantiateGoods(goodsSprite, Ruland, Item.name, rul, count, typeId, typeName, coinPro / count, _position);

        }

    }

    /// <summary>
    /// 解析传递下来的奖励
    /// </summary>
    /// <param name="_str"></param>
    /// <returns></returns>
    public static List<ItemType> ItemAnalysis(string _str)
    {
        List<ItemType> itemArray = new List<ItemType>();
        ItemType Item;
        Item = new ItemType();

        // Each comma-separated entry is one reward, read either as name:id_num_cost for currencies
        // or name_id:num for items.
        string[] Arrar1 = _str.ToArray(',');
        for (int i = 0; i < Arrar1.Length; i++)
        {
            string[] Arrar = Arrar1[i].ToArray(':');
            // Currency is matched by substring, so any entry containing gold, spar or badge takes
            // this branch. For example, "gold:100_3_6" gives id 100, num 3, cost 6 and url
            // icon/money.
            if (Arrar1[i].Contains("gold")||Arrar1[i].Contains("spar") || Arrar1[i].Contains("badge"))
            {

                Item.name = Arrar[0];
                Item.url = "icon/money";
               
                Item.id = int.Parse(Arrar[1].ToArray('_')[0]);
                Item.num = int.Parse(Arrar[1].ToArray('_')[1]);
                Item.cost = int.Parse(Arrar[1].ToArray('_')[2]);
            }
            else
            {
                // An entry such as "i_2001:5" gives name "i", id 2001, num 5 and cost 0. The icon
                // bundle path comes from CommonCellData.
                CommonCellData cell = new CommonCellData(Arrar1[i]);
                Item.url = cell.urlPicBundle;
                Item.name = Arrar[0].ToArray('_')[0];
                Item.id = int.Parse(Arrar[0].ToArray('_')[1]);
                Item.num = int.Parse(Arrar[1]);
                Item.cost = 0;

            }
            itemArray.Add(Item);
        }

        return itemArray;
    }
    /// <summary>
    /// 获取物品资源
    /// </summary>
    /// <param name="type"></param>
    /// <param name="Id"></param>
    /// <param name="rul"></param>
    /// <returns></returns>
    public static Sprite GoodsAsset(string type, int Id, string rul)
    {
        string type1;
        // "e" reads the equipment table and every other type reads the item table. The lowercased
        // urlPic is then loaded from the rul bundle.
        if (type == "e")
        {
            Base_equip dto = (Base_equip)CommonCellData.Award2BaseData(type, Id);
            type1 = dto.urlPic.ToLower();
        }
        else
        {
            Base_item dto = (Base_item)CommonCellData.Award2BaseData(type, Id);
            type1 = dto.urlPic.ToLower();
        }
        return LoadManager.GetBundleAsset<Sprite>(rul, type1);
    }


    public static void InstantiateGoods(Sprite Item, GameObject Rul, string _name, string rul, int num, int Id, int Pos, float coinPro, Vector3 _position)
    {


        // One pickup per unit of num. A num of 0 or less spawns nothing.
        for (int i = 0; i < num; i++)
        {

            GoodsController good = GetGoodsController();
            _position = new Vector3(_position.x, _position.y, _position.z);
            // An exhausted pool is grown by cloning the prefab at the drop position. A reused
            // pickup is only moved there.
            if (good == null)
            {
                GameObject newCage = Instantiate(DorpGoods.good, _position, Quaternion.identity);
                good = newCage.GetComponent<GoodsController>();
                totGoodsControList.Add(good);

            }
            else
            {
                good.gameObject.transform.position = _position;
            }

            // Gold, spar and badge switch sprites; a reused object keeps its previous sprite
            // otherwise.
            switch (_name)
            {
                case "gold":
                    good.SetSpriteRenderer(goodSprite);
                    break;
                case "spar":
                    good.SetSpriteRenderer(sparSprite);
                    break;
                case "badge":
                    good.SetSpriteRenderer(DorpGoods.badgeSprite);
                    break;
            }

            // The piece index i is passed along with the type and value.
            good.OpenCoin(Pos, coinPro, i);
        }
    }
    /// <summary>
    /// 获取硬币  
    /// </summary>
    /// <returns></returns>
    public static GoodsController GetGoodsController()
    {
        // Returns the first inactive pickup, already re-enabled, or null when every pooled pickup
        // is in use.
        for (int i = 0; i < totGoodsControList.Count; i++)
        {
            if (!totGoodsControList[i].gameObject.activeSelf)
            {
                totGoodsControList[i].SetEnabled();
                return totGoodsControList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 清除硬币  
    /// </summary>
    public static void DeletGoods()
    {
        for (int i = 0; i < totGoodsControList.Count; i++)
        {
            // The Unity null check skips pickups whose objects were already destroyed.
            if (totGoodsControList[i])
            {
                totGoodsControList[i].delet();
            }

        }
        // After this the prefab is gone, so ProLoading must run again before any further drop.
        totGoodsControList.Clear();
        good = null;
    }
    /// <summary>
    /// 预加载物品资源
    /// </summary>
    public static void ProLoading()
    {
        // These are default pool sizes; goblin fights raise them to 120 pickups, 25 damage numbers
        // and 20 enemy blood bars.
        int Count = 25; //物品预加载数量
        int NumCount = 12;//伤害数字预加载数量
        int recordCount = 12; //名字栏预加载数量
        string timeMoney = "icon/money";
        if (GameInfo.isGoblin)
        {
            NumCount = 25;
            Count = 120;
            recordCount = 20;
        }
        good = LoadManager.GetBundleAsset<GameObject>("fight/role", "goodscontroller");
        goodSprite = LoadManager.GetBundleAsset<Sprite>(timeMoney, "gold");
        badgeSprite = LoadManager.GetBundleAsset<Sprite>(timeMoney, "badge");
        // One server type swaps in a different badge sprite from the same bundle.
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.GLLZJ)
        {
            badgeSprite = LoadManager.GetBundleAsset<Sprite>(timeMoney, "glabadge");
        }
        sparSprite = LoadManager.GetBundleAsset<Sprite>(timeMoney, "spar");
        // The prefab is given the gold sprite first, so every clone made below starts with it.
        good.GetComponent<GoodsController>().SetSpriteRenderer(goodSprite);
        for (int i = 0; i < Count; i++)
        {
            GameObject newGood = Instantiate(good);
            if(LayerM.LayerManager.valid)
                LayerM.LayerManager.I.SetLayer(newGood, LayerM.LayerData.UI, "gold");
            GoodsController goodsController = newGood.GetComponent<GoodsController>();
            goodsController.Cache();
            totGoodsControList.Add(goodsController);
        }


        #region 伤害名字栏预加载
        for (int i = 0; i < NumCount; i++)
        {
            // Called NumCount times with the result discarded.
            GameInfo.GetHurtNumber();
        }
        GameObject recordsText = LoadManager.GetBundleAsset<GameObject>("fight/ui", "enenyblood");
        GameObject recordRoleText = LoadManager.GetBundleAsset<GameObject>("fight/ui", "roleblood");
        // Enemy blood bars are created disabled and at zero scale, then added to GameInfo's list.
        for (int i = 0; i < recordCount; i++)
        {
            GameObject recordText = Instantiate(recordsText);
            if (LayerM.LayerManager.valid)
                LayerM.LayerManager.I.SetLayer(recordText, LayerM.LayerData.UI);

            BloodTrack temp = recordText.GetComponent<BloodTrack>();
            temp.SetParent();
            temp.enabled = false;
            recordText.transform.localScale = new Vector3(0, 0, 0);
            GameInfo._listBloodTrack.Add(temp);
        }

        // One role blood bar per role in GameInfo.listRole.
        for (int i = 0; i < GameInfo.listRole.Count; i++)
        {
            GameObject recordsRoleText = Instantiate(recordRoleText);
            if (LayerM.LayerManager.valid)
                LayerM.LayerManager.I.SetLayer(recordsRoleText, LayerM.LayerData.UI);
            BloodTrack temp = recordsRoleText.GetComponent<BloodTrack>();
            temp.SetParent();
            temp.enabled = false;
            recordsRoleText.transform.localScale = new Vector3(0, 0, 0);
            GameInfo._listBloodTrackRole.Add(temp);

        }
        if (GameInfo.fightSType.isPve)
        {
            FightStartPve pve = GameInfo.fightSType.fightStartType as FightStartPve;
            // A PVE fight with a non-empty listChange gets one extra role blood bar.
            if (pve.curFight.listChange != null && pve.curFight.listChange.Count > 0)
            {
                GameObject recordsRoleText = Instantiate(recordRoleText);
                if (LayerM.LayerManager.valid)
                    LayerM.LayerManager.I.SetLayer(recordsRoleText, LayerM.LayerData.UI);
                BloodTrack temp = recordsRoleText.GetComponent<BloodTrack>();
                temp.SetParent();
                temp.enabled = false;
                recordsRoleText.transform.localScale = new Vector3(0, 0, 0);
                GameInfo._listBloodTrackRole.Add(temp);
            }
        }

        #endregion
    }
    /// <summary>
    /// Only the prefab and gold sprite are cleared; the spar and badge sprites stay loaded.
    /// </summary>
    private void OnDestroy()
    {
        good = null;
        goodSprite = null;
    }

}
