/*
 * Computes gold exchange costs and rewards from the user's count of exchanges already used. The
 * spar cost of one exchange follows a tier table or a step formula, depending on config and server
 * type. Gold grows by 2% per exchange. getSparGold sums both over the next batch of up to five
 * exchanges.
 */
using System;
using UnityEngine;
using M;
using DB;

public class GoldPointingModel {
	private Base_vip nowVip;
	private int needSpar;
	private int getGold;
	public bool isRefushFinish = true;

	public static readonly int initSpar = 5;
	public static readonly int addSpar = 5;
	public static readonly int initGold = 20000;
	public static readonly double goldX = 1.02;

	public int GoldenTotal{
		get{
			// The VIP row is cached on first read, so this instance keeps the level it first saw.
			if(nowVip == null){
				nowVip = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.user.data.vip, string.Empty);
			}
			return nowVip.goldenTotal;
		}
	}

	public int NeedSpar{
		get{
			needSpar = getNeedSpar(DataPort.user.data.goldenNum);
			return needSpar;
		}
		set{
			needSpar = value;
		}
	}

	private int getNeedSpar(int _goldenNum){
		// The argument counts exchanges already done, so it is raised to the number of the next
		// one; for example, with 2 done, 3 gives 5 + floor(2.0) * 5 = 15 in the default branch and
		// 300 overseas.
		_goldenNum++;
		int spar = 50;
		if(GameConfig.canSuper){
			if(_goldenNum >= 1 && _goldenNum <= 10){
				spar = 50;
			}else if(_goldenNum >= 11 && _goldenNum <= 20){
				spar = 100;
			}else if(_goldenNum >= 21 && _goldenNum <= 30){
				spar = 200;
			}else if(_goldenNum >= 31){
				spar = 500;
			}
		}else if(VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.Overseas){
			spar = (initSpar + Mathf.FloorToInt(_goldenNum * 0.5f + 0.5f) * 5) * 20;
		}else{
			spar = initSpar + Mathf.FloorToInt(_goldenNum * 0.5f + 0.5f) * 5;
		}
		return spar;
	}

	public int GetGold{
		get{
			getGold = getNeedGold(DataPort.user.data.goldenNum);
			return getGold;
		}
		set{
			getGold = value;
		}
	}

	private int getNeedGold(int _goldenNum){
		// For example, after 10 exchanges the gold is 20000 * 1.02^10, about 24379.9, which the
		// int cast truncates to 24379.
		double rate = Math.Pow(goldX, _goldenNum);
		return (int)(initGold * rate);
	}

	//[0] exchange count (at most 5), [1] spar needed, [2] gold gained
	public int[] getSparGold(){
		int[] result = new int[3];
		int total = GoldenTotal;
		int used = DataPort.user.data.goldenNum;
		result[0] = total - used;
		int end;
		// For example, with a total of 20 and 17 used, 3 are left and the loop sums exchanges 17
		// to 19; with 10 left the batch is capped at five.
		if(result[0] > 5){
			result[0] = end = 5;
		}else{
			end = result[0];
		}
		end += used;
		for(int i = used; i < end; i++){
			result[1] += getNeedSpar(i);
			result[2] += getNeedGold(i);
		}
		return result;
	}

	public enum GoldenType {
		FIRST = 0,
		DEFAULT = 1,
	}
}
