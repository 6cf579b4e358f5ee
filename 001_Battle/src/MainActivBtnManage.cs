/*
 * Holds serialized references to a server button, an activity button and a container. Start calls
 * init, whose body is empty.
 */
using UnityEngine;

public class MainActivBtnManage : MonoBehaviour
{
	#region 变量
	
	[SerializeField]
	GameObject btnServer;
	[SerializeField]
	GameObject btnActiv = null;
	[SerializeField]
	Transform container = null;

	#endregion
	
	#region Unity回调方法

	// Use this for initialization
	void Start()
	{
		init();
	}

	#endregion

	#region 控制方法

	void init()
	{

	}

	#endregion
}
