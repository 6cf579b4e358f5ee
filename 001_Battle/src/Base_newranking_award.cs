using UnityEngine;
using SimpleSQL;
using LitJson;

/// <summary>
/// Award tier keyed by rmin and filled from LitJson by SetData. It has no constructor of its own,
/// so callers create it with new and then call SetData.
/// </summary>
public class Base_newranking_award
{

    [PrimaryKey]
    public int rmin { get; set; }
    public int rmax { get; set; }
    public int type { get; set; }
    public string name { get; set; }
    public string award { get; set; }

    /// <summary>
    /// Each field is copied only when its key is present, so a missing rmax leaves 0 on a new
    /// object.
    /// </summary>
    public void SetData(JsonData data)
    {
        if (data.Contains("rmin"))
            rmin = (int)data["rmin"];
        if (data.Contains("rmax"))
            rmax = (int)data["rmax"];
        if (data.Contains("type"))
            type = (int)data["type"];
        if (data.Contains("name"))
            name = data["name"].ToString();
        if (data.Contains("award"))
            award = data["award"].ToString();
    }
}
