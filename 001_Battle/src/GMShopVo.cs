/*
 * Holds a GM shop page flag that Reset clears to zero, and a controller whose static Instance is
 * set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class GMShopVo
{
	public int openGM;
	public void Reset ()
	{
		openGM=0;
	}
	public int ShowGMPage{
		get{
			return openGM;
		}

	}
}

public class BaseGMShopController : UIViewController<GMShopVo>
{
	public static BaseGMShopController Instance;
	protected virtual void OnEnable ()
	{
	}

	protected virtual void OnDisable ()
	{
	}

	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}
	public virtual void OnDestroy ()
	{
		Instance = null;
	}
	public virtual void OnUIClose ()
	{
		// Closing only hides the panel, so Instance stays set.
		gameObject.SetActive (false);
	}
}
