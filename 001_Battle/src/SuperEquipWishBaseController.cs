/*
 * Base component for artifact wish panels; subclasses override SetData.
 */
using UnityEngine;

public class SuperEquipWishBaseController : MonoBehaviour
{//神器祝福基类

	public virtual void SetData(User_artifact ua,bool isShow)
	{//设置数据

	}
}
