/*
 * Refine row whose property string is split on '|' into ListProperty on first read. The list is
 * cached after that.
 */
using System.Collections.Generic;
using SimpleSQL;

public class Base_equip_refine
{

	public Base_equip_refine ()
	{
	}
    /// <summary>
    /// The finalizer only clears the list reference, and it runs only when the garbage collector
    /// finalizes the object.
    /// </summary>
    ~Base_equip_refine()
    {
        _listProperty = null;
    }

    [PrimaryKey]
    public int id { get; set; }

    public int quality { get; set; }

    public int rank { get; set; }

    public int exp { get; set; }

    public int exp2 { get; set; }

    public string coe { get; set; }

    public float prob { get; set; }

    public int coin { get; set; }

    public int type { get; set; }

    public string property { get; set; }

    private List<string> _listProperty;

    public List<string> ListProperty
    {
        get
        {
            if (_listProperty == null)
            {
                _listProperty = new List<string>();
                // Each segment is added as a string without further parsing. For example,
                // "1:2|3:4" gives two entries.
                string[] strAr = property.ToArray('|', true, true);
                for (int i = 0; i < strAr.Length; i++)
                {
                    _listProperty.Add(strAr[i]);
                }
            }
            return _listProperty;
        }
    }
}
