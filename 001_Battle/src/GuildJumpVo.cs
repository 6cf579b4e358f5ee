/*
 * Holds the name of a view to open, plus an optional payload object that is null by default.
 */
using UnityEngine;

public class GuildJumpVo
{
    public object data;
    public string viewName = string.Empty;
    public GuildJumpVo(string _uiviewName, object _data = null)
    {
        viewName = _uiviewName;
        data = _data;
    }

}
