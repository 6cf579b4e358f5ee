/*
 * Holds an owned item stack and implements IEquipStrengthenable from its base item. BaseItem is
 * looked up lazily from DataPort.item.ListBaseItem by iid, and the cache is cleared by SetData and
 * Reset. The strengthening properties read the base item's type and propertyData, and fall back to
 * fixed defaults when the type is not 6.
 */
using LitJson;

public class User_item : IEquipStrengthenable
{
    private Base_item baseItem;

    public User_item()
    {
    }

    public User_item(int iid, int num)
    {
        this.iid = iid;
        this.num = num;
    }

    public User_item(JsonData data)
    {
        this.SetData(data);
    }

    public int id
    {
        get;
        set;
    }

    public int uid
    {
        get;
        set;
    }

    public int iid
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public Base_item BaseItem
    {
        get
        {
            // No lookup is made while iid is 0, so BaseItem stays null. A failed Find also leaves
            // null, and the lookup is retried on the next access.
            if (this.baseItem == null && this.iid != 0 && this.baseItem == null)
            {
                this.baseItem = DataPort.item.ListBaseItem.Find((Base_item d) => d.id == this.iid);
            }
            return this.baseItem;
        }
    }

    public void SetData(JsonData data)
    {
        // All four keys are required and strictly cast.
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.iid = (int)data["iid"];
        this.num = (int)data["num"];
        this.Reset();
    }

    public void Reset()
    {
        this.baseItem = null;
    }

    public User_item Copy()
    {
        return new User_item
        {
            id = this.id,
            uid = this.uid,
            iid = this.iid,
            num = this.num
        };
    }

    public int EquipableId
    {
        get
        {
            return this.id;
        }
    }

    public bool IsCanSthrengthen
    {
        get
        {
            // Dereferences BaseItem, so with iid 0 or an unknown iid this throws before any
            // strengthening property can reach its default.
            return this.BaseItem.type == 6;
        }
    }

    public int EquipStrengthenExp
    {
        get
        {
            if (this.IsCanSthrengthen)
            {
                // Reads the same exp key as EquipStrengthenBaseExp.
                return (int)this.BaseItem.propertyData["exp"];
            }
            return 0;
        }
    }

    public int EquipStrengthenPartType
    {
        get
        {
            if (this.IsCanSthrengthen)
            {
                return (int)this.BaseItem.propertyData["type"];
            }
            // -1 when the item is not type 6. The multiple below falls back to 1, and both exp
            // properties fall back to 0.
            return -1;
        }
    }

    public float EquipStrengthenPartExpEx
    {
        get
        {
            if (this.IsCanSthrengthen)
            {
                // Parsed through text, so either a JSON int or a double works.
                return float.Parse(this.BaseItem.propertyData["multiple"].ToString());
            }
            return 1f;
        }
    }

    public int EquipStrengthenBaseExp
    {
        get
        {
            if (this.IsCanSthrengthen)
            {
                return (int)this.BaseItem.propertyData["exp"];
            }
            return 0;
        }
    }

    public int EquipStrengthenType
    {
        get
        {
            // The same constant for every User_item.
            return 1;
        }
    }
}
