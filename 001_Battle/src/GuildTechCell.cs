using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only holds serialized references and has no behaviour of its own.
/// </summary>
public class GuildTechCell : MonoBehaviour {
    [SerializeField] private Image icon;
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_info;
    [SerializeField] private UISliderController slider;
    [SerializeField] private Text txt_prog;
    [SerializeField] private Text txt_buttonInfo;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
