/*
 * Loads the base_GMData table on the first read of listData, caches it, and finds entries by id
 * with a linear scan that returns the first match or null.
 */
using SimpleSQL;
using System.Collections.Generic;
using M;
using DB;

public class GM_DataPort : UnityEngine.MonoBehaviour
{
	public List<Base_GMData> baseData = null;

	
	public List<Base_GMData> listData{
		get	{
            if (baseData == null)
            {
                // The query runs only while the cache is null, so setting listData to null forces
                // a fresh load on the next read.
                baseData = DBManager.I.DBH.SelectDB<Base_GMData>("base_GMData", string.Empty, string.Empty);
            }
			return baseData;
		}
		set	{
			baseData = value;
		}
	}
	
	
	//通过id获取 第一个GMData
	public Base_GMData getBaseDataFirst(int id){
		Base_GMData gmData = null;
		for(int i =0; i < listData.Count ; i++){
			if(listData[i].id == id){
				gmData = listData[i] ;
				break;
			}
		}
		return gmData;
	}
	
	
	//销毁
	private void Destort(){
		listData.Clear ();
		listData = null;
	}
}
