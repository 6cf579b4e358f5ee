/*
 * Shows up to four property bonuses of a copy-pro row as icons with percentages. Present bonuses
 * fill slots from the front, and a null row hides all slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterPropIconCell : MonoBehaviour {

	[SerializeField] private GameObject[] objArr;
	[SerializeField] private Sprite[] spriteArr;
	[SerializeField] private Image[] iconArr;
	[SerializeField] private Text[] txtArr;
		
	void Start () {
		
	}

	public void setData(Base_monster_copy_pro baseData) {
		if(baseData == null) {
			for(int i = 0; i < objArr.Length; i++) {
				objArr[i].gameObject.SetActive(false);
			}
			return;
		}
		// Slot and sprite differ. With only attack and mDef above zero, slot 0 gets sprite 2 and
		// slot 1 gets sprite 3, and later slots are not hidden here.
		int index = -1;
		int indexIcon = -1;
		Property pro = baseData.GetProperty;
		if(pro.hp > 0) {
			index = 0;
			indexIcon++;
			setIcon(indexIcon, index, (float)pro.hp);
		}
		if(pro.pDef > 0) {
			index = 1;
			indexIcon++;
			setIcon(indexIcon, index, (float)pro.pDef);
		}
		if(pro.attack > 0) {
			index = 2;
			indexIcon++;
			setIcon(indexIcon, index, (float)pro.attack);
		}
		if(pro.mDef > 0) {
			index = 3;
			indexIcon++;
			setIcon(indexIcon, index, (float)pro.mDef);
		}
	}

	void setIcon(int index, int iconIndex, float value) {
		objArr[index].gameObject.SetActive(true);
		iconArr[index].sprite = spriteArr[iconIndex];
		// The fraction becomes a whole percent, so 0.155 shows "+15%".
		txtArr[index].text = "+" + (int)(value * 100) + "%";
	}
}
