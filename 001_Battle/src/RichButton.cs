/*
 * Shows a label, a money icon and a number on a button. The vo setter and initData both end in
 * updateUI, which loads the icon sprite by name from the icon/money bundle. initData creates the
 * RichButtonVo on first use, and its constructor fills label with a localized default.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class RichButton : MonoBehaviour
{
	//UI引用
	[SerializeField] private TextMeshProUGUI label;
	[SerializeField] private Image icon;
	[SerializeField] private TextMeshProUGUI num;
	
	//数据
	private RichButtonVo _vo;

	public RichButtonVo vo
	{
		set
		{
			_vo = value;
			updateUI();
		}
		get
		{
			return _vo;
		}
	}
	
	public void initData(RichButtonVo vo)
	{
		initData(vo.label, vo.icon, vo.num);
	}
	public void initData(string label, string icon, string num)
	{
		if (_vo == null)
		{
			_vo = new RichButtonVo();
		}
		
		_vo.label = label;
		_vo.icon = icon;
		_vo.num = num;
		
		updateUI();
	}
	
	private void updateUI()
	{
		this.label.text = _vo.label;
		this.icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/money", _vo.icon);
		this.num.text = _vo.num;
	}
	
	protected void OnDestroy()
	{
		this.icon.sprite = null;
		_vo = null;
	}
}

public class RichButtonVo
{
	public string label;
	public string icon;
	public string num;
	public RichButtonVo()
	{
		label = Language.Get("pverGrow_3");
	}
}
