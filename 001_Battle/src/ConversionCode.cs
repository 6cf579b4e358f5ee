/*
 * Wires the confirm and close buttons to their handler methods once, when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConversionCode : MonoBehaviour {

	[SerializeField]
	private Text txt_code;
	[SerializeField]
	private Button btn_makeSure;
	[SerializeField]
	private Button btn_close;
	protected void Reset()
	{

	}
	// Use this for initialization
	void Start () {
		btn_makeSure.onClick.AddListener(MakeSure);
		btn_close.onClick.AddListener(Close);
	}
	
	private void MakeSure(){

	}
	public void Close(){

	}
	
	protected void OnDestroy()
	{
		
	}
}
