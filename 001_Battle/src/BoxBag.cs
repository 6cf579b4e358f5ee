/*
 * Keeps the player's card-draw box state from server JSON and works out which free draws are
 * available. Each Load method creates its record on the first call and updates it afterwards,
 * raising the matching event. Load and LoadTW then call PumpCardCountDown, which starts one global
 * timer per draw type from the stored remaining time. Each timer's tick handler writes the
 * remaining seconds back and clears that type's free flag. Its end handler sets the flag and
 * refreshes red-dot message paths.
 */
using System;
using System.Collections.Generic;
using LitJson;
public class BoxBag:IPort
{
	private bool isHeroFree = false;
	private bool isEquipFree;
	private bool isDrawFree;
	private bool isHeroFreeTW = false;
	private bool isEquipPetFree;

	public User_box userBoxData;                        //台湾新单宝箱数据
	public User_box_pump userBoxDataTW;                 //台湾宝箱数据
	public User_box_points boxPointsTW;                 //宝箱积分
	public User_box_points_shop boxPointsShopTW;        //积分宝箱兑换数据
	public List<User_box_show> userBoxShowTWList = new List<User_box_show>();
	/// <summary>
	/// 背包被修改时调用
	/// </summary>
	public event Action<User_box> onValueChanged;
	public event Action<User_box_pump> onValueChangedTW;
	public event Action<User_box_show> onValueChangedShowTW;
	public event Action<User_box_points> onValueChangedPointTW;
	public event Action<User_box_points_shop> onValueChangedPointShopTW;

	public bool IsHeroFreeTW
	{
		get {
			// With the Enough limit type, a used-up VIP allowance turns a finished timer back into
			// not free.
			return isHeroFreeTW && IsCardHeroCanDraw(1) == 0;
		}
	}
	public bool IsHeroFree {
		get {
			return isHeroFree && IsCardHeroCanDraw(1) == 0;
		}
	}

	public bool IsEquipFree {
		get {
			return isEquipFree;
		}
	}

	public bool IsDrawFree {
		get {
			return isDrawFree;
		}
	}

	public bool IsEquipPetFree {
		get {
			return isEquipPetFree;
		}
	}

	private bool inBoxLimitShop = true;//计费是否显示宝箱道具限购商店。
	public bool InBoxLimitShop{
		get{
			return inBoxLimitShop;
		}
	}

	public void LoadInBoxLimitShop(LitJson.JsonData jsonData){
		// bool.Parse accepts only true or false text, case-insensitive; anything else throws
		// FormatException.
		inBoxLimitShop = bool.Parse (jsonData.ToString ());
	}
	/// <summary>
	/// 析构
	/// </summary>
	~BoxBag ()
	{
		onValueChanged = null;
	}


	public void Load (JsonData jsonData)
	{
		// Only an update of existing data raises onValueChanged; the first load does not.
		if (userBoxData == null) {
			userBoxData = new User_box (jsonData);
		} else {
			userBoxData.SetData (jsonData);
			if (onValueChanged != null) {
				onValueChanged (userBoxData);
			}
		}
		PumpCardCountDown ();
	}

	public void LoadTW (JsonData jsonData)
	{
		if (userBoxDataTW == null) {
			userBoxDataTW = new User_box_pump (jsonData);
		} else {
			userBoxDataTW.SetData (jsonData);
			if (onValueChangedTW != null) {
				onValueChangedTW (userBoxDataTW);
			}
		}
		PumpCardCountDown ();
	}

	/// <summary>
	/// Merges entries by id: known ids are updated in place, unknown ones appended, and
	/// onValueChangedShowTW is raised once with null, so listeners read userBoxShowTWList
	/// themselves.
	/// </summary>
	public void LoadBoxShowTW (JsonData jsonData)
	{
		if (jsonData == null) {
			return;
		}
		if (jsonData.IsArray) {
			int bid = 0;
			bool isHave = false;
			for (int a = 0; a < jsonData.Count; a++) {
				isHave = false;
				bid = int.Parse (jsonData [a] ["id"].ToString ());
				// The scan does not stop at a match, so every list entry with that id receives the
				// data.
				for (int i = 0; i < userBoxShowTWList.Count; i++) {
					if (bid == userBoxShowTWList [i].id) {
						isHave = true;
						userBoxShowTWList [i].SetData (jsonData [a]);
					}
				}
				if (!isHave) {
					userBoxShowTWList.Add (new User_box_show (jsonData [a]));
				}
			}
		} else {
			bool isHave = false;
			int bid = int.Parse (jsonData ["id"].ToString ());
			for (int i = 0; i < userBoxShowTWList.Count; i++) {
				if (bid == userBoxShowTWList [i].id) {
					isHave = true;
					userBoxShowTWList [i].SetData (jsonData);
				}
			}
			if (!isHave) {
				userBoxShowTWList.Add (new User_box_show (jsonData));
			}
		}
		if (onValueChangedShowTW != null) {
			onValueChangedShowTW (null);
		}
	}

