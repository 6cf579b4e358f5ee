/*
 * Keeps a black fallback camera across scenes. Before the first scene loads, CreatBg builds a
 * far-off GameObject holding a camera, this component and a full-screen black canvas image, and
 * marks it DontDestroyOnLoad. Awake sets the camera to clear to solid black at depth -9999, so
 * other cameras render after it. Each LateUpdate turns it on when no camera exists or no other
 * camera clears with Skybox or SolidColor. Once such a camera appears, it schedules its own
 * disabling 0.5 seconds later. View and LateUpdate share isDelayIng and the pending Invoke.
 */
using M;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(99999)]
public class DefalutBg : BaseISingleton<DefalutBg>
{
	private Camera camera;
	private bool isDelayIng = false;
	
	
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	public static void CreatBg()
	{
		var go = new GameObject("DefaultBg", typeof(Camera),typeof(DefalutBg));
		go.transform.position = new Vector3(99999f, 99999f, 99999f);
		var camera = go.GetComponent<Camera>();
		
		//给Camera添加一个Canvas
		var goC = new GameObject("Canvas");
		goC.transform.SetParent(go.transform,false);
		var canvas = goC.AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = camera;
		
		//给Canvas添加一个Image
		var bg = new GameObject("Bg");
		bg.transform.SetParent(goC.transform, false);
		var image = bg.AddComponent<Image>();
		
		image.rectTransform.anchorMin = Vector2.zero;
		image.rectTransform.anchorMax = Vector2.one;
		image.rectTransform.localPosition = Vector3.zero;
		image.rectTransform.localEulerAngles = Vector3.zero;
		image.color = Color.black;
		DontDestroyOnLoad(go);
	}
	

	protected override void Awake()
	{
		if(!CheckInstance())
		{
			return;
		}
		camera = GetComponent<Camera>();
		camera.allowHDR = false;//关掉
		camera.clearFlags = CameraClearFlags.SolidColor;
		camera.backgroundColor = Color.black;
		camera.depth = -9999f;
	}
	
	/// <summary>
	/// 加载的场景 加载完成前不确定有几个主摄像机 此时设置boolean参数点击全区会触发穿透 所以延迟0.5s响应
	/// </summary>
	/// <param name="view">是否显示</param>
	public void View(bool view)
    {
	    if (IsInvoking())
	    {
		    CancelInvoke();
	    }
	    
	    if (!view)
	    {
		    isDelayIng = true;
			// Hiding is delayed by 0.5 seconds, as the summary above explains. Showing takes
			// effect at once.
			Invoke("delayEnabled",0.5f);
	    }
	    else
	    {
		    isDelayIng = false;
		    this.camera.enabled = view;
	    }
    }

	void delayEnabled()
	{
		isDelayIng = false;
		this.camera.enabled = false;
	}

	void LateUpdate()
	{
		// With no cameras at all it enables itself immediately and skips the scan.
		if (Camera.allCamerasCount == 0)
		{
			this.camera.enabled = true;
			return;
		}

		if (Camera.allCamerasCount > 0)
		{
			//判断房间创建的摄像机是否全部为无限快关闭了
			bool b = true;
			foreach (var cam in Camera.allCameras)
			{
				if (cam != this.camera)
				{
					if (cam.clearFlags == CameraClearFlags.Skybox || cam.clearFlags == CameraClearFlags.SolidColor)
					{
						b = false;
						break;
					}
				}
			}

			if (!b)
			{
				// isDelayIng keeps the 0.5 second timer from being restarted every frame, which
				// would keep postponing the disable.
				if (this.camera.enabled && !isDelayIng)
				{
					if (IsInvoking())
					{
						CancelInvoke();
					}
					isDelayIng = true;
					Invoke("delayEnabled",0.5f);
				}
			}
			else
			{
				if (!this.camera.enabled)
				{
					// Cancels a pending delayEnabled so it cannot switch the camera off right
					// after it is re-enabled here.
					if (IsInvoking())
					{
						isDelayIng = false;
						CancelInvoke();
					}
					this.camera.enabled = true;
				}
			}

		}
	}
}
