/*
 * Holds a view name paired with its GameObject, both set by the constructor.
 */
using UnityEngine;

public class TopVO
{
    public string viewName = "";
    public GameObject view = null;
    public TopVO(string _viewName, GameObject _obj)
    {
        viewName = _viewName;
        view = _obj;
    }
}
