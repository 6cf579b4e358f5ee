/*
 * Shows one star badge by switching child objects. Awake applies the serialized type and value
 * through setStarType, which hides the four silver and gold children and then turns on at most one
 * of them. The normal star object is never toggled here.
 */
using UnityEngine;

public class OneStar : MonoBehaviour
{
	// 普通星
	[SerializeField] private GameObject starNormal;
	// 银色星1
	[SerializeField] private GameObject starW1;
	// 银色星2
	[SerializeField] private GameObject starW2;
	// 金色星1
	[SerializeField] private GameObject starG1;
	// 金色星2
	[SerializeField] private GameObject starG2;

	public static int TYPE_NORMAL = 0;
	public static int TYPE_SILVER = 1;
	public static int TYPE_Gold = 2;
	
	[SerializeField] private int typeCurrent = TYPE_NORMAL;
	[SerializeField] private int _value = 1;

	void Awake ()
	{
		setStarType(typeCurrent, _value);
	}
	
	public void setStarType(int type, int value)
	{
		starW1.gameObject.SetActive(false);
		starW2.gameObject.SetActive(false);
		starG1.gameObject.SetActive(false);
		starG2.gameObject.SetActive(false);

		// Type 0 returns right after the reset, and a value other than 1 or 2 also leaves every
		// coloured star hidden.
		if (type == TYPE_NORMAL)
		{
			return;
		}
		else if(type == TYPE_SILVER)
		{
			if (value == 1)
				starW1.gameObject.SetActive (true);
			else if(value == 2)
				starW2.gameObject.SetActive (true);
		}
		else if(type == TYPE_Gold)
		{
			if (value == 1)
				starG1.gameObject.SetActive (true);
			else if(value == 2)
				starG2.gameObject.SetActive (true);
		}
	}
	
	

	
}
