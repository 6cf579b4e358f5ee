/*
 * Defines three box row types. Only Base_box_score_shop has logic: it splits its info string into
 * three parallel arrays. numOrScore then picks the item count and score whose buy-count threshold
 * matches the count that DataPort.box.boxPointsTW.num returns for this row. The arrays are parsed
 * once and reused on every later read.
 */
#region Base_box_petequip
public class Base_box_petequip
{
    public Base_box_petequip() { }

    public int id { get; set; }

    public string award { get; set; }

    public int type { get; set; }
}
#endregion

#region Base_box_pokedex

public class Base_box_pokedex
{
    public Base_box_pokedex() { }

    public int id { get; set; }

    public string award { get; set; }

    public string name { get; set; }

    public string ratio { get; set; }

    public string pitNum { get; set; }

    public string lastNum { get; set; }

    public string rebate { get; set; }
}
#endregion 

#region Base_box_score_shop

public class Base_box_score_shop
{
    string[] buyNumArr;
    string[] itemNumArr;
    string[] scoreArr;

    /// <summary>
    /// Splits info on '|' and then splits each of the first three segments on ','. Segment 0 holds
    /// thresholds, segment 1 item counts and segment 2 scores, all paired by index. This runs only
    /// while buyNumArr is null, so later changes to info are ignored.
    /// </summary>
    private void setArr()
    {
        if (buyNumArr == null)
        {
            string[] strArr = info.ToArray('|', true, true);
            buyNumArr = strArr[0].ToArray(',', true, true);
            itemNumArr = strArr[1].ToArray(',', true, true);
            scoreArr = strArr[2].ToArray(',', true, true);
        }
    }
    public Base_box_score_shop() { }

    public int id { get; set; }

    public string name { get; set; }

    public string award { get; set; }

    public int quality { get; set; }

    public string info { get; set; }
    /// 商店banner的物品数量和积分数量
    public int[] numOrScore {
        get {
            setArr();
            int buyNum = DataPort.box.boxPointsTW.num(this);
            int index = 0,cost=0;
            // Example with thresholds [0,5,10]: a count of 7 picks index 1, and a count of 12
            // picks index 2 through the last-entry case. A count below every threshold never
            // breaks, so index stays 0. The i+1 lookup is only reached before the last entry.
            for (int i = 0; i < buyNumArr.Length; i++)
            {
                cost = int.Parse(buyNumArr[i]);
                if (cost == buyNum) { index = i; break; }
                else if(i == buyNumArr.Length - 1 && buyNum >= cost){ index = i; break;}
                else if (cost < buyNum && int.Parse(buyNumArr[i + 1]) > buyNum) { index = i; break; }
            }
            return new int[] { int.Parse(itemNumArr[index]), int.Parse(scoreArr[index]) };
        }
    }
}
#endregion