	public void LoadPointsTW (JsonData jsonData)
	{
		if (jsonData != null) {
			if (boxPointsTW == null) {
				boxPointsTW = new User_box_points (jsonData);
			} else {
				boxPointsTW.SetData (jsonData);
			}
			// Raised with null after both creation and update, unlike Load.
			if (onValueChangedPointTW != null) {
				onValueChangedPointTW (null);
			}
		}
	}


	public void LoadPointsShopTW (JsonData jsonData)
	{
		if (jsonData != null) {
			if (boxPointsShopTW == null) {
				boxPointsShopTW = new User_box_points_shop (jsonData);
			} else {
				boxPointsShopTW.SetData (jsonData);
			}
			if (onValueChangedPointShopTW != null) {
				onValueChangedPointShopTW (null);
			}
		}
	}

	public User_box GetUser ()
	{
		return userBoxData;
	}
	/// <summary>
	/// 抽卡倒计时
	/// </summary>
	public void PumpCardCountDown ()
	{
		// A remaining time of zero or less is clamped to 0 and marks that draw free before its
		// timer is registered.
		if (userBoxDataTW != null) {
			if(userBoxDataTW.oneET <= 0){
				userBoxDataTW.oneET = 0;
				isHeroFreeTW = true;
			}
			// When AddTimer returns false for the key, the existing timer is fetched and the
			// finish handler is subscribed to its TimeEndEvent, one more subscription per such
			// call.
			if(!Singleton.Instance.globalTimer.AddTimer("DrawHeroCardTW",userBoxDataTW.oneET,SingleCountDownTW)){
				Singleton.Instance.globalTimer.GetTimer("DrawHeroCardTW").TimeEndEvent += SingleHeroFinishTW;
			}
		}

		if(userBoxData != null){
			if(userBoxData.oneET <= 0){
				userBoxData.oneET = 0;
				isHeroFree = true;
			}
			if(!Singleton.Instance.globalTimer.AddTimer("DrawHeroCard",userBoxData.oneET,SingleCountDown)){
				Singleton.Instance.globalTimer.GetTimer("DrawHeroCard").TimeEndEvent += SingleHeroFinish ;
			}
			if(userBoxData.equipOneET <= 0){
				userBoxData.equipOneET = 0;
				isEquipFree = true;
			}
			if(!Singleton.Instance.globalTimer.AddTimer("DrawEquipCard",userBoxData.equipOneET,SingleEquipCountDown)){
				Singleton.Instance.globalTimer.GetTimer("DrawEquipCard").TimeEndEvent += SingleEquipFinish;
			}
			if(userBoxData.pokedexET <= 0){
				userBoxData.pokedexET = 0;
				isDrawFree = true;
			}
			if(!Singleton.Instance.globalTimer.AddTimer("DrawPokedexCard",userBoxData.pokedexET,SinglePokedexCountDown)){
				Singleton.Instance.globalTimer.GetTimer("DrawPokedexCard").TimeEndEvent += SinglePokedexFinish;
			}
			if(userBoxData.pete_et <= 0){
				userBoxData.pete_et = 0;
				isEquipPetFree = true;
			}
			if(!Singleton.Instance.globalTimer.AddTimer("EquipPetCard",userBoxData.pete_et,SingleEquipPetCardCountDow)){
				Singleton.Instance.globalTimer.GetTimer("EquipPetCard").TimeEndEvent += SingleEquiPetCardFinish;
			}
		}
	}

	/// <summary>
	/// Tick handlers store the remaining time, truncated to int, and keep the draw marked not free
	/// while the count runs.
	/// </summary>
	private void SingleEquipPetCardCountDow(float obj,string key){
		userBoxData.pete_et = (int)obj;
		isEquipPetFree = false;
	}

	/// <summary>
	/// Finish handlers refresh the specific card path before the parent card entry.
	/// </summary>
	private void SingleEquiPetCardFinish(object sender,EventArgs e){
		isEquipPetFree = true;
		DataPort.redMessage.UpdateMessageByName ("card/equippet");
		DataPort.redMessage.UpdateMessageByName ("card");
	}

