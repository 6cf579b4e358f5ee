/*
 * Holds the player's monthly charge card record from server JSON, created on the first Load and
 * updated on later ones, which raise onValueChange.
 */
using System;
using LitJson;

public class ChargeCardPort:IPort 
{
	public User_charge_card userChargeCard;

	public event Action<User_charge_card> onValueChange;

	~ChargeCardPort(){
		onValueChange = null;
	}

	public void Load(JsonData data){
		if (userChargeCard == null) {
			userChargeCard = new User_charge_card (data);
		} else {
			userChargeCard.SetData (data);
			if (onValueChange != null) {
				onValueChange (userChargeCard);
			}
		}
	}

	/// <summary>
	/// 根据玩家数据获取是否有可以领取的的月卡服务器说是否购买和领取是单独的字段，前端显示是根据时间判断
	/// </summary>
	/// <returns><c>true</c>, if prize was checked, <c>false</c> otherwise.</returns>
	public bool CheckCardPrize(){
		bool isPrize = false;
		// Requires a prior Load, since userChargeCard is null until then.
		if (userChargeCard.isBuy && !userChargeCard.isGet) {
			isPrize = true;
		}
		return isPrize;
	}

	public void Destroy ()
	{
		onValueChange = null;
	}


}
