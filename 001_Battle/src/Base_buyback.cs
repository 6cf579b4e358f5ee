/*
 * Buyback row whose cost string has the form type:amount. money parses the second part, and
 * moneyType returns the first. Each one splits cost again on every read.
 */
using SimpleSQL;

public class Base_buyback
{
    public Base_buyback() { }

    [PrimaryKey]
    public int id { get; set; }

    public int type { get; set; }

    public string content { get; set; }

    public string award { get; set; }

    public string cost { get; set; }

    public int money
    {
        get
        {
            // Needs a part after the first ':' or indexing throws.
            string[] str = cost.ToArray(':', true, true);
            return int.Parse(str[1]);
        }
    }

    public string moneyType
    {
        get
        {
            string[] str = cost.ToArray(':', true, true);
            return str[0];
        }
    }
}
