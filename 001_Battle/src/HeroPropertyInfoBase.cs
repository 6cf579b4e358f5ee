/*
 * Base for property info panels: it holds localized label texts and empty virtual UpdateUI
 * overloads that subclasses override.
 */
using TMPro;
using UnityEngine;

public class HeroPropertyInfoBase : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI[] languageLabel = null;

    public virtual void UpdateUI(Property p, int career) { }
    public virtual void UpdateUI(Property po, Property pa, int career) { }
    public virtual void UpdateUI(Property property, Property propertyUp) { }
    public virtual void UpdateUI(string _pro) { }
}
