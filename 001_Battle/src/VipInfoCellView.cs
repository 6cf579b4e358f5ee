/*
 * Writes a string into the Text component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipInfoCellView : MonoBehaviour {

    public void SetData(string value)
    {
        Text text = gameObject.GetComponent<Text>();
        text.text = value;
    }
}
