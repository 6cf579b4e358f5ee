/*
 * Shows one character on the outing screen: its name, a box or fight marker chosen by status, and
 * a model loaded through MaidModelLoad. setData parents and activates the object and then loads
 * the model. complete swaps in the new model and starts idle playback after a random delay, as
 * OnEnable does too. onClickModule runs several checks before passing the character's owner uid to
 * MaidTipManage.ShowKill.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaidOutModel : MonoBehaviour 
{
	[SerializeField]
	private GameObject contSpine;
	[SerializeField]
	private GameObject fight;
	[SerializeField]
	private GameObject box;
	[SerializeField]
	private Text txt_name;
	
	private User_maid vo;
	private MaidModelLoad module;
	private string uname;
	
	// Use this for initialization
	void Start () 
	{
			
	}
	
	public void setData(User_maid _vo, Transform parent, string _name)
	{
		uname = _name;
		vo = _vo;
		// Activation triggers OnEnable, which returns early on first use because no model has
		// loaded yet.
		this.gameObject.SetActive(true);
		this.gameObject.transform.SetParent(parent, false);
		updataUI();
	}
	
	private void updataUI()
	{
		if(vo == null)
		{
			return;
		}
		
		// Status 0 shows the box, 1 the fight marker, 2 neither; any other value leaves both as
		// they were.
		if(vo.status == 0)
		{
			box.gameObject.SetActive(true);
			fight.gameObject.SetActive(false);
		}else if(vo.status == 1)
		{
			box.gameObject.SetActive(false);
			fight.gameObject.SetActive(true);
		}else if(vo.status == 2)
		{
			box.gameObject.SetActive(false);
			fight.gameObject.SetActive(false);
		}
		
		txt_name.text = uname;
		loadModel();
	}
	
	// 每一个挂件都用来管理一个Spine，随时参数变化随时加载新Spine，然后删除旧的Spine
	private void loadModel()
	{	
		MaidModelLoad.CreateModel(vo.baseData, complete);	
	}
	
	// 打开时判断是否加载了模型，如果加载了再随机播放，防止开启界面关闭界面对象删除再创建时定时
	void OnEnable()
	{
		dplayModel();
	}
	
	
	// 万一重新加载，需要删除原来的模型.
	private void complete (MaidModelLoad obj)
	{
		// The earlier model is destroyed before the new one is stored, so only one model sits
		// under contSpine.
		if (module != null) {
			Destroy(module.gameObject);
		}
		
		module = obj;
		module.gameObject.transform.SetParent(contSpine.transform, false);
		// Layer 5 is the UI layer.
		module.gameObject.SetLayerRecursively(5);//显示到ui层
		dplayModel();
	}
	
	// 因为在一个UI界面中的多个spine不能同时在一个时机播放，如方法打开时立刻播放DOTween,没什么用另外加一个方法延迟播放
	private void dplayModel()
	{
		if (module == null) {
			return;
		}
		// 利用时间将播放时间错开
		System.Random rd = new System.Random();
		// num is 0 to 19, so the delay is 0 to 1.9 seconds, e.g. 13 gives 1.3 s.
		int num = rd.Next(0, 20);
		this.Invoke("delayPlay", num / 10f);  
	}
	
	private void delayPlay()
	{
		// Cancels any other pending delayPlay, such as one scheduled by both OnEnable and
		// complete, so playback starts only once.
		CancelInvoke("delayPlay");
		if (module != null) {
			module.playIdle_1And2();
		}
	}
	
	public void onClickModule()
	{
		// Checks run in order: own character, status 2, status 1, then the VIP limit.
		if(vo.uid == DataPort.user.GetUser().uid)
		{
			DataPort.tip.ViewSys(Language.Get(367));
			return;
		}
		if(vo.status == 2)
		{
			// 远征中
			DataPort.tip.ViewSys(Language.Get(31044));
			return;
		}
		if(vo.status == 1)
		{
			DataPort.tip.ViewSys(Language.Get(31045));
			return;
		}
		
		//vip 
		Base_vip vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		// Example: headoff 3 with headoffNum 3 gives 0 and is refused; any nonzero difference goes
		// on.
		if (vip.headoff - DataPort.user.data.headoffNum == 0) {
			DataPort.tip.ViewSys(Language.Get(31017));
			return;
		}
		Maid.MaidTipManage.instance.ShowKill(vo.uid);
	}
	
	// 移除定时器
	void OnDestroy()
	{
		CancelInvoke("delayPlay");
	}
}
