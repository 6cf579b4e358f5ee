/*
 * Banner line view; SetData writes the given string to its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyGameRunningMessageCell : MonoBehaviour
{

    [SerializeField]
    Text txt_info;

    public void SetData(string data)
    {
        txt_info.text = data;
    }
}
