/*
 * Shows one function button's name and icon. The data comes from a Base_openFunc row, or from the
 * BtnFuncCellType enum itself when no row is set. Both setIco overloads store the type and then
 * call UpdateUI. moveTo slides the cell with iTween and runs a stored callback when it arrives.
 */
using UnityEngine;
using System.Collections;
using System;
using M;
using DB;
using UnityEngine.UI;

public class BtnFuncCell : MonoBehaviour
{
	[SerializeField]
	private Image BG;
	[SerializeField]
	private Image img;
	[SerializeField]
	private Sprite sprRoleMan;
	[SerializeField]
	private Sprite sprRoleGirl;
	[SerializeField]
	private Sprite[] sprArr;
	[SerializeField]
	private LanguageLabel txt_name;

	private Action CB;
	[SerializeField]
	private BtnFuncCellType currType = BtnFuncCellType.z召唤;
	private Base_openFunc vo;

	void Start()
	{

	}
	public BtnFuncCellType BtnType
	{
		get { return currType; }
	}
	void OnValidate()
	{
	}
	public void setIco(Base_openFunc _vo)
	{
		vo = _vo;
		// The row id is taken as the enum value, so row ids must match BtnFuncCellType members.
		currType = (BtnFuncCellType)Enum.ToObject(typeof(BtnFuncCellType), vo.id);
		UpdateUI();
	}
	public void setIco(BtnFuncCellType _btnCellType)
	{
		// Takes the first base_openfunc row whose typeID is the enum's integer value and whose tip
		// is 1; a null result makes UpdateUI fall back to the enum.
		vo = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + _btnCellType.GetHashCode() + " and tip=1", string.Empty);

		currType = _btnCellType;
		UpdateUI();
	}

	public void moveTo(Vector2 endXY, float time, float delayTimer, Action _CB)
	{
		CB = _CB;
		Hashtable args = new Hashtable();
		args.Add("delay", delayTimer);
		args.Add("time", time);
		args.Add("islocal", true);
		args.Add("x", endXY.x);
		args.Add("y", endXY.y);
		args.Add("oncomplete", "moveToEnd");
		iTween.MoveTo(gameObject, args);
	}

	void moveToEnd()
	{
		// iTween calls this by name through oncomplete and runs the callback saved by the last
		// moveTo.
		if (null != CB)
			CB();
	}

	void UpdateUI()
	{
		if (null != vo)
		{
			txt_name.text = vo.name2;
			if (vo.tipico != -1)
			{
				Sprite spr = GetIconFunc(vo.tipico);
				if (spr != null)
				{
					img.sprite = spr;
				}
			}

		}
		else
		{
			int idx = currType.GetHashCode();
			// The label is element 1 of ToArray('_', true, true) on the enum's name, and the icon
			// index is the enum's integer value minus one.
			txt_name.text = currType.ToString().ToArray('_', true, true)[1];
			Sprite spr = GetIconFunc(idx - 1);
			if (spr)
			{
				img.sprite = spr;
			}
		}

	}

	public Sprite GetIconFunc(int iconid)
	{
		Sprite spr = null;
		// In-range ids pick sprArr[iconid], except 24, which picks sprRoleMan when roleId is 1001
		// and sprRoleGirl otherwise; a miss falls back to sprArr[0].
		if (iconid != -1 && iconid < sprArr.Length)
		{
			if (iconid == 24)
			{
				if (DataPort.user.data.roleId == 1001)
				{
					spr = sprRoleMan;
				}
				else if (DataPort.user.data.roleId == 3000)
				{
					spr = sprRoleGirl;
				}
				else
				{
					spr = sprRoleGirl;
				}
			}
			else
			{
				spr = sprArr[iconid];

			}
		}
		if (spr == null)
		spr = sprArr[0];
		return spr;
	}

}

