/*
 * Shows one contact-info row. SetInfo splits a '|'-separated string into a label, the info,
 * alternate content and an action code. OnClick copies the content to the clipboard or opens it as
 * a URL.
 */
using UnityEngine;

public class OptionsTelInfo : MonoBehaviour {

    [SerializeField]
    UnityEngine.UI.Text txt;

    string label;   //描述
    string info;    //信息
    string cjInfo = "0";    //横竖文本
    int copyOrJump; //是否复制或跳转 1复制 2跳转

    void Awake()
    {
    	txt.text = string.Empty;
    }

	void Start () {
		txt.text = label+info;
	}

	public void SetInfo(string strs){

		var arr = strs.ToArray('|',true,true);
		// At least four fields are required; otherwise the row hides itself.
		if(arr==null||arr.Length<4){
			this.gameObject.SetActive(false);
			return;
		}

		label = arr[0];
		info = arr[1];
        cjInfo = arr[2];
		copyOrJump = int.Parse(arr[3]);
		txt.text = label+info;
	}



	public void OnClick(){
        // A third field of "0" means the displayed info itself is used.
        string content = cjInfo.Equals("0") ? info : cjInfo;
		if(copyOrJump==1){

			com.pelsalio.starutil.StarUtil.SetPrimaryClip(content);
            DataPort.tip.ViewSys(Language.Get(38058));
		}else if(copyOrJump==2){
			Application.OpenURL(content);
		}
	}
}
