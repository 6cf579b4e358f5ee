/*
 * Shows one entry in a CommonCell. Setting Data wraps the object with num 0, creates the
 * CommonCell under this transform on the first set and reuses it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

//排行，角色信息
public class RankingInfoRole : MonoBehaviour {

	private CommonCell _commonCell;
	public CommonCell commonCell{
		get{
			return _commonCell;
		}
		set{
			_commonCell = value;
		}
	}

	private object data;
	private CommonCellData da;

	public object Data
	{
		get {
			return data;
		}
		set{
			data = value;
			da = new CommonCellData(data, 0);
			da.num = 0;
			if(commonCell == null){
				commonCell = CommonCell.Create(this.transform);
			}
			commonCell.Data = da;
		}
	}
}
