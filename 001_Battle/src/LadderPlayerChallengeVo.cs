/*
 * Holds one ladder opponent parsed from server JSON: uid, name, level, rank, power, the low-score
 * flag and the pets built from the "pets" array. For low-score challenges the level property
 * reports the current player's level instead of the opponent's.
 */
using System.Collections;
using System.Collections.Generic;

public class LadderPlayerChallengeVo
{
    public string type;
    public string uid;
    public string name;
    private int _level;
    public int rank;
    public int fight;
    public bool isLowChallenge = false;//是否是低分挑战Vo
    public List<User_pet> pets = new List<User_pet>();

    /// <summary>
    /// Reads come from the player data while isLowChallenge is true, even though writes still store
    /// _level.
    /// </summary>
    public int level
    {
        set
        {
            _level = value;
        }
        get
        {
            return isLowChallenge ? DataPort.user.GetUser().lv : _level;
        }
    }

    /// <summary>
    /// Every key is optional, and a missing one leaves the field unchanged; "pets", when present,
    /// replaces the whole pet list.
    /// </summary>
    public void SetData(LitJson.JsonData data)
    {
        if (((IDictionary)data).Contains("uid"))
        {
            this.uid = (string)data["uid"];
        }

        if (((IDictionary)data).Contains("name"))
        {
            this.name = (string)data["name"];
        }

        if (((IDictionary)data).Contains("lv"))
        {
            this._level = (int)data["lv"];
        }

        if (((IDictionary)data).Contains("rank"))
        {
            this.rank = (int)data["rank"];
        }

        if (((IDictionary)data).Contains("fight"))
        {
            this.fight = (int)data["fight"];
        }

        if (((IDictionary)data).Contains("isLowChallenge"))
        {
            this.isLowChallenge = (bool)data["isLowChallenge"];
        }
        if (((IDictionary)data).Contains("pets"))
        {
            setPets(data["pets"]);
        }
    }

    /// <summary>
    /// The explicit flag is applied after parsing, so it overrides any "isLowChallenge" in the
    /// JSON.
    /// </summary>
    public void SetData(LitJson.JsonData data, bool isLowChallenge)
    {
        SetData(data);
        this.isLowChallenge = isLowChallenge;
    }

    private void setPets(LitJson.JsonData jsonData)
    {
        this.pets = getUserPet(jsonData);
    }

    private List<User_pet> getUserPet(LitJson.JsonData jd)
    {
        List<User_pet> pets = new List<User_pet>();
        // An empty pets array shows tip 25026 but still returns an empty list.
        if (jd.Count == 0)
        {
            DataPort.tip.ViewDialogTop(Language.Get(25026));
        }
        for (int i = 0; i < jd.Count; i++)
        {
            User_pet pet = new User_pet(jd[i]);
            pets.Add(pet);
        }
        return pets;
    }

    /// <summary>
    /// Empties and drops the pet list, so pets is null afterwards.
    /// </summary>
    public void remove()
    {
        if (pets != null)
        {
            pets.Clear();
        }
        pets = null;
    }
}