	private void SinglePokedexCountDown(float time,string key){
		userBoxData.pokedexET = (int)time;
		isDrawFree = false;
	}

	private void SinglePokedexFinish(object sender,EventArgs e){
		isDrawFree = true;
		DataPort.redMessage.UpdateMessageByName ("card/draw");
		DataPort.redMessage.UpdateMessageByName ("card");
	}

	private void SingleCountDown(float obj,string key){
		userBoxData.oneET = (int)obj;
		isHeroFree = false;
	}

	private void SingleCountDownTW(float obj,string key){
		// Unlike the other tick handlers, this one checks for missing data before writing.
		if(userBoxDataTW != null){
			userBoxDataTW.oneET = (int)obj; 
		}
		isHeroFreeTW = false;
	}

	private void SingleEquipCountDown(float obj,string key){
		userBoxData.equipOneET = (int)obj;
		isEquipFree = false;
	}

	private void SingleHeroFinish(object sender,EventArgs e){
		isHeroFree = true;
		DataPort.redMessage.UpdateMessageByName ("card/hero");
		DataPort.redMessage.UpdateMessageByName ("card");
	}

	private void SingleHeroFinishTW(object sender,EventArgs e){
		isHeroFreeTW = true;
		DataPort.redMessage.UpdateMessageByName ("card/hero");
		DataPort.redMessage.UpdateMessageByName ("card/time");
		DataPort.redMessage.UpdateMessageByName ("card");
	}

	private void SingleEquipFinish(object sender,EventArgs e){
		isEquipFree = true;
		DataPort.redMessage.UpdateMessageByName ("card/equip");
		DataPort.redMessage.UpdateMessageByName ("card");
	}


	public void ClickBuyPump (int iid)
	{
		Base_item bpi = DB.DBManager.I.DBH.SelectFirstDB<Base_item> ("base_item", "id=" + iid, string.Empty);
		if (bpi == null) {
			return;
		}
		TipBuyVo tip = new TipBuyVo ();
		tip.baseId = bpi.id;
		// The cost is split on ':' into a currency name and an integer price, e.g. gold:200
		// becomes Currency.Gold and 200. A name other than spar or gold leaves tip.currency unset,
		// and a missing price part throws.
		string price = bpi.propertyData ["cost"].ToString ();
		string[] s = price.ToArray (':');
		if (s[0].Equals ("spar")) {
			tip.currency = Currency.Spar;
		} else if (s[0].Equals ("gold")) {
			tip.currency = Currency.Gold;
		}
		tip.tableType = 1;
		tip.price = int.Parse (s[1]);
		CommonCellData data = new CommonCellData (bpi, 1);
		tip.originData = data;
		tip.name = data.name;
		tip.content = data.info;
		tip.onSuccess = delegate() {
			return;
		};
		DataPort.tip.ViewBuy (tip);
	}

	/// <summary>
	/// 是否可以抽卡
	/// </summary>
	/// <returns>0:可以抽卡 1:剩余次数为0 2:剩余次数不足</returns>
	public int IsCardHeroCanDraw(int num)
	{
		// With notEnough there is no limit and 0 is returned. With Enough, remaining 0 gives 1,
		// and remaining 3 for num 5 gives 2; any other type also gives 0.
		switch(VersionInit.Instance.versionVo.cardHeroLimitNumType){
			case VersionEnum.CardHeroLimitNumType.notEnough:return 0;
		case VersionEnum.CardHeroLimitNumType.Enough:
			int lestNum = GetCardHeroLeastNum ();
			if (lestNum == 0) {
				return 1;
			} else {
				if(lestNum < num){
					return 2;
				}
			}
				break;
		}
		return 0;
	}

	/// <summary>
	/// 卡片剩余数量
	/// </summary>
	/// <returns>The card Lest Num.</returns>
	public int GetCardHeroLeastNum(){
		// Remaining draws are the VIP level's boxnum minus the TW record's boxnum, e.g. 10 - 7 =
		// 3. Missing TW data, user or VIP row yields 0, which IsCardHeroCanDraw reports as none
		// left.
		User ur = DataPort.user.GetUser ();
		if (userBoxDataTW == null || ur == null) {
			return 0;
		}
		Base_vip vip = DataPort.vip.ListBase.Find ((Base_vip d) => d.lv == ur.vip);
		if (vip == null) {
			return 0;
		}
		return vip.boxnum - userBoxDataTW.boxnum;
	}

	/// <summary>
	/// Clears only onValueChanged; the TW, show, point and point-shop events keep their
	/// subscribers.
	/// </summary>
	public void Destroy ()
	{
		onValueChanged = null;
	}
}
