/*
 * Row type keyed by id, holding a name, prizes and ratio strings and an integer max.
 */
using SimpleSQL;
public class base_corner
{
    public base_corner ()
    {
    }

    [PrimaryKey]
    public int id {
        get;
        set;
    }

    public string name {
        get;
        set;
    }

    public string prizes {
        get;
        set;
    }

    public string ratio {
        get;
        set;
    }
    public int max {
        get;
        set;
    }

}
