/*
 * Builds the talent tip for one of three kinds chosen by _type: 0 gold, 1 gift, 2 box. It shows
 * the current level and value, then looks up the talent row for the next level and the experience
 * row whose matching level column equals vo.lv + 1. When both rows exist, it appends the next
 * value and, if that row's character is found, which character at which level unlocks it;
 * otherwise it appends one localized line. onClick hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

// 角色系统-好感度tip
namespace Maid
{
	public class CellTipInfo : MonoBehaviour 
	{
		[SerializeField]
		private Text title;
		[SerializeField]
		private Text info;
		
		private Base_maidTalent vo;
		void Awake () 
		{

		}
		
		public void setData(Base_maidTalent _vo, int _type, string _name)
		{
			vo = _vo;
			// A null talent shows a system tip and returns without activating the panel or
			// changing its text.
			if (vo == null) {
				DataPort.tip.ViewSys(Language.Get(31034));
				return;
			}
			title.text = Language.Get(31035);

			// The next talent row is looked up by level only; it is shared by all three kinds,
			// each of which reads its own column from it.
			Base_maidTalent next= M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + (vo.lv + 1), "");
			this.gameObject.SetActive(true);
			// Each branch first overwrites info.text and then appends with +=, so text from an
			// earlier call never accumulates.
			if (_type == 0) {
				info.text = Language.Get(31036) + vo.lv + "\n" + Language.Get(31039, new string[] { Func.Obj2StringNumber(vo.gold) });
				if(next!=null)
				{
					// Column goldlv ties the next gold level to an experience row, whose mid and
					// lv name the character and level that unlock it.
					Base_maidExp exp = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidExp>("base_maid_exp", "goldlv=" + (vo.lv + 1), "");
					if (exp != null) {
						info.text += "\n" +
						Language.Get(31033) + "\n" +
						Language.Get(31039, new string[] { Func.Obj2StringNumber(next.gold) });

						Base_maid baseData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maid>("base_maid", "id=" + exp.mid, "");
						// If the character row is missing, the next value is still shown, just
						// without the unlock line.
						if (baseData != null) {

							info.text += "\n（" + Language.Get(31042) + "：" + baseData.name + " " + Language.Get(47) + exp.lv + "）";
						}
					} else {
						info.text += "\n（" + Language.Get(31043) + "）";
					}
				}else
				{
					info.text += "\n（" + Language.Get(31043) + "）";
				}
			} else if (_type == 1) {
				info.text = Language.Get(31037) + vo.lv + "\n" + Language.Get(31040, new string[] { Func.Obj2StringNumber(vo.gift) });
				if(next!=null)
				{
					Base_maidExp exp = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidExp>("base_maid_exp", "giftlv=" + (vo.lv + 1), "");
					if (exp != null) {
						info.text += "\n" + 
							Language.Get(31033) + "\n" + 
								Language.Get(31040, new string[] { Func.Obj2StringNumber(next.gift) });
					
						Base_maid baseData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maid>("base_maid", "id=" + exp.mid, "");
						if (baseData != null) {
							info.text += "\n（" + Language.Get(31042) + "：" + baseData.name + " " + Language.Get(47) + exp.lv + "）";
						}
					} else {
						info.text += "\n（" + Language.Get(31043) + "）";
					}
				}else
				{
					info.text += "\n（" + Language.Get(31043) + "）";
				}
			} else if (_type == 2) {
				// Same steps as the gold branch, reading box values and the boxlv column; a _type
				// other than 0, 1 or 2 leaves the text unchanged.
				info.text = Language.Get(31038) + vo.lv + "\n" + Language.Get(31041, new string[] { Func.Obj2StringNumber(vo.box) });
				
				if(next!=null)
				{
					Base_maidExp exp = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidExp>("base_maid_exp", "boxlv=" + (vo.lv + 1), "");
					if (exp != null) {
						
						info.text += "\n" + 
							Language.Get(31033) + "\n" +
								Language.Get(31041, new string[] { Func.Obj2StringNumber(next.box) });
					
						Base_maid baseData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maid>("base_maid", "id=" + exp.mid, "");
						if (baseData != null) {
							info.text += "\n（" + Language.Get(31042) + "：" + baseData.name + " " + Language.Get(47) + exp.lv + "）";
						}
					} else {
						info.text += "\n（" + Language.Get(31043) + "）";
					}
				}else
				{
					info.text += "\n（" + Language.Get(31043) + "）";
				}
			}
		}

		public void onClick()
		{
			this.gameObject.SetActive(false);
		}
	}
}
