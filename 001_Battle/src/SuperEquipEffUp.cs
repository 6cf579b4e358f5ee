/*
 * Shows the given number inside localized text 10076 on a single label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SuperEquipEffUp : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtNum;

    public SuperEquipEffUp() { }

    public void SetText(string _num)
    {
        txtNum.text = Language.Get(10076, new string[] { _num.ToString() });
    }
}
