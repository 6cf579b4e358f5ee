/*
 * Binds the town background-music toggle and the UI-music toggle to the flags in
 * DataPort.option.user, with a checkmark object mirroring each toggle. Start copies the stored
 * flags into the toggles before adding the listeners. The handlers update the flags and keep
 * isStopAllMusic in step: either toggle turning on clears it, and it is set once both are off. The
 * options are saved when the component is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LitJson;

//音乐开关
public class OptionsSoundsSwitch : MonoBehaviour
{
    [SerializeField]
    Toggle Toggle_CitySount;//城镇BGM开关
    [SerializeField]
    Transform Toggle_CitySoun_ok;//勾
    [SerializeField]
    Toggle Toggle_GameUiMusic;//界面音乐开关
	[SerializeField]
    Transform Toggle_GameUiMusic_ok;//勾

    bool isSample = false;

    static Action<JsonData> cof;

    void Awake()
    {
    }

    void Start()
    {
        // Without user options the toggles keep their editor state and no listeners are attached,
        // so changes are not recorded.
        if(DataPort.option.user == null) {
            return;
        }

        Toggle_CitySount.isOn = DataPort.option.user.isPlayTownsMusic;
        Toggle_GameUiMusic.isOn = DataPort.option.user.isPlayUiMusic;

        Toggle_CitySoun_ok.gameObject.SetActive(Toggle_CitySount.isOn);
        Toggle_GameUiMusic_ok.gameObject.SetActive(Toggle_GameUiMusic.isOn);

        // The listeners are added after isOn is assigned, so loading the initial values does not
        // run the handlers.
        Toggle_CitySount.onValueChanged.AddListener(OnValueChanged_City);
        Toggle_GameUiMusic.onValueChanged.AddListener(OnValueChanged_Ui);
    }

    //保存
    public void ToSave()
    {
        // This local cof hides the static field of the same name; the callback only logs the JSON
        // passed back by Save.
        Action<JsonData> cof = new Action<JsonData>( delegate(JsonData j) {
            Debug.Log( "j.json:" + j.ToJson() );
            if(j.Keys.Contains("uOptions")){
	        }
        } );
        DataPort.option.Save( cof );
    }

    void OnValueChanged_City(bool check){
        DataPort.option.user.isPlayTownsMusic = check;
        Toggle_CitySoun_ok.gameObject.SetActive( check );

        if( check ) {
            DataPort.option.user.isStopAllMusic = false;
            isSample = true;
            isSample = false;
        } else {
            // Example: turning town music off while UI music is on leaves isStopAllMusic false;
            // with both off it becomes true.
            if( !DataPort.option.user.isPlayUiMusic ) {
                DataPort.option.user.isStopAllMusic = true;
            }
        }
    }

    void OnValueChanged_Ui(bool check){
        DataPort.option.user.isPlayUiMusic = check;
        Toggle_GameUiMusic_ok.gameObject.SetActive( check );

        if( check ) {
            DataPort.option.user.isStopAllMusic = false;
            isSample = true;
            isSample = false;
        } else {
            if( !DataPort.option.user.isPlayTownsMusic ) {
                DataPort.option.user.isStopAllMusic = true;
            }
        }
    }

    protected void OnDestroy() {
        // Saving here means every change made while the panel was open is kept when it closes.
        ToSave();
    }
}
