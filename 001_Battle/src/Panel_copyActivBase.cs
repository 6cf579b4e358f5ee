/*
 * Base class for the copy-activity panel, holding the static single reference and empty virtual
 * lifecycle and close hooks that derived panels such as Panel_CopyActiv override.
 */
using UnityEngine;

public class Panel_copyActivBase : MonoBehaviour
{
    public static Panel_copyActivBase single;
    public virtual void Awake() { }
    public virtual void Start() { }
    public virtual void OnBeforeEnter() { }
    public virtual void OnAfterEnter() { }
    public virtual void OnClickClose() { }
    public virtual void OnDestroy() { }

    // Update is called once per frame
    void Update()
    {

    }
}
