/*
 * Shows a pet weapon tip from one of three kinds of Data: a User_equippet used as is, a
 * Base_equippet turned into a User_equippet with gem_num empty holes, or a string whose first part
 * holds an id and optional hole ids. The string form is looked up in
 * DataPort.equippet.ListBaseEquipPet. Whichever kind arrives, the resulting weapon fills the item
 * cell, name, info, property line and EquipPetWeaponAllInfo, and bep then drives the owner pet
 * label and head icon. Every gem cell gets the same weapon and its own index. OnClickGotoGet
 * closes the tip and opens the ways to get the last bep.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TipEquippet : UIViewController<object> {
	
	[SerializeField]private EquipPetWeaponAllInfo info;

	CommonCell cell;
	[SerializeField]private RectTransform rect_cell;
	[SerializeField]private Text txt_property;
	[SerializeField]private Text txt_name;
	[SerializeField]private TextMeshProUGUI txt_info;
	[SerializeField]private Image img_hero;
	[SerializeField]private Text txt_weaponbelong;
	[SerializeField]private EquipPetGemCell[] listCells;

	Base_equippet bep;
	//["string:test:1_1","int:event:101_1","string:test:9_4_0","string:test:7_2_123%234"]
	public override void UpdateUI ()
	{
		base.UpdateUI ();

		User_equippet data = null;
		EquipPetWeaponAllInfoVo vo2 = new EquipPetWeaponAllInfoVo ();
		if (Data.GetType () == typeof(User_equippet)) {
			data = Data as User_equippet;
			bep = data.BaseEquipPet;
		} else if (Data.GetType () == typeof(Base_equippet)) {
			Base_equippet e = Data as Base_equippet;
			data = new User_equippet ();
			int gem_hole_num = e.gem_num;
			string gem_id = string.Empty;
			string gem = string.Empty;
			// A gem_num of 3 gives gem_hole and gem both equal to "0,0,0" once the trailing comma
			// is cut.
			for (int i = 0; i < gem_hole_num; i++) {
				gem_id += "0,";
				gem += "0,";
			}
			// When gem_num is 0 the strings stay empty and nothing is cut.
			if (gem_id.EndsWith (",")) {
				gem_id = gem_id.Substring (0, gem_id.Length - 1);
			}
			if (gem.EndsWith (",")) {
				gem = gem.Substring (0, gem.Length - 1);
			}
			data.eid = e.id;
			data.gem_hole = gem_id;
			data.gem = gem;
			bep = e;
		} else if (Data.GetType () == typeof(string)) {
			string litem = Data as string;
			// Without a colon, ":1" is appended so the split always has a first part; only exs[0]
			// is used after that.
			if (!litem.Contains (":")) {
				litem += ":1";
			}
			string[] exs = litem.ToArray (':',true);
			string[] c = exs [0].ToArray ('_',true);
			// The id is the second "_" part and is parsed with int.Parse, so it must be present
			// and numeric.
			int eid = int.Parse (c [1]);
			Base_equippet e = DataPort.equippet.ListBaseEquipPet.Find (delegate(Base_equippet obj) {
				return obj.id == eid;
			});

			if (e != null) {
				string gem_id = string.Empty;
				string gem = string.Empty;
				if (c.Length == 2) {
					int gem_hole_num = e.gem_num;
					for (int i = 0; i < gem_hole_num; i++) {
						gem_id += "0,";
						gem += "0,";
					}
				}else if (c.Length > 2) {
					string[] ggs = c[2].ToArray('%',true);
					for (int i = 0; i < ggs.Length; i++) {
						gem_id += ggs[i] + ",";
						gem += "0,";
					}
				}
				if (gem_id.EndsWith (",")) {
					gem_id = gem_id.Substring (0, gem_id.Length - 1);
				}
				if (gem.EndsWith (",")) {
					gem = gem.Substring (0, gem.Length - 1);
				}
				data = new User_equippet ();
				data.eid = eid;
				data.gem = gem;
				data.gem_hole = gem_id;
				bep = data.BaseEquipPet;
			} else {
				// An unknown id logs an error and returns before any text, cell or info is
				// updated.
				Debug.LogError ("Base_equippet中没有id为" + eid + "的武器");
				return;
			}
		}
		vo2.uep = data;
		// The cell is created once with empty pointer handlers and only gets new data on later
		// updates.
		if (cell == null) {
			cell = CommonCell.Create (rect_cell);
			cell.onPointerClick = (c) => {
			};
			cell.onPointerDown = (c) => {

			};
			cell.onPointerUp = (c) => {

			};
		}
		cell.Data = new CommonCellData (data);
		txt_name.text = data.Name;
		txt_info.text = data.BaseEquipPet.info;
		txt_property.text = Language.Get (53033, new string[] { data.BaseProperty.ToStringArray ("+", false).ToString (" / ") });
		vo2.uep = data;
		info.Data = vo2;

		SetDataEquipPetBelong(bep);
		SetDataEquipGemStatus(data);
	}

	void SetDataEquipPetBelong(Base_equippet bep){
		// A null or empty petid hides the owner label.
		if(string.IsNullOrEmpty(bep.petid)){
			txt_weaponbelong.gameObject.SetActive (false);
		}else{
			int pid = int.Parse(bep.petid);
			if(pid == 0){
				txt_weaponbelong.gameObject.SetActive (false);
			}
			Base_pet q = DataPort.pet.ListBase.Find (delegate(Base_pet d) {
				return d.id == pid;
			});

			// When the pet is found, the owner label is shown and img_hero gets the pet's head
			// sprite from the "icon/head" bundle by urlPic.
			if (q != null) {
				txt_weaponbelong.gameObject.SetActive (true);
				txt_weaponbelong.text = Language.Get (53032);
				img_hero.sprite = LoadManager.GetBundleAsset<Sprite> ("icon/head", q.urlPic);
			}else{
				txt_weaponbelong.gameObject.SetActive (false);
			}
		}
	}

	void SetDataEquipGemStatus(User_equippet uep){
		// The number of gem cells is fixed by the listCells array; each cell reads the weapon's
		// data for its own index.
		for (int i = 0; i < listCells.Length; i++) {
			EquipPetGemCellVo vo = new EquipPetGemCellVo ();
			vo.equipData = uep;
			vo.index = i;
			listCells [i].Data = vo;
		}
	}

	public void OnClickCloseUI(){
		MainController.CloseUI ("TipEquipPet");
	}

	public void OnClickGotoGet(){
		OnClickCloseUI ();
		// bep is the weapon from the last UpdateUI, so the get-way view opens for the item this
		// tip showed.
		DataPort.tip.ViewGetWayTo (bep);
	}

	public void OnDestroy(){
		if (cell != null) {
			cell.Clear ();
		}
		cell = null;
	}
}
