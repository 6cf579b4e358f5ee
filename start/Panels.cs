// The panel prefabs that the game opens by name (MainController.OpenUI -> UIViewSwitcher -> UIViewLoader ->
// UICache.GetPrefab), each in its plainest working form, and the shared cells the panels take from the same
// bundle (CommonCell ...): the assets of the UI bundle (UIViewName.BUNDLE_DIR, "town/ui"). The start registers
// the bundle; the tests compile this file and register the same one.
//
// The table: one row a view, all built by Build. A row is
//   new View("ViewName", "PanelComponent", ...)   a GameObject named as the view, with its UIView and these
//                                                 components (type names as Kit.Type finds them)
//   new View("CellName", "CellComponent") { Shared = true }   a shared cell of the bundle: no UIView
// with, where the panel needs them:
//   Before = { "Type.method" }      hooks that the UIView calls before it shows the view
//                                   (stateTransform[Show/ToggleIn].callBeforeEnterState, persistent listeners)
//   After = { "Type.method" }       hooks that it calls once the view is shown (callAfterEnterState)
//   Cells = { ["field"] = new[] { "CellType", ... } }   a cell prefab holding these components (its own fields
//                                   filled as below), set into the panel's field (as GameObject or as component)
//   Parts = { ["field"] = new[] { "Type", ... } }       a child of the panel holding these components; with
//                                   "UIView" among them, a sub-view named "field" that the panel switches by name;
//                                   a key "inner/field" puts the part in a plain child "inner" (a badge its label);
//                                   a key naming a child of an array of Fields ("field0") adds these components to it,
//                                   and keys inside such a child ("field0.inner") are made after the Fields;
//                                   a key "field=Name" names the part Name (a sub-view that is also a field); under an
//                                   object with none of the project's components a part is a child found by its name
//   Under = { ["part"] = "other" }  the part is made a child of the other part (a template whose siblings its panel
//                                   hides) instead of the panel's; the other part comes first in Parts; a child of an
//                                   array of Fields ("field0") is moved under the other once both are made
//   Taps = { ["field"] = "Type.method" }   what a tap on the part at this path calls, as the inspector's OnClick list
//                                   ties it (a persistent listener that Instantiate copies): a Button's onClick, a
//                                   Toggle's onValueChanged where the object holds a Toggle or the method takes the bool;
//                                   "Type.method(3)" (or ("name"), (true)) with its own argument, a method taking an engine
//                                   object gets the tapped object; the handler is the Type's component on or above the
//                                   tapped object, else in the view. The path names a part or cell, a field of a part's
//                                   components, else a child of that name (made where there is none); it gets a Button
//                                   where it holds neither
//   Hidden = { "field" }            parts (paths as for Taps) that the prefab holds switched off until the panel shows them
//   Fields = { ["field"] = value }  a value set into the field of the first of the view's components that has it;
//                                   an int for an array (or list) of parts makes that many children ("field0",
//                                   "field1" ...), an array of names the children of these names; an animator
//                                   controller for an Animator field puts it on the holder's own Animator, whose
//                                   clips' events reach the holder's scripts; for a GameObject field, on that
//                                   object's own Animator (its clips' events reach the object's scripts)
// A key "part.field" (or "cell.field", "field0.inner", deeper alike) names a field of a part's, a cell's or an
// array child's components instead; "ref.field", where ref is a component's reference that no part names, one of the
// component that the reference gets (made as below). An entry that can't be made or set stops the build.
//   new View(...) { ... }.With("part", other)   the part holds the other row's prefab nested (its components, and its
//                                   Parts, Cells, Fields, Taps ... with their paths under "part")
// Every other serialized field of the components is filled as a prefab holds it: a GameObject or component
// reference gets a child of that name holding the component (its own fields filled in turn; a reference to a
// panel component that an object above it holds is that one), a Sprite a blank
// sprite, a Sprite (Font, AudioClip) array some blank ones, arrays and lists start empty, strings empty, a ScrollRect its
// content, a selectable its graphic on its object; parts hold parts of their own down to a few levels.
// Rows of different features go in separate blocks; add a block for a new feature.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Panels
{
	public sealed class View
	{
		public readonly string Name;
		public readonly string[] Components;
		public bool Shared { get; set; }
		public List<string> Before { get; } = new List<string>();
		public List<string> After { get; } = new List<string>();
		public Dictionary<string, string[]> Cells { get; } = new Dictionary<string, string[]>();
		public Dictionary<string, string[]> Parts { get; } = new Dictionary<string, string[]>();
		public Dictionary<string, string> Under { get; } = new Dictionary<string, string>();
		public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();
		public Dictionary<string, string> Taps { get; } = new Dictionary<string, string>();
		public List<string> Hidden { get; } = new List<string>();

		public View(string name, params string[] components)
		{
			Name = name;
			Components = components;
		}

		/// <summary>This view holding another's prefab as its part at this path: the other's components there, its
		/// parts, cells, fields, taps and hidden parts under it.</summary>
		public View With(string at, View inner)
		{
			Parts[at] = inner.Components;
			foreach (var p in inner.Parts) Parts[at + "." + p.Key] = p.Value;
			foreach (var c in inner.Cells) Cells[at + "." + c.Key] = c.Value;
			foreach (var u in inner.Under) Under[at + "." + u.Key] = at + "." + u.Value;
			foreach (var f in inner.Fields) Fields[at + "." + f.Key] = f.Value;
			foreach (var t in inner.Taps) Taps[at + "." + t.Key] = t.Value;
			Hidden.AddRange(inner.Hidden.Select(h => at + "." + h));
			return this;
		}
	}

	static readonly string[] Toggle = { "UnityEngine.UI.Toggle" }, Label = { "TMPro.TextMeshProUGUI" }, Plain = { }, Control = { "ActivityControl" };

	// the egg game (three eggs, each with its buttons and two rows of prizes; the exchange's award cells, a count
	// a kind of hammer): the view a plan of type 12 opens, and the panel at type 11's place in the plans' panel (ActivityYY)
	static readonly View EggGame = new View("ActivityYYEggGame", "EggGameController")
	{
		Parts = { ["listCells"] = new[] { "CellItemList" }, ["listCells.cellParent"] = Plain, ["listCells.cellParent.contTxt"] = Plain,
			["eggs0.listMayGets0.cellParent"] = Plain, ["eggs0.listMayGets0.cellParent.contTxt"] = Plain, ["eggs0.listMayGets1.cellParent"] = Plain, ["eggs0.listMayGets1.cellParent.contTxt"] = Plain,
			["eggs1.listMayGets0.cellParent"] = Plain, ["eggs1.listMayGets0.cellParent.contTxt"] = Plain, ["eggs1.listMayGets1.cellParent"] = Plain, ["eggs1.listMayGets1.cellParent.contTxt"] = Plain,
			["eggs2.listMayGets0.cellParent"] = Plain, ["eggs2.listMayGets0.cellParent.contTxt"] = Plain, ["eggs2.listMayGets1.cellParent"] = Plain, ["eggs2.listMayGets1.cellParent.contTxt"] = Plain,
			["question"] = new[] { "EggGameQuestion" } },
		Fields = { ["eggs"] = 3, ["eggs0.listMayGets"] = 2, ["eggs1.listMayGets"] = 2, ["eggs2.listMayGets"] = 2, ["txt_foot"] = 2, ["red"] = 1 },
		Taps = { ["eggs0.btn_free"] = "EggGameCell.OnClickFreeBtnFunc", ["eggs1.btn_free"] = "EggGameCell.OnClickFreeBtnFunc", ["eggs2.btn_free"] = "EggGameCell.OnClickFreeBtnFunc",
			["eggs0.btn_cost"] = "EggGameCell.OnClickCostBtnFunc", ["eggs1.btn_cost"] = "EggGameCell.OnClickCostBtnFunc", ["eggs2.btn_cost"] = "EggGameCell.OnClickCostBtnFunc",
			["OnClickExChange"] = "EggGameController.OnClickExChange", ["OnClickClose"] = "EggGameController.OnClickClose",
			["OnClickOpenQuesition"] = "EggGameController.OnClickOpenQuesition", ["question.OnClickCloseQuestion"] = "EggGameController.OnClickCloseQuestion" },
		// the rules box (a row an exchange: what is given, what is got), shown by its button
		Cells = { ["question.pref"] = new[] { "EggGameExchange" } },
		Hidden = { "question" },
	};

	public static readonly List<View> Table = new List<View>
	{
		// the shared cells that the panels take from the bundle
		new View("CommonCell", "CommonCell") { Shared = true },
		new View(UIViewName.LOADER, "LoaderController") { Shared = true },
		// the town's own: the auto-walk mark, the scrolling news line (the notice panel it opens by itself, NoticeAct, is below)
		new View("fx_Auto") { Shared = true },
		new View("Note", "Note") { Shared = true },
		// the red dot that a RedNode (the top bar's, a button's) shows when its note is new
		new View("red", "UnityEngine.UI.Image") { Shared = true },
		// the tip of a rise in the team's power (TipPort.ViewPowerUp: the old power counting up by the rise)
		new View("TipPowerUpV2", "TipPowerUpV2") { Shared = true },

		// the shared tips that an item, a reward box or a new function opens (TipPort, TipAwardBox.Show): where an item is
		// got (its stages' cell first, with a button a stage, then a cell a way with its go and recharge buttons)
		new View("GetWayTo", "GetWayTo.GetWayTo")
		{
			Taps = { ["cellToRes.btn_go"] = "GetWayTo.GetWayCellTo.onClickTo", ["cellToRes.btn_Recharge"] = "GetWayTo.GetWayCellTo.onClickToRecharge",
				["cellToCopyRes.btn_go"] = "GetWayTo.GetWayCellToCopy.onClickShowHide", ["cellToCopyRes.cellRes"] = "GetWayCellToCopyBtn.onClickTo",
				["cellToCopyRes.cellRes.btn_Sweep"] = "GetWayCellToCopyBtn.onClickSweep", ["OnClickClose"] = "GetWayTo.GetWayTo.OnClickClose" },
		},
		// the go-to line of the treasure bay and the town walk's news (its go button), a weapon's tip (its gem holes, a line
		// a level past the first, a property's or a skill's, for weapons of up to 10 levels; its get button), the material
		// picker (a tab a kind, a cell a material with its count and clear button, the confirm)
		new View("TipGoto", "TipGoto") { Taps = { ["btnGoto"] = "TipGoto.OnClickGoto" } },
		new View("TipEquipPet", "TipEquippet")
		{
			Fields = { ["listCells"] = 3, ["info.txt_property"] = 10, ["info.roll_text"] = 10 },
			Taps = { ["OnClickGotoGet"] = "TipEquippet.OnClickGotoGet", ["OnClickCloseUI"] = "TipEquippet.OnClickCloseUI" },
		},
		new View("TipMaterial", "TipMaterial")
		{
			Cells = { ["prefabCell"] = new[] { "TipMaterialCell" } },
			Parts = { ["prefabCell.badge/txtNum"] = new[] { "UnityEngine.UI.Text" }, ["tabBtns0.Text"] = Label },
			Fields = { ["tabBtns"] = 1 },
			Taps = { ["prefabCell.btnClear"] = "TipMaterialCell.OnClearNumButtonClick", ["OnConfirmClick"] = "TipMaterial.OnConfirmClick" },
		},
		// the functions opened at a talk's end (one button at a time, its close shows the next), the short tip of a held
		// icon, and a box's awards with its line
		new View("TipOpenFunc", "TipOpenFunc")
		{
			Cells = { ["funcBtnRes"] = new[] { "BtnFuncCell" } },
			// the effect that plays as each button shows: its end (animPnayComp) lets the close take
			Parts = { ["Eff"] = new[] { "OpenFuncAnimEvent" } },
			Fields = { ["Eff"] = AnimationEvents.Controller("OpenFunc", AnimationEvents.Clip("Open", 1f, (1f, "animPnayComp"))) },
			Taps = { ["OnClickClose"] = "TipOpenFunc.OnClickClose" },
		},
		new View("TipBrief", "TipBrief"),
		new View("TipAwardBox", "TipAwardBox") { Taps = { ["OnClose"] = "TipAwardBox.OnClose" } },

		// the NPC's talk of a main mission (a tap on the talk shows its next line; at its end, the mission's
		// panel with its button: accept, claim ...)
		new View("NpcTalkV2", "NpcTalkV2")
		{
			Before = { "NpcTalkV2.OnBeforeEnter" },
			After = { "NpcTalkV2.OnAfterEnter" },
			Parts = { ["talkPopo"] = new[] { "TalkPoPoV2" } },
			Cells = { ["talkPopo.cellRes"] = new[] { "TalkPoPoCellV2", "RunTalkDialog", "UnityEngine.CanvasGroup" } },
			Taps = { ["talkObj"] = "NpcTalkV2.onClickNextTalk", ["talkEndCell.btn_Go"] = "NpcTalkEndCell.onClickBtn", ["OnClickClose"] = "NpcTalkV2.OnClickClose" },
			// the rename box that a mission's talk shows before its close
			Hidden = { "resetName" },
		},
		// stamina (the day's windows, a cell each, taken or taken late; the buy while buys are left, else the VIP panel)
		new View("TipBuyAction", "TipBuyActionController")
		{
			Fields = { ["cells"] = 2 },
			Taps = { ["objCan.OnClickBuyAction"] = "TipBuyActionController.OnClickBuyAction", ["objNon.OnClickOpenVIPUI"] = "TipBuyActionController.OnClickOpenVIPUI",
				["OnClickCloseUI"] = "TipBuyActionController.OnClickCloseUI", ["cells0.GetAct"] = "UserBuyActionCell.OnClickGetAction",
				["cells0.ActResign"] = "UserBuyActionCell.OnClickReSign", ["cells1.GetAct"] = "UserBuyActionCell.OnClickGetAction",
				["cells1.ActResign"] = "UserBuyActionCell.OnClickReSign" },
		},

		// the chapter map (a cell a chapter on the map, the chapter's list of stages with its star boxes as a
		// sub-view) and the stage's ready-to-fight panel
		new View("CopySelect", "Copy")
		{
			Cells = { ["mapRes"] = new[] { "UnityEngine.UI.ScrollRect", "CopySelectMapV2" }, ["copyList.cellRes"] = new[] { "Cell_CopyInfoItem" } },
			Parts = { ["btnManage"] = new[] { "BtnManager" }, ["mapRes.tipRes"] = Plain, ["mapRes.tipRes.UIP"] = new[] { "UnityEngine.UI.Image" },
				["copyList=Panel_CopyList"] = new[] { "UIView", "Panel_CopyList" }, ["copyList.cellRes.infoCont"] = new[] { "Cell_CopyInfo" },
				["copyList.copyBox"] = new[] { "CopyBox" }, ["copyList.copyBox.btn"] = new[] { "UnityEngine.UI.Button" }, ["copyList.copyBox.btn.Label"] = Label,
				["copyList.copyBox.boxs0"] = new[] { "UnityEngine.Animator" }, ["copyList.copyBox.boxs1"] = new[] { "UnityEngine.Animator" }, ["copyList.copyBox.boxs2"] = new[] { "UnityEngine.Animator" } },
			Fields = { ["btnManage.btns"] = 3, ["btnManage.btnDisables"] = 3, ["mapRes.cellMapObjs"] = 1, ["copyList.cellRes.infoCont.stars"] = 3,
				["copyList.cellRes.infoCont.starBGs"] = 3, ["copyList.copyBox.boxs"] = 3, ["copyList.copyBox.txtNums"] = 3, ["copyList.copyBox.stars"] = 3,
				["copyList.copyBox.fxOpens"] = 3 },
			Taps = { ["mapRes.cellMapObjs0"] = "Cell_CopyMap2D.OnClickBtn", ["copyList.cellRes"] = "Cell_CopyInfoItem.OnClickOpen",
				["copyList.copyBox.boxs0"] = "CopyBox.OnClickBox(0)", ["copyList.copyBox.boxs1"] = "CopyBox.OnClickBox(1)", ["copyList.copyBox.boxs2"] = "CopyBox.OnClickBox(2)",
				["copyList.copyBox.btn"] = "CopyBox.OnClickGetPrize", ["copyList.copyBox.OnClickClose"] = "CopyBox.OnClickClose",
				["btnManage.btns0"] = "Copy.OnClickNormal", ["btnManage.btns1"] = "Copy.OnClickElit", ["btnManage.btns2"] = "Copy.OnClickHard",
				["copyList.OnClickInfo"] = "Panel_CopyList.OnClickInfo", ["copyList.OnClickMission"] = "Panel_CopyList.OnClickMission",
				["copyList.OnClickAward"] = "Panel_CopyList.OnClickAward", ["copyList.OnClickClose"] = "Panel_CopyList.OnClickClose",
				["mapRes.OnClickActiv"] = "CopySelectMapV2.OnClickActiv", ["OnClickActiv"] = "Copy.OnClickActiv", ["onClickSelectMap"] = "Copy.onClickSelectMap",
				["OnClickClose"] = "Copy.OnClickClose" },
		},
		new View("ReadyFight", "Panel_ReadyFight")
		{
			After = { "Panel_ReadyFight.AfterEnter" },
			Parts = { ["missionBtn"] = new[] { "Cell_CopyMissionBtn" }, ["missionBtn.missionTip.stars0"] = new[] { "UnityEngine.UI.Image" },
				["missionBtn.missionTip.stars1"] = new[] { "UnityEngine.UI.Image" }, ["missionBtn.missionTip.stars2"] = new[] { "UnityEngine.UI.Image" } },
			// the stage's mission tip that its mission button shows on the front canvas
			Cells = { ["missionBtn.missionTip"] = new[] { "Cell_TipCopyMission" } },
			Fields = { ["missionBtn.stars"] = 3, ["missionBtn.missionTip.stars"] = 3, ["missionBtn.missionTip.texts"] = 3 },
			Taps = { ["btnFight"] = "Panel_ReadyFight.ClickGoFight", ["btnAddNum"] = "Panel_ReadyFight.ClickAddChallenge", ["btnSweep"] = "Panel_ReadyFight.ClickSweep",
				["ClickFormat"] = "Panel_ReadyFight.ClickFormat", ["ClickClose"] = "Panel_ReadyFight.ClickClose", ["missionBtn"] = "Cell_CopyMissionBtn.OnClick",
				["missionBtn.missionTip.OnClickClose"] = "Cell_TipCopyMission.OnClickClose" },
		},
		// the chapter overview that the map's select-map button opens (its titles fill only in setData, which nothing
		// calls); it holds no close of its own: its close button is the back key's
		new View("SelectMap", "CopySelectMap") { Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" } },

		// the town's main menu (the VIP panel that many buttons open, "VIP", is below)
		new View("Menu", "Panel_Menu")
		{
			After = { "Panel_Menu.OnAfterShow" },
			// the views its own code names (a dress page, the farm, the main role's page)
			Taps = { ["btnDressUp_Click"] = "Panel_Menu.OnClickBtn(\"DressUp\")", ["btnFarm_Click"] = "Panel_Menu.OnClickBtn(\"Farm\")",
				["btnHeroUpgrade_Click"] = "Panel_Menu.OnClickBtn(\"HeroUpgrade\")", ["OnClickClose"] = "Panel_Menu.OnClickClose" },
		},

		// sweep (the stage's sweep panel: its buttons by name, a row of awards a sweep)
		new View("Raids", "Raids")
		{
			Cells = { ["m_RaidsInfoPrefab"] = new[] { "RaidsInfoCell" } },
			Fields = { ["m_ButtonList"] = new[] { "!LessButton", "!AddButton", "VipButton", "ReturnButton", "BtnRaids1", "BtnRaids5" }, ["m_ShinaSlider.m_SliderArr"] = 1 },
			Parts = { ["m_ShinaSlider"] = new[] { "RaidsSliderShina" } },
			Taps = { ["btnAdd"] = "Raids.ClickAddChallenge" },
		},
		// the sweep's tip of what a sweep lacks (stamina, sweeps, plays), a line each with its price, and their buy
		new View("RaidsTip", "RaidsTip")
		{
			Before = { "RaidsTip.onBeforEnter" },
			Fields = { ["cells"] = 3 },
			Taps = { ["onClickBuy"] = "RaidsTip.onClickBuy", ["onClickBClose"] = "RaidsTip.onClickBClose" },
		},

		// event stages (the event panel with an entry a kind of stage, the list of a kind's stages, the ready-to-fight
		// panel of an event stage); the event panel's entry to the treasure bay
		new View("CopyActivPanel", "Panel_CopyActiv")
		{
			Parts = { ["Objs0"] = new[] { "Cell_ActivNormal" }, ["Objs1"] = new[] { "Cell_ActivNormal" }, ["Objs2"] = new[] { "Cell_ActivNormal" },
				["Objs3"] = new[] { "Cell_ActivNormal" }, ["Objs4"] = new[] { "Cell_ActivNormal" }, ["Objs5"] = new[] { "Cell_ActivGulf" } },
			Fields = { ["Objs"] = 6, ["Objs0.type"] = ActivNormalType.Magic, ["Objs1.type"] = ActivNormalType.Kill, ["Objs2.type"] = ActivNormalType.Trap,
				["Objs3.type"] = ActivNormalType.Pig, ["Objs4.type"] = ActivNormalType.Rune },
			Taps = { ["Objs0"] = "Cell_ActivNormal.onClick", ["Objs1"] = "Cell_ActivNormal.onClick", ["Objs2"] = "Cell_ActivNormal.onClick",
				["Objs3"] = "Cell_ActivNormal.onClick", ["Objs4"] = "Cell_ActivNormal.onClick", ["Objs5"] = "Cell_ActivGulf.onClick", ["OnClickClose"] = "Panel_CopyActiv.OnClickClose" },
		},
		new View("CopyActivList", "Panel_CopyActivList")
		{
			Cells = { ["cellRes"] = new[] { "Cell_CopyActivInfoItem" } },
			Parts = { ["cellRes.infoCont"] = new[] { "Cell_CopyInfo" } },
			Fields = { ["cellRes.infoCont.stars"] = 3, ["cellRes.infoCont.starBGs"] = 3 },
			Taps = { ["cellRes"] = "Cell_CopyActivInfoItem.OnClickOpen", ["OnClickClose"] = "Panel_CopyActivList.OnClickClose" },
		},
		new View("ReadyFightActiv", "Panel_ReadyFightAct")
		{
			Before = { "Panel_ReadyFightAct.BefofEnter" },
			After = { "Panel_ReadyFightAct.AfterEnter" },
			Taps = { ["btnFight"] = "Panel_ReadyFightAct.OnClickFight", ["ClickSweep"] = "Panel_ReadyFightAct.ClickSweep", ["ClickFormat"] = "Panel_ReadyFightAct.ClickFormat",
				["ClickClose"] = "Panel_ReadyFightAct.ClickClose" },
		},

		// the wild boar stages, each a cell with its stars and its sweep button, and a stage's ready-to-fight panel
		new View("CopyActivList_boar", "Panel_CopyActivList_boar")
		{
			Cells = { ["cellRes"] = new[] { "Cell_CopyActivInfoItem_boar" } },
			Fields = { ["cellRes.stars"] = 3, ["cellRes.starsBar"] = 3 },
			Taps = { ["cellRes.btn_clean"] = "Cell_CopyActivInfoItem_boar.OnClickClean", ["cellRes"] = "Cell_CopyActivInfoItem_boar.OnClickOpen",
				["OnClickClose"] = "Panel_CopyActivList_boar.OnClickClose" },
		},
		new View("ReadyFightActivBoar", "Panel_ReadyFightAct_boar")
		{
			Before = { "Panel_ReadyFightAct_boar.BefofEnter" },
			After = { "Panel_ReadyFightAct_boar.AfterEnter" },
			Taps = { ["btnFight"] = "Panel_ReadyFightAct_boar.OnClickFight", ["ClickSweep"] = "Panel_ReadyFightAct_boar.ClickSweep",
				["ClickFormat"] = "Panel_ReadyFightAct_boar.ClickFormat", ["ClickClose"] = "Panel_ReadyFightAct_boar.ClickClose" },
		},
		// the bag tip of a sweep's awards: an award's cell (cellParent) holds its item cell under "contParent", beside the
		// lock label
		new View("TipInBag", "TipInBag")
		{
			Parts = { ["cellAwardList"] = new[] { "CellItemList" }, ["cellAwardList.cellParent"] = Plain, ["cellAwardList.cellParent.contParent"] = Plain,
				["cellAwardList.cellParent.txt_unlock"] = Label },
			Taps = { ["btnClose"] = "TipInBag.OnClose", ["btnInBag"] = "TipInBag.OnEnter" },
		},

		// gem mine (its sixteen dig cells, the box of the boss with its award popup, the buy of digs beside the digs
		// left) and the list of mines it changes to, a cell a mine
		new View("CopyActiv_dig", "Panel_CopyActiv_dig")
		{
			Cells = { ["pref"] = new[] { "Cell_CopyActiv_dig" } },
			Parts = { ["box"] = new[] { "UnityEngine.UI.Image", "UnityEngine.Animator" } },
			Taps = { ["pref"] = "Cell_CopyActiv_dig.onClickDig", ["obj_useDig.OnClickAddTimes"] = "Panel_CopyActiv_dig.OnClickAddTimes",
				["box"] = "Panel_CopyActiv_dig.OnClickBoxShow", ["BoxShow.OnClickBoxHide"] = "Panel_CopyActiv_dig.OnClickBoxHide",
				["btn_prize"] = "Panel_CopyActiv_dig.OnClickBoxPrize", ["OnClickRefresh"] = "Panel_CopyActiv_dig.OnClickRefresh",
				["OnClickChange"] = "Panel_CopyActiv_dig.OnClickChange", ["OnClickHelp"] = "Panel_CopyActiv_dig.OnClickHelp",
				["OnClickClose"] = "Panel_CopyActiv_dig.OnClickClose" },
		},
		new View("CopyActivList_dig", "Panel_CopyActivList_dig")
		{
			Cells = { ["cellRes"] = new[] { "Cell_CopyActivInfoItem_dig" } },
			Parts = { ["box"] = new[] { "UnityEngine.UI.Image", "UnityEngine.Animator" } },
			Taps = { ["cellRes"] = "Cell_CopyActivInfoItem_dig.OnClickOpen", ["box"] = "Panel_CopyActivList_dig.OnClickBoxShow",
				["BoxShow.OnClickBoxHide"] = "Panel_CopyActivList_dig.OnClickBoxHide", ["btn_prize"] = "Panel_CopyActivList_dig.OnClickBoxPrize",
				["OnClickHelp"] = "Panel_CopyActivList_dig.OnClickHelp", ["OnClickClose"] = "Panel_CopyActivList_dig.OnClickClose" },
		},

		// tower
		new View("TowerPanel", "TowerPanel")
		{
			Parts = { ["layerView"] = new[] { "TowerLayerView" } },
			Fields = { ["layerView.layerCells"] = 5 },
			Taps = { ["btnRaid"] = "TowerPanel.OnClickSaoDang", ["OnClickFight"] = "TowerPanel.OnClickFight", ["OnClickClose"] = "TowerPanel.OnClickClose",
				["OnClickRanking"] = "TowerPanel.OnClickRanking", ["onClickRule"] = "TowerPanel.onClickRule", ["obj_ride"] = "TowerPanel.OnClickRide" },
		},
		// the tower's ranking (its rows, the player's rank and boxes, whose claim opens the box tip in its place) and the layers
		// whose awards or mounts it unlocks, both shown in the tower's tip container
		new View("TipTowerRanking", "TowerUI.TipTowerRanking")
		{
			Cells = { ["prefabCell"] = new[] { "TowerUI.TowerRankingCell" } },
			Taps = { ["OnClickClose"] = "TowerUI.TipTowerRanking.OnClickClose", ["btn_getBox"] = "TowerUI.TipTowerRanking.OnClickGetBox" },
		},
		new View("TipTowerUnLock", "TowerUI.TipTowerUnLock")
		{
			Cells = { ["prefabCell"] = new[] { "TowerUI.TowerCell_UnLockRes" } },
			Taps = { ["OnClickClose"] = "TowerUI.TipTowerUnLock.OnClickClose" },
		},
		// the boxes that a tower sweep opens, and the tower's formation with its fight button
		new View("TipTowerOpenBox", "TowerUI.TipTowerOpenBox")
		{
			Parts = { ["boxCell"] = new[] { "TowerUI.BoxViewCell" }, ["boxCell.prefabCell.boxAnim"] = new[] { "MaidBoxEffAnim" } },
			Cells = { ["boxCell.prefabCell"] = new[] { "TowerUI.TowerCell_BoxRes" } },
			// a chest's animator beside its MaidBoxEffAnim: the end of its open animation (playEnd) shows the chest's award
			Fields = { ["boxCell.prefabCell.boxAnim.anim"] = AnimationEvents.BoxController() },
			Taps = { ["btnOpen"] = "TowerUI.TipTowerOpenBox.OnClickOpenAll", ["btnClose"] = "TowerUI.TipTowerOpenBox.OnClickClose",
				["btnAlphaClose"] = "TowerUI.TipTowerOpenBox.OnClickClose", ["boxCell.prefabCell"] = "TowerUI.TowerCell_BoxRes.onClickOpen" },
		},
		new View("TowerFormation", "TowerUI.TowerFormation")
		{
			Parts = { ["loadHeroCH"] = new[] { "TowerUI.TowerLoadHeroCH" }, ["loadHeroTW"] = new[] { "TowerUI.TowerLoadHeroTW" },
				["viewPet"] = new[] { "TowerUI.TowerViewPets" }, ["viewRide"] = new[] { "TowerUI.TowerViewRide" } },
			Cells = { ["viewPet.prefabCell"] = new[] { "TowerUI.TowerCellPet" }, ["viewRide.prefabCell"] = new[] { "TowerUI.TowerCellRide" } },
			Fields = { ["standS"] = 3, ["standSlide"] = 3, ["petAdds"] = 3, ["loadHeroCH.standS"] = 3, ["loadHeroCH.standSlide"] = 3, ["loadHeroCH.petAdds"] = 3,
				["loadHeroTW.standS"] = 5, ["loadHeroTW.standSlide"] = 5, ["loadHeroTW.petAdds"] = 5 },
			// a hero's heal or revive (and its disabled button's reason), a spent mount's revive; a free place of the team shows the
			// heroes' list, the mount's free place the mounts' list
			Taps = { ["btnFight"] = "TowerUI.TowerFormation.onClickFight", ["onClickClose"] = "TowerUI.TowerFormation.onClickClose",
				["loadHeroCH.rideAdd"] = "TowerUI.TowerLoadHeroCH.onClickRide", ["loadHeroTW.rideAdd"] = "TowerUI.TowerLoadHeroTW.onClickRide",
				["viewPet.prefabCell.btnAdd"] = "TowerUI.TowerCellPet.OnClickAddHP_Revive", ["viewPet.prefabCell.btnAddDisable"] = "TowerUI.TowerCellPet.OnClickDisable",
				["viewRide.prefabCell.btn_again"] = "TowerUI.TowerCellRide.onClickAgain", ["loadHeroCH.petAdds0"] = "TowerUI.TowerFormation.onClickHeroAdd",
				["loadHeroCH.petAdds1"] = "TowerUI.TowerFormation.onClickHeroAdd", ["loadHeroCH.petAdds2"] = "TowerUI.TowerFormation.onClickHeroAdd",
				["loadHeroTW.petAdds0"] = "TowerUI.TowerFormation.onClickHeroAdd", ["loadHeroTW.petAdds1"] = "TowerUI.TowerFormation.onClickHeroAdd",
				["loadHeroTW.petAdds2"] = "TowerUI.TowerFormation.onClickHeroAdd", ["loadHeroTW.petAdds3"] = "TowerUI.TowerFormation.onClickHeroAdd",
				["loadHeroTW.petAdds4"] = "TowerUI.TowerFormation.onClickHeroAdd" },
		},

		// land of despair (its chapters, the stages of the one chosen, the chosen stage)
		new View("TowerDespair", "TowerDespair")
		{
			Before = { "TowerDespair.BeforEnter" },
			Parts = { ["layerView"] = new[] { "TowerD.TowerD_LayerView" }, ["passView"] = new[] { "TowerD.TowerD_PassView" } },
			Cells = { ["passView.prefabCell"] = new[] { "TowerD.TowerD_PassCell" } },
			Fields = { ["layerView.layerCell"] = 2, ["passView.prefabCell.stars"] = 3, ["passView.prefabCell.starFrees"] = 3 },
			Taps = { ["infoView.btnFight"] = "TowerD.TowerD_InfoView.onClickFight", ["passView.prefabCell"] = "TowerD.TowerD_PassCell.onClick",
				["onClickHelp"] = "TowerDespair.onClickHelp", ["onClickClose"] = "TowerDespair.onClickClose", ["infoView.btnFormat"] = "TowerD.TowerD_InfoView.onClickFormat" },
		},
		// the chosen stage's formation (its info's format button): the team's three places with their models, the
		// heroes (or the guild's mercenaries) to place, a cell each, the mounts, the lead's change mask, the save
		new View("TowerDespairFormat", "TowerD.TowerDespairFormat")
		{
			Parts = { ["loadHero"] = new[] { "TowerD.TowerDLoadHero" }, ["viewPet"] = new[] { "TowerD.TowerDViewPets" }, ["viewRide"] = new[] { "TowerD.TowerDViewRide" } },
			Cells = { ["viewPet.prefabCell"] = new[] { "TowerD.TowerDCellPet" }, ["viewRide.prefabCell"] = new[] { "TowerD.TowerDCellRide" }, ["maskRes"] = new[] { "TowerD.TowerDMask" } },
			Fields = { ["loadHero.standS"] = 3, ["loadHero.standLead"] = 3, ["loadHero.petAdds"] = 3, ["maskRes.tips"] = 3 },
			Taps = { ["btnEnter"] = "TowerD.TowerDespairFormat.onClickEnter", ["onClickClose"] = "TowerD.TowerDespairFormat.onClickClose",
				["onClickChangeLead"] = "TowerD.TowerDespairFormat.onClickChangeLead", ["btnMyHero"] = "TowerD.TowerDespairFormat.setHeroView",
				["btnSoldiers"] = "TowerD.TowerDespairFormat.onClickSoldiers", ["loadHero.petAdds0"] = "TowerD.TowerDespairFormat.onClickHeroAdd",
				["loadHero.petAdds1"] = "TowerD.TowerDespairFormat.onClickHeroAdd", ["loadHero.petAdds2"] = "TowerD.TowerDespairFormat.onClickHeroAdd",
				["loadHero.rideAdd"] = "TowerD.TowerDLoadHero.onClickRide", ["viewPet.prefabCell.btnReset"] = "TowerD.TowerDCellPet.onClickRevive",
				["viewRide.prefabCell.btn_Fight"] = "TowerD.TowerDCellRide.onClickOut", ["viewRide.prefabCell.btn_Rest"] = "TowerD.TowerDCellRide.onClickOut" },
		},

		// treasure bay (its score ranking: this round's and the last round's tabs)
		new View("GulfTreasureRank", "GulfTreasureRank")
		{
			Cells = { ["prefabCell"] = new[] { "GulfTreasureRankCell" } },
			Taps = { ["btnScore"] = "GulfTreasureRank.selectTab(0)", ["btnScoreAgo"] = "GulfTreasureRank.selectTab(1)", ["btnClose"] = "GulfTreasureRank.OnClickClose",
				["prefabCell"] = "GulfTreasureRankCell.OnClick" },
		},
		// the bay's screen over scene_gulftreasure (its counts and buttons, the big chest's buy tip)
		new View("GulfTreasure", "GulfTreasure")
		{
			Taps = { ["btnRank"] = "GulfTreasure.OnClickRank", ["btnShowHidePlayer"] = "GulfTreasure.OnClickShowHidePlayer", ["btnFormation"] = "GulfTreasure.OnClickFormation",
				["btnBack"] = "GulfTreasure.OnClickUI", ["btnExplain"] = "GulfTreasure.OnClickExplain", ["btnChat"] = "GulfTreasure.OnClickChat",
				["btnBigChest"] = "GulfTreasure.OnClickBigChest", ["TipBuyChest.btnBuy"] = "GulfTreasure.OnClickBuyBigChest", ["TipBuyChest.btnClose"] = "GulfTreasure.OnClickCloseTip" },
		},

		// world boss (its ranking and the player's own row)
		new View("WorldBoss", "WorldBossController")
		{
			Before = { "WorldBossController.BeforeShowEnter" },
			Cells = { ["prefabCell"] = new[] { "WorldBossCell" } },
			Parts = { ["worldBossCell"] = new[] { "WorldBossCell" } },
			Fields = { ["prefabCell.txtName"] = 3, ["prefabCell.txtHurt"] = 3, ["worldBossCell.txtName"] = 3, ["worldBossCell.txtHurt"] = 3 },
			Taps = { ["btnFight"] = "WorldBossController.OnClickFight", ["btnHelp"] = "WorldBossController.OnClickHelp", ["OnClickPrize"] = "WorldBossController.OnClickPrize",
				["OnClickExplain"] = "WorldBossController.OnClickExplain", ["OnClickClose"] = "WorldBossController.OnClickClose" },
		},
		// the boss fight's ready panel (a remind label a boss type) and the help panel (its tabs: friends to
		// invite, the invitations, the record)
		new View("WorldBossReadyFight", "WorldBossReadyFight")
		{
			Before = { "WorldBossReadyFight.BefofEnter" },
			Fields = { ["txt_imgRemind"] = 2 },
			Taps = { ["btnFight"] = "WorldBossReadyFight.OnClickFight", ["OnClickFormation"] = "WorldBossReadyFight.OnClickFormation", ["ClickClose"] = "WorldBossReadyFight.ClickClose" },
		},
		new View("WorldBossHelp", "WorldBossHelp")
		{
			Parts = { ["worldBossMyFriends"] = new[] { "WorldBossMyFriends" }, ["worldBossInvite"] = new[] { "WorldBossInvite" }, ["worldBossHelpRecord"] = new[] { "WorldBossHelpRecord" } },
			Cells = { ["worldBossMyFriends.prefabCell"] = new[] { "WorldBossMyFriendsCell" }, ["worldBossInvite.prefabCell"] = new[] { "WorldBossInviteCell" },
				["worldBossHelpRecord.prefabCell"] = new[] { "WorldBossHelpRecordCell" } },
			Taps = { ["worldBossMyFriends.prefabCell.btnInvite"] = "WorldBossMyFriendsCell.OnClickInvite", ["worldBossMyFriends.btnInviteAll"] = "WorldBossMyFriends.OnClickInviteAll",
				["worldBossMyFriends.btnGuildInvite"] = "WorldBossMyFriends.OnClickGuildInvite", ["worldBossInvite.prefabCell.btnGoto"] = "WorldBossInviteCell.OnClickGoto",
				["tab1"] = "WorldBossHelp.OnClickTab(1)", ["tab2"] = "WorldBossHelp.OnClickTab(2)", ["tab3"] = "WorldBossHelp.OnClickTab(3)", ["btnClose"] = "WorldBossHelp.OnClickCloseUI",
				["worldBossHelpRecord.OnClickClear"] = "WorldBossHelpRecord.OnClickClear", ["worldBossInvite.OnClickClear"] = "WorldBossInvite.OnClickClear",
				["worldBossHelpRecord.prefabCell.OnClickPrivateChat"] = "WorldBossHelpRecordCell.OnClickPrivateChat",
				["worldBossHelpRecord.prefabCell.OnClickSendFlower"] = "WorldBossHelpRecordCell.OnClickSendFlower",
				["worldBossMyFriends.prefabCell.OnClickPrivateChat"] = "WorldBossMyFriendsCell.OnClickPrivateChat" },
		},
		// the boss's prizes (a row a range of ranks, its awards a cell each) under the player's rank
		new View("WorldBossPrize", "WorldBossPrize")
		{
			Before = { "WorldBossPrize.BeforeShowEnter" },
			Cells = { ["prefabCell"] = new[] { "WorldBossPrizeCell" }, ["prefabCell.prefabCell"] = new[] { "CommonCellContainer" } },
			Taps = { ["OnClickCloseUI"] = "WorldBossPrize.OnClickCloseUI" },
		},

		// King of Battle (the panel of its stage: registration, qualifying, the sixteen, the result)
		new View("KingOfBattle", "KingOfBattleController")
		{
			Before = { "KingOfBattleController.OnBeforeShowC" },
			Cells = { ["kobReadyJoinStage"] = new[] { "KOBReadyJoinStage" }, ["kobReadyJoinStage.prefabCell"] = new[] { "KOBReadyJoinStageCell" },
				["kobPreliminaries"] = new[] { "KOBPreliminaries" }, ["kobPreliminaries.prefabCell"] = new[] { "KOBPreliminariesCell" },
				["kobPreliminariesEnd"] = new[] { "KOBPreliminariesEnd" }, ["kobPreliminariesEnd.prefabCell"] = new[] { "KOBPreliminariesEndCell" },
				["kobSixteenBattle"] = new[] { "KOBSixteenBattle" }, ["kobResultRank"] = new[] { "KOBResultRank" }, ["kobResultRank.prefabCell"] = new[] { "KOBResultRankCell" } },
			// the qualifying's three teams, the servers' places after it (four), the sixteen's fifteen matches, the three first
			Fields = { ["kobPreliminaries.txtTeam"] = 3, ["kobPreliminaries.txtFight"] = 3, ["kobPreliminariesEnd.txtName"] = 4, ["kobPreliminariesEnd.txtAllHurt"] = 4,
				["kobPreliminariesEnd.objServers"] = 4, ["kobPreliminariesEnd.objTipSprite"] = 4, ["kobSixteenBattle.kobSixteenBattleRole"] = 15,
				["kobResultRank.heroModel"] = 3, ["kobResultRank.txtName"] = 3, ["kobResultRank.btnManito"] = 3 },
			Taps = { ["kobReadyJoinStage.btnComfirm"] = "KOBReadyJoinStage.OnClickComfirm", ["kobPreliminaries.btnFight"] = "KOBPreliminaries.OnClickFight",
				["kobSixteenBattle.btnRank"] = "KOBSixteenBattle.OnClickGuess", ["kobSixteenBattle.btnFight"] = "KOBSixteenBattle.OnClickMyBattle",
				["kobResultRank.btnManito0"] = "KOBResultRank.OnClickManito(0)", ["kobResultRank.btnManito1"] = "KOBResultRank.OnClickManito(1)",
				["kobResultRank.btnManito2"] = "KOBResultRank.OnClickManito(2)", ["kobResultRank.btnShop"] = "KOBResultRank.OnClickShop",
				["kobResultRank.btnGuessResult"] = "KOBResultRank.OnClickGuessResult", ["btnSixteenBattle"] = "KingOfBattleController.OnClickSixteenBattle",
				["btnRank"] = "KingOfBattleController.OnClickRank", ["btnExplain"] = "KingOfBattleController.OnClickExplain", ["btnClose"] = "KingOfBattleController.OnClickCloseUI",
				// a fought match's record button
				["kobSixteenBattle.kobSixteenBattleRole0.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole1.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole2.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole3.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole4.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole5.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole6.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole7.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole8.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole9.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole10.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole11.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole12.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord", ["kobSixteenBattle.kobSixteenBattleRole13.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord",
				["kobSixteenBattle.kobSixteenBattleRole14.btnGanTan"] = "KOBSixteenBattleRole.OnClickRecord" },
		},
		// the teams of an enrolment (a cell a team with its heroes and its formation button) and the bet on the sixteen
		// (a cell a player to pick, the three picked, the stake's buttons)
		new View("KOBFormationInfo", "KOBFormationInfo")
		{
			Before = { "KOBFormationInfo.OnBeforeShowC" },
			Cells = { ["prefabCell"] = new[] { "KOBFormationInfoCell" } },
			Taps = { ["prefabCell.btnForamtion"] = "KOBFormationInfoCell.OnClickFormation" },
		},
		new View("KOBGuessRank", "KOBGuessRank")
		{
			Before = { "KOBGuessRank.OnBeforeShowC" },
			Cells = { ["prefabCell"] = new[] { "KOBGuessRankCell" } },
			Fields = { ["roles"] = 3 },
			Taps = { ["prefabCell"] = "KOBGuessRankCell.OnClickCell", ["btnComfirm"] = "KOBGuessRank.OnClickComfirm", ["btnAdd"] = "KOBGuessRank.OnClickAdd",
				["btnReduction"] = "KOBGuessRank.OnClickReduction", ["btnExplain"] = "KOBGuessRank.OnClickExplain" },
		},
		// the player's match of the sixteen (KOBSixteenBattle.OnClickMyBattle: the opponent's teams, a cell each with
		// its fight button while not fought, over the player's own) and its attack (the chosen team over the player's, a cell
		// each with its fight button while unused); these views and the three below hold no close of their own: their close
		// button is the back key's
		new View("KOBMyBattle", "KOBMyBattle")
		{
			Before = { "KOBMyBattle.OnBeforeShowC" },
			Parts = { ["kobMyBattleAtkDefTop"] = new[] { "KOBMyBattleAtkDef" }, ["KkobMyBattleAtkDefBottom"] = new[] { "KOBMyBattleAtkDef" } },
			Cells = { ["kobMyBattleAtkDefTop.prefabCell"] = new[] { "KOBMyBattleAtkDefCell" }, ["KkobMyBattleAtkDefBottom.prefabCell"] = new[] { "KOBMyBattleAtkDefCell" } },
			Taps = { ["kobMyBattleAtkDefTop.prefabCell.btnFight"] = "KOBMyBattleAtkDefCell.OnClickFight", ["btnClose"] = "UIView.keyDownCheck(27)" },
		},
		new View("KOBMyBattleAttack", "KOBMyBattleAttack")
		{
			Before = { "KOBMyBattleAttack.OnBeforeShowC" },
			Cells = { ["prefabCell"] = new[] { "KOBMyBattleAttackCell" } },
			Taps = { ["prefabCell.btnFight"] = "KOBMyBattleAttackCell.OnClickFight", ["btnClose"] = "UIView.keyDownCheck(27)" },
		},
		// a player's teams (a tap on a player's icon: his name, server and a cell a team), a match's record (its
		// record button: the two players, the score, a cell a player with a row a round) and the result of the bet on the
		// cup's end (the three bet on, the award and its claim)
		new View("KOBTipUserInfo", "KOBTipUserInfo")
		{
			Before = { "KOBTipUserInfo.OnBeforeShowC" },
			Cells = { ["prefabCell"] = new[] { "KOBTipUserInfoCell" } },
			Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" },
		},
		new View("KOBBattleResult", "KOBBattleResult")
		{
			Before = { "KOBBattleResult.OnBeforeShowC" },
			Cells = { ["prefabCell"] = new[] { "KOBBattleResultCell" }, ["prefabCell.prefabCell"] = new[] { "KOBBattleResultCellC" } },
			Fields = { ["objRole"] = 2, ["txtName"] = 2, ["txtServerName"] = 2, ["objTipSpr"] = 2, ["prefabCell.prefabCell.cellHeroLis"] = 2,
				["prefabCell.prefabCell.txtInfo"] = 2, ["prefabCell.prefabCell.txtSocre"] = 2 },
			Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" },
		},
		new View("KOBTipGuessResult", "KOBTipGuessResult")
		{
			Before = { "KOBTipGuessResult.OnBeforeShowC" },
			Fields = { ["roles"] = 3, ["objTips"] = 3 },
			Taps = { ["btnGet"] = "KOBTipGuessResult.OnClickGetAward", ["btnExplain"] = "KOBTipGuessResult.OnClickExplain", ["btnClose"] = "UIView.keyDownCheck(27)" },
		},

		// monster cards
		// (a cell a group: its monsters' list, each monster's icon under "contParent" beside its count "txt_numMy"; its
		// activate button; the top panel's list of the chapter's reward monsters, each icon under "contParent" beside the
		// "label" shown while the player holds too few of it)
		new View("MonsterCard", "MonsterCardMain")
		{
			Cells = { ["prefabCell"] = new[] { "MonsterCard.MonsterCard_Cell" } },
			Parts = { ["prefabCell.listCell"] = new[] { "CellItemList" }, ["prefabCell.listCell.cellParent"] = new string[0], ["prefabCell.listCell.cellParent.contParent"] = new string[0],
				["prefabCell.listCell.cellParent.txt_numMy"] = new[] { "UnityEngine.UI.Text" },
				["topCell"] = new[] { "MonsterPanelTopCell" }, ["topCell.list"] = new[] { "CellItemList" }, ["topCell.list.cellParent"] = Plain,
				["topCell.list.cellParent.contParent"] = Plain, ["topCell.list.cellParent.label"] = Plain },
			Taps = { ["prefabCell.btn_activ"] = "MonsterCard.MonsterCard_Cell.onClickLvUp", ["btnLeft"] = "MonsterCardMain.onClickLeft", ["btnRight"] = "MonsterCardMain.onClickRight",
				["btnProperty"] = "MonsterCardMain.onClickProperty", ["btnCard"] = "MonsterCardMain.onClickCard", ["btnChange"] = "MonsterCardMain.onClickChange",
				["btnJumpCard"] = "MonsterCardMain.onJumpCard", ["btnClose"] = "MonsterCardMain.onClickClose",
				["topCell.btnFight"] = "MonsterPanelTopCell.onClickFight", ["topCell.btnRefresh"] = "MonsterPanelTopCell.onClickRefresh" },
		},
		// the book's property (MonsterCardMain.onClickProperty: the bonus of each chapter's groups, a title row and a
		// row of its steps, over the sums of the role's and the heroes' bonus), its cards (onClickCard: each chapter's monsters,
		// a cell each with the count owned) and its exchange (onClickChange: each chapter's monsters to exchange for points,
		// a tap shows the exchange tip)
		new View("MonsterGroupPro", "MonsterGroupPro")
		{
			Cells = { ["prefabTitle"] = new[] { "MonsterCard.MonsterGroupProCell" }, ["prefabInfo"] = new[] { "MonsterCard.MonsterGroupProCell" } },
			Fields = { ["languageLabel"] = 8 },
			Taps = { ["btnClose"] = "MonsterGroupPro.onClickClose" },
		},
		new View("MonsterCardList", "MonsterCardList")
		{
			Cells = { ["prefabTitle"] = new[] { "MonsterCard.MonsterCardListCell" }, ["prefabInfo"] = new[] { "MonsterCard.MonsterCardListCell" },
				["prefabInfo.prefabCell"] = new[] { "MonsterCard.MonsterCardListCellChild" } },
			Taps = { ["btnClose"] = "MonsterCardList.onClickClose" },
		},
		new View("MonsterChange", "MonsterChange")
		{
			Cells = { ["prefabTitle"] = new[] { "MonsterCard.MonsterChangeCell" }, ["prefabEmpty"] = new[] { "MonsterCard.MonsterChangeCell" },
				["prefabInfo"] = new[] { "MonsterCard.MonsterChangeCell" }, ["prefabInfo.prefabCell"] = new[] { "MonsterCard.MonsterChangeCellChild" } },
			Taps = { ["m_changeTip.btnEnter"] = "MonsterChangeTip.onClickEnter", ["m_changeTip.btnClose"] = "MonsterChangeTip.onClickClose", ["btnClose"] = "MonsterChange.onClickClose" },
		},
		// a monster's card (a tap on a monster's icon: its count, its way to get it, its groups) and its decompose
		// into points (the count to give, its buttons), and the awards of a top panel's sweep
		new View("MonsterInfo", "MonsterInfo")
		{
			Taps = { ["btnDisassembly"] = "MonsterInfo.onClickDisassembly", ["btnGetWay"] = "MonsterInfo.onClickGetWay", ["btnClose"] = "MonsterInfo.onClickClose" },
		},
		new View("MonsterDisassembly", "MonsterDisassembly")
		{
			Taps = { ["btnDisassembly"] = "MonsterDisassembly.onClickDisassembly", ["btnSub"] = "MonsterDisassembly.onClickSub", ["btnAdd"] = "MonsterDisassembly.onClickAdd",
				["btnMath"] = "MonsterDisassembly.onClickMath", ["btnClose"] = "MonsterDisassembly.onClickClose" },
		},
		new View("TipMonsterAward", "TipMonsterAward")
		{
			Parts = { ["cellAwardList"] = new[] { "CellItemList" }, ["cellAwardList.cellParent"] = Plain, ["cellAwardList.cellParent.contParent"] = Plain },
			Taps = { ["OnClose"] = "TipMonsterAward.OnClose" },
		},

		// arena (its opponents' cards and the buttons to challenge or to buy challenges)
		new View("Ladder", "LadderController")
		{
			Cells = { ["challengePlayer"] = new[] { "LadderPlayerChallenge" }, ["formationPosAdd.prefabCell"] = new[] { "FormationPosAddCell" } },
			Parts = { ["formationPosAdd"] = new[] { "FormationPosAdd" } },
			// the stands of the team, laid out for the largest formation (eight)
			Fields = { ["buttonGroup"] = 2, ["standS"] = 8 },
			Taps = { ["challengePlayer.buttonChallenge"] = "LadderPlayerChallenge.challenge", ["challengePlayer.buttonSweep"] = "LadderPlayerChallenge.sweep",
				["btnChange"] = "LadderController.OnClickChangeChallenge", ["btnAddChallenge"] = "LadderController.OnClickBtnAddChangeChallenge",
				["buttonShop"] = "LadderController.OnClickBtnShop", ["btnFormation"] = "LadderController.OnClickSetFormation", ["btnRule"] = "LadderController.OnClickBtnRule",
				["btnRankList"] = "LadderController.OnClickBtnRankList", ["btnBattleRecord"] = "LadderController.OnClickBtnBattleRecord", ["btnBack"] = "LadderController.OnClickBtnBackToMain" },
		},
		// the arena's rules (LadderController.OnClickBtnRule): its one page (LadderInstructionCell, built once shown
		// and laid in the view's table): the award of the player's rank's band, the best rank, a row of bounsList's grid
		// for each band of base_ladder_awards and the rules of base_explain 13
		new View("LadderInstruction", "LadderInstructionController")
		{
			After = { "LadderInstructionController.AfterEnterView" },
			Cells = { ["instanceCell"] = new[] { "LadderInstructionCell" }, ["instanceCell.prefInfo"] = new[] { "LadderInstructionTodayAwardInfo" } },
			Parts = { ["instanceCell.bounsList"] = new[] { "UnityEngine.UI.GridLayoutGroup" } },
			Taps = { ["btnClose"] = "LadderInstructionController.onClickClose" },
		},
		// the arena's fight record (LadderController.OnClickBtnBattleRecord's reply: a row a fight, with its opponent,
		// result and rank; the note of no record)
		new View("LadderFightRecord", "LadderFightRecordController")
		{
			After = { "LadderFightRecordController.getData" },
			Cells = { ["cellRes"] = new[] { "LadderFightRecord" } },
			Hidden = { "text_nonRecord" },
			Taps = { ["onClickClose"] = "LadderFightRecordController.onClickClose" },
		},

		// activities, quests, notices, chat, friends, options
		// the activity panel (its tabs, the tab's panel made from the bundle: the free action points); each tab
		// in a holder of the activity of its page among "btns" (ActivityControl: the tab hidden while its activity has no
		// running data, the holders sorted), the two new-server ranks' tabs in their rank buttons beside them
		new View("Activity", "Activity")
		{
			Before = { "Activity.OnBeforeShow" },
			After = { "Activity.OnAfterShow" },
			Parts = { ["tabs"] = new[] { "TabController" }, ["btns"] = Plain, ["btns.tab0"] = Control, ["btns.tab1"] = Control, ["btns.tab2"] = Control, ["btns.tab3"] = Control,
				["btns.tab4"] = Control, ["btns.tab5"] = Control, ["btns.tab6"] = Control, ["btns.tab7"] = Control, ["btns.tab8"] = Control, ["btns.tab9"] = Control,
				["btns.tab10"] = Control, ["btns.tab11"] = Control },
			Under = { ["tabs.btnTabs0"] = "btns.tab0", ["tabs.btnTabs1"] = "btns.tab1", ["tabs.btnTabs2"] = "btns.tab2", ["tabs.btnTabs3"] = "btns.tab3",
				["tabs.btnTabs4"] = "btns.tab4", ["tabs.btnTabs5"] = "btns.tab5", ["tabs.btnTabs6"] = "btns.tab6", ["tabs.btnTabs7"] = "btns.tab7",
				["tabs.btnTabs8"] = "btns.tab8", ["tabs.btnTabs9"] = "btns.tab9", ["tabs.btnTabs10"] = "btns.tab10", ["tabs.btnTabs11"] = "btns.tab11",
				["tabs.btnTabs12"] = "btnRank0", ["tabs.btnTabs13"] = "btnRank1", ["btnRank0"] = "btns", ["btnRank1"] = "btns" },
			// each holder's ActivityType, the page of its tab as Activity.onClickTopTab maps them
			Fields = { ["tabs.btnTabs"] = 14, ["btnRank"] = 2, ["txtRankName"] = 2, ["btns.tab0.voID"] = "Recharge", ["btns.tab1.voID"] = "Pay", ["btns.tab2.voID"] = "Bank",
				["btns.tab3.voID"] = "SignWeek", ["btns.tab4.voID"] = "SignDays", ["btns.tab5.voID"] = "OneRMBGet", ["btns.tab6.voID"] = "Action", ["btns.tab7.voID"] = "Achieve",
				["btns.tab8.voID"] = "BuyTimer", ["btns.tab9.voID"] = "MoneyBasin", ["btns.tab10.voID"] = "Picture", ["btns.tab11.voID"] = "RankList" },
			Taps = { ["onClickClose"] = "Activity.onClickClose" },
		},
		// the tabs' pages: the recharge and spending sums (a cell a step), the bank (a cell a day, its
		// deposit buttons), the daily sign and the month sign, the snatch, the shop, the puzzle, the new-server rank
		new View("ActivityPanelSum", "ActivityPanelSum") { Shared = true, Cells = { ["cellRes"] = new[] { "ActivCellSum" } }, Taps = { ["cellRes.btnEnter"] = "ActivCellSum.OnClickBtn", ["onClickRecharge"] = "ActivityPanelSum.onClickRecharge" } },
		new View("ActivityPanelBank", "ActivityPanelBank")
		{
			Shared = true,
			Cells = { ["prefabCell"] = new[] { "ActivityCellBank" } },
			Taps = { ["prefabCell.BtnGetPrize"] = "ActivityCellBank.getSpar", ["firstContDay7.deposit"] = "ActivityPanelBank.deposit(1)", ["sevenCont.deposit"] = "ActivityPanelBank.deposit(0)",
				["btnSaveOnce"] = "ActivityPanelBank.depositOnce", ["btnGetOnce"] = "ActivityPanelBank.OnClickGet" },
		},
		new View("ActivityPanelSign", "ActivityPanelSign")
		{
			Shared = true,
			Cells = { ["cellRes"] = new[] { "ActivCellSign" } },
			Parts = { ["cellRes.viewAward"] = new[] { "CellItemList" }, ["cellRes.viewAward.cellParent"] = Plain, ["cellRes.viewAward.cellParent.contParent"] = Plain,
				["cellRes.viewAward.cellParent.contTxt"] = Plain, ["cellRes.viewAward.cellParent.contTxt.Text"] = new[] { "UnityEngine.UI.Text" } },
			Taps = { ["cellRes.btnEnter"] = "ActivCellSign.OnClickBtn" },
		},
		new View("ActivityPanelSignMth", "ActivityPanelSignMth")
		{
			Shared = true,
			Cells = { ["prefabCell"] = new[] { "ActivCellSignMth" } },
			Taps = { ["btn_sign"] = "ActivityPanelSignMth.onClickSign", ["btn_signB"] = "ActivityPanelSignMth.onClickBSignSpar", ["OnClickOpenHelp"] = "ActivityPanelSignMth.OnClickOpenHelp" },
		},
		new View("ActivityPanelSnatch", "ActivityPanelSnatch")
		{
			Shared = true,
			Cells = { ["cellRes"] = new[] { "ActivCellSnatch" } },
			Taps = { ["cellRes.OnClickBuy"] = "ActivCellSnatch.OnClickBuy", ["btnAll"] = "ActivityPanelSnatch.OnClickAll", ["btnMy"] = "ActivityPanelSnatch.OnClickMy" },
		},
		new View("ActivityPanelShop", "ActivityPanelShop")
		{
			Shared = true,
			Cells = { ["cellRes"] = new[] { "ActivCellShop" } },
			Parts = { ["cellRes.viewAward"] = new[] { "CellItemList" }, ["cellRes.viewAward.cellParent"] = Plain, ["cellRes.viewAward.cellParent.contParent"] = Plain,
				["cellRes.viewAward.cellParent.sale"] = Plain, ["cellRes.viewAward.cellParent.sale.Text"] = new[] { "UnityEngine.UI.Text" } },
			Taps = { ["cellRes.btnEnter"] = "ActivCellShop.OnClickBuy" },
		},
		new View("ActivityPanelPicture", "ActivityPanelPicture") { Shared = true, Fields = { ["btns"] = 3, ["imgTips"] = 3, ["txtInfos"] = 3 }, Taps = { ["btnCall"] = "ActivityPanelPicture.OnClickCall" } },
		// the money basin's page (tab 9: the throws left, the next throw's cost and gain, the last log; its throw button)
		new View("ActivityPanelTreasure", "ActivityPanelTreasure") { Shared = true, Taps = { ["btnEnter"] = "ActivityPanelTreasure.onClickThrow" } },
		new View("NewServerRank", "NewServerRank") { Shared = true },
		// the ranking event's page (tab 11: three rankings, each with its go-to and its reward button)
		new View("ActivityPanelRankList", "ActivityPanelRankList")
		{
			Shared = true,
			Fields = { ["cells"] = 3 },
			Taps = { ["cells0.btnGood"] = "ActivityRankListCell.OnClickGood", ["cells1.btnGood"] = "ActivityRankListCell.OnClickGood", ["cells2.btnGood"] = "ActivityRankListCell.OnClickGood",
				["cells0.OnClickGoTo"] = "ActivityRankListCell.OnClickGoTo", ["cells1.OnClickGoTo"] = "ActivityRankListCell.OnClickGoTo", ["cells2.OnClickGoTo"] = "ActivityRankListCell.OnClickGoTo",
				["OnClickOpenAwards"] = "ActivityPanelRankList.OnClickOpenAwards" },
		},
		// its reward button's view: a blank placeholder (the prefab is art alone) closed as the back key does
		new View("RankListAwardInfo") { Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" } },
		new View("ActivityPanelAction", "ActivityPanelAction")
		{
			Shared = true,
			Fields = { ["cells"] = 3 },
			Taps = { ["cells0.BtnGetPrize"] = "ActivityCellAction.getAction", ["cells1.BtnGetPrize"] = "ActivityCellAction.getAction", ["cells2.BtnGetPrize"] = "ActivityCellAction.getAction",
				["cells0.BtnRepickPrizeSpar"] = "ActivityCellAction.getRepickAction", ["cells1.BtnRepickPrizeSpar"] = "ActivityCellAction.getRepickAction", ["cells2.BtnRepickPrizeSpar"] = "ActivityCellAction.getRepickAction" },
		},

		// the operations plans (their list, and the panel of the special plans with a panel at each type's place:
		// the day sign, 3: its sign buttons; the snatch, 4: a cell a draw with its buy, the log's switches, the point shop;
		// the plan shop, 5: a cell an offer, its awards' cells under "contParent" beside the "sale" label; the wheel, 6:
		// its eight prizes, its draw buttons; the treasure hunt, 8: its throw; the egg game, 11: the egg game's own view;
		// these panels switched off as the templates they are, and the sum panel that a plan of another type shows,
		// switched off till then)
		new View("ActivityYY", "ActivityYYController")
		{
			Before = { "ActivityYYController.OnBeforeShowT" },
			After = { "ActivityYYSpecialPanelController.AfterShow" },
			Cells = { ["prefabCell"] = new[] { "ActivityYYCell" }, ["activityYYPancelSpecial.prefPanel5.cellRes"] = new[] { "PlanCellShop" },
				["activityYYPancelSpecial.prefPanel4.cellRes"] = new[] { "PlanCellSnatch" } },
			Parts = { ["activityYYPancelSpecial"] = new[] { "ActivityYYSpecialPanelController" }, ["activityYYPancelSpecial.prefPanel5"] = new[] { "ActivityPlanPanelShop" },
				["activityYYPancelSpecial.prefPanel3"] = new[] { "ActivityPanelSignMth" }, ["activityYYPancelSpecial.prefPanel4"] = new[] { "ActivityPlanPanelSnatch" },
				["activityYYPancelSpecial.prefPanel6"] = new[] { "LuckyGameController" }, ["activityYYPancelSpecial.prefPanel6.awardsController"] = new[] { "LuckyGameAwardsController" },
				["activityYYPancelSpecial.prefPanel8"] = new[] { "ActivityPlanPanelTreasure" },
				["activityYYPancelSpecial.prefPanel5.cellRes.viewAward"] = new[] { "CellItemList" }, ["activityYYPancelSpecial.prefPanel5.cellRes.viewAward.cellParent"] = new string[0],
				["activityYYPancelSpecial.prefPanel5.cellRes.viewAward.cellParent.contParent"] = new string[0],
				["activityYYPancelSpecial.prefPanel5.cellRes.viewAward.cellParent.sale"] = new string[0],
				["activityYYPancelSpecial.prefPanel5.cellRes.viewAward.cellParent.sale.Text"] = new[] { "UnityEngine.UI.Text" } },
			Fields = { ["activityYYPancelSpecial.prefPanel"] = 12, ["activityYYPancelSpecial.prefPanel6.awardsController.listAwards"] = 8 },
			Hidden = { "activityYYPanelSum", "activityYYPancelSpecial.prefPanel3", "activityYYPancelSpecial.prefPanel4", "activityYYPancelSpecial.prefPanel5", "activityYYPancelSpecial.prefPanel6",
				"activityYYPancelSpecial.prefPanel8", "activityYYPancelSpecial.prefPanel11" },
			Taps = { ["prefabCell"] = "ActivityYYCell.OnClickPanel", ["activityYYPancelSpecial.prefPanel5.cellRes.btnEnter"] = "PlanCellShop.OnClickBuy",
				["activityYYPancelSpecial.prefPanel6.button_free"] = "LuckyGameController.OnClickBtnOneTime", ["activityYYPancelSpecial.prefPanel6.button_play"] = "LuckyGameController.OnClickBtnOneTime",
				["activityYYPancelSpecial.prefPanel6.OnClickBtnTenTime"] = "LuckyGameController.OnClickBtnTenTime",
				["activityYYPancelSpecial.prefPanel6.btnSkipOn"] = "LuckyGameController.OnClickBtnSkipOn", ["activityYYPancelSpecial.prefPanel6.btnSkipOff"] = "LuckyGameController.OnClickBtnSkipOff",
				["activityYYPancelSpecial.prefPanel6.OnClickInfo"] = "LuckyGameController.OnClickInfo", ["activityYYPancelSpecial.prefPanel8.btnEnter"] = "ActivityPlanPanelTreasure.onClickThrow",
				["activityYYPancelSpecial.prefPanel4.cellRes.OnClickBuy"] = "PlanCellSnatch.OnClickBuy", ["activityYYPancelSpecial.prefPanel4.btnAll"] = "ActivityPlanPanelSnatch.OnClickAll",
				["activityYYPancelSpecial.prefPanel4.btnMy"] = "ActivityPlanPanelSnatch.OnClickMy", ["activityYYPancelSpecial.prefPanel4.OnClickGoToPointShop"] = "ActivityPlanPanelSnatch.OnClickGoToPointShop",
				["activityYYPancelSpecial.prefPanel4.OnClickQuestion"] = "ActivityPlanPanelSnatch.OnClickQuestion",
				["activityYYPancelSpecial.prefPanel3.btn_sign"] = "ActivityPanelSignMth.onClickSign", ["activityYYPancelSpecial.prefPanel3.btn_signB"] = "ActivityPanelSignMth.onClickBSignSpar",
				["activityYYPancelSpecial.prefPanel3.OnClickOpenHelp"] = "ActivityPanelSignMth.OnClickOpenHelp", ["OnClickCloseUI"] = "ActivityYYController.OnClickCloseUI",
				["activityYYPancelSpecial.OnClickCloseUI"] = "ActivityYYSpecialPanelController.OnClickCloseUI" },
		}.With("activityYYPancelSpecial.prefPanel11", EggGame),
		// the wheel's result (one award, or ten in a row of cells, each with the two effects of a rare award), its
		// buttons to draw again and to close
		new View("TipLuckyGameAwards", "TipLuckyGameAwardsController")
		{
			Parts = { ["CellOne"] = new[] { "LuckyGameTipCell" } },
			Fields = { ["cellTen"] = 10, ["CellOne.pref_fx"] = 2, ["cellTen0.pref_fx"] = 2, ["cellTen1.pref_fx"] = 2, ["cellTen2.pref_fx"] = 2, ["cellTen3.pref_fx"] = 2,
				["cellTen4.pref_fx"] = 2, ["cellTen5.pref_fx"] = 2, ["cellTen6.pref_fx"] = 2, ["cellTen7.pref_fx"] = 2, ["cellTen8.pref_fx"] = 2, ["cellTen9.pref_fx"] = 2 },
			Taps = { ["OnClickConfirm"] = "TipLuckyGameAwardsController.OnClickConfirm", ["OnClickCanel"] = "TipLuckyGameAwardsController.OnClickCanel" },
		},
		// the egg game of a plan of type 12 (the plans' panel holds the same at type 11's place)
		EggGame,
		// the turntable of a plan of type 13 (eight places to bet on, the spin's buttons, its dialog's buttons)
		new View("ActivTurnDisc", "ActivTurnDisc")
		{
			Parts = { ["lightManage"] = new[] { "DiscLightManage" } },
			Fields = { ["listDiscCell"] = 8, ["faces"] = 4, ["lightManage.lights"] = 8 },
			Taps = { ["listDiscCell0"] = "ActivCellTurnDisc.OnClickCell", ["listDiscCell1"] = "ActivCellTurnDisc.OnClickCell", ["listDiscCell2"] = "ActivCellTurnDisc.OnClickCell",
				["listDiscCell3"] = "ActivCellTurnDisc.OnClickCell", ["listDiscCell4"] = "ActivCellTurnDisc.OnClickCell", ["listDiscCell5"] = "ActivCellTurnDisc.OnClickCell",
				["listDiscCell6"] = "ActivCellTurnDisc.OnClickCell", ["listDiscCell7"] = "ActivCellTurnDisc.OnClickCell",
				["btnFree"] = "ActivTurnDisc.onClickAction", ["btnSpar"] = "ActivTurnDisc.onClickAction", ["onClickRefResh"] = "ActivTurnDisc.onClickRefResh",
				["toggle"] = "ActivTurnDisc.onClickisTip", ["tipDialog.onClickTipEnter"] = "ActivTurnDisc.onClickTipEnter", ["tipDialog.onClickTipClose"] = "ActivTurnDisc.onClickTipClose",
				["LoseTip"] = "ActivTurnDisc.onClickLoseTip", ["onClickClose"] = "ActivTurnDisc.onClickClose", ["onClickHelp"] = "ActivTurnDisc.onClickHelp", ["onClickAwardList"] = "ActivTurnDisc.onClickAwardList" },
		},
		// the prizes won (the turntable's, the egg game's: a cell an award of the string) and the turntable's list of
		// prizes, the same view on its prize string; the button that closes them as the back key does
		new View("TipEggAwards", "TipEggGameAwardsController")
		{
			Parts = { ["listCells"] = new[] { "CellItemList" }, ["listCells.cellParent"] = Plain },
			Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" },
		},
		new View("TurnDiscList", "TipEggGameAwardsController")
		{
			Parts = { ["listCells"] = new[] { "CellItemList" }, ["listCells.cellParent"] = Plain },
			Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" },
		},

		// the seven-day carnival (the chosen day's tab: its tasks)
		new View("ActivityCrazy", "ActivityCrazyController")
		{
			Before = { "ActivityCrazyController.OnBeforeShowT" },
			Parts = { ["activityCrazyPanelO"] = new[] { "ActivityCrazyPanelO" }, ["tabController"] = new[] { "TabController" } },
			Cells = { ["activityCrazyPanelO.prefabCell"] = new[] { "ActivityCrazyCell" } },
			Fields = { ["tabController.btnTabs"] = 4 },
			// the day's four tabs (three of tasks, one of an offer), the close
			Taps = { ["activityCrazyPanelO.prefabCell.btn"] = "ActivityCrazyCell.OnClickBtn", ["tabController.btnTabs0"] = "ActivityCrazyController.OnClickSelectTab(0)",
				["tabController.btnTabs1"] = "ActivityCrazyController.OnClickSelectTab(1)", ["tabController.btnTabs2"] = "ActivityCrazyController.OnClickSelectTab(2)",
				["tabController.btnTabs3"] = "ActivityCrazyController.OnClickSelectTab(3)", ["OnClickCloseUI"] = "ActivityCrazyController.OnClickCloseUI" },
		},

		// the new seven-day panel (its login tab: a cell a day; its peak rank tab: a row a player)
		new View(UIViewName.ACTIVITYCRAZYNEW, "ActivityCrazyNew")
		{
			Before = { "ActivityCrazyNew.OnBeforeShowT" },
			Cells = { ["ActivityCrazySevenLogin"] = new[] { "ActivityCrazySevenLogin" }, ["ActivityCrazySevenLogin.prefabCell"] = new[] { "SevenLoginCell" },
				["ActivityCrazyRank"] = new[] { "ActivityCrazyRank" }, ["ActivityCrazyRank.prefabCell"] = new[] { "ActivityCrazyRankCell" } },
			Taps = { ["ActivityCrazySevenLogin.prefabCell.btnGet"] = "SevenLoginCell.OnClickGetPrize", ["OnSelectTab0"] = "ActivityCrazyNew.OnSelectTab(0)", ["OnSelectTab1"] = "ActivityCrazyNew.OnSelectTab(1)",
				["ActivityCrazyRank.OnClickPrize"] = "ActivityCrazyRank.OnClickPrize", ["OnClickCloseUI"] = "ActivityCrazyNew.OnClickCloseUI" },
		},
		// the peak rank's prize table (a row a range of ranks with its award)
		new View("ActivityCrazyNewRankPrize", "ActivityCrazyNewRankPrize")
		{
			Before = { "ActivityCrazyNewRankPrize.BeforeShowEnter" },
			Cells = { ["prefabCell"] = new[] { "ActivityCrazyNewRankPrizeCell" } },
			Taps = { ["OnClickCloseUI"] = "ActivityCrazyNewRankPrize.OnClickCloseUI" },
		},

		// the monthly sign-in (a cell a day of the month)
		new View("SignMthPanel", "ActivityPanelSignMth")
		{
			Before = { "ActivityPanelSignMth.setData" },
			Cells = { ["prefabCell"] = new[] { "ActivCellSignMth" } },
			Taps = { ["btn_sign"] = "ActivityPanelSignMth.onClickSign", ["btn_signB"] = "ActivityPanelSignMth.onClickBSignSpar", ["OnClickOpenHelp"] = "ActivityPanelSignMth.OnClickOpenHelp" },
		},

		// quests (the page's table of mission cells, the buyback offers)
		new View("Mission", "MissionListController")
		{
			Parts = { ["tbViewCtrl"] = new[] { "MissionTbViewCtrl" }, ["buyBackCell.awardCell.picCont"] = new[] { "UnityEngine.UI.Image" } },
			Cells = { ["tbViewCtrl.prefabCell"] = new[] { "MissionCellViewPresenter" }, ["buyBackCell"] = new[] { "MissionCellBuyBack" },
				["buyBackCell.awardCell"] = new[] { "MissionAwardCellViewPresenter" } },
			// the main and daily pages' tabs
			Taps = { ["tbViewCtrl.prefabCell"] = "MissionCellViewPresenter.OnClick", ["buyBackCell.btnGet"] = "MissionCellBuyBack.OnClick",
				["OnClickMission"] = "MissionListController.OnClickMission", ["OnClickDaily"] = "MissionListController.OnClickDaily" },
		},

		// achievements (the activity panel's tab 7)
		new View("ActivityPanelAchieve", "ActivityPanelAchieve")
		{
			Shared = true,
			Cells = { ["cellRes"] = new[] { "ActivCellAchieve" } },
			Taps = { ["cellRes.btnEnter"] = "ActivCellAchieve.OnClickBtn" },
		},

		// activity notices (a notice: its picture, a click goes to its function)
		new View("NoticeAct", "NoticeAct_Controller") { Cells = { ["prefabCell"] = new[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button" } }, Taps = { ["OnClickClose"] = "NoticeAct_Controller.OnClickClose" } },

		// mail (its rows and the detail of a mail)
		new View("Mail", "Mail.Script.Mail")
		{
			Parts = { ["m_MailDetailPanel"] = new[] { "Mail.Script.MailDetail" } },
			Cells = { ["m_Prefab_MailItem"] = new[] { "Mail.Script.MailItem" } },
			Taps = { ["Btn_Back"] = "Mail.Script.Mail.OnClickBack", ["m_MailDetailPanel.btnUrl"] = "Mail.Script.MailDetail.OnClickUrl", ["m_MailDetailPanel.onClickClose"] = "Mail.Script.MailDetail.onClickClose" },
		},

		// chat (the world page with its send box and horn box, the private channels with their box under the
		// world page, which shows a channel's lines and sends none: this build has no call that sends a private
		// line; a tab button a channel) and the menu of another player (private chat, friend, flower, blacklist)
		new View("Chat", "ChatAll")
		{
			Before = { "ChatAll.OnBeforeShow" },
			Cells = { ["privateCell"] = new[] { "UnityEngine.UI.Button", "UnityEngine.UI.Text" } },
			Parts = { ["world"] = new[] { "Chat" }, ["privateSender"] = new[] { "MsgSender" }, ["tabController"] = new[] { "TabController" } },
			Under = { ["privateSender"] = "world" },
			Fields = { ["tabController.btnTabs"] = 4 },
			Taps = { ["world.sender.OnClickSend"] = "MsgSender.OnClickSend", ["world.onClickWorldTalk"] = "Chat.onClickWorldTalk", ["world.KeyChatFly"] = "Chat.updateKeyChatFly",
				["world.worldTalk.OnClickSend"] = "ChatWorldTalk.OnClickSend", ["world.worldTalk.OnClickClose"] = "ChatWorldTalk.OnClickClose",
				["world.tip.onClickSend"] = "ChatNameTip.onClickSend", ["world.tip.onClickData"] = "ChatNameTip.onClickData", ["world.tip.onClickFriend"] = "ChatNameTip.onClickFriend",
				["world.tip.Close"] = "ChatNameTip.Close" },
		},
		new View("TipMenu", "TipMenuController")
		{
			Before = { "TipMenuController.OnBeforeEnter" },
			Taps = { ["BtnUserInfo"] = "TipMenuController.OnClickUserInfo", ["BtnPrivateChat"] = "TipMenuController.OnClickPrivateChat",
				["BtnAddFriend"] = "TipMenuController.OnClickAddFriend", ["BtnSendFlower"] = "TipMenuController.OnClickSendFlower",
				["BtnBlack"] = "TipMenuController.OnClickBlack", ["OnClickClose"] = "TipMenuController.OnClickClose" },
		},

		// friends (friends, suggestions, notices, blacklist) and the flower ranking
		new View("Social", "Social_Main")
		{
			Parts = { ["myFriends"] = new[] { "Social_MyFriends" }, ["addMyFriends"] = new[] { "Social_AddMyFriends" }, ["notice"] = new[] { "Social_Notice" },
				["black"] = new[] { "Social_Black" }, ["tabController"] = new[] { "TabController" } },
			Cells = { ["myFriends.prefabCell"] = new[] { "Social_AddMyFriends_Item" }, ["addMyFriends.prefabCell"] = new[] { "Social_AddMyFriends_Item" },
				["notice.prefabCell"] = new[] { "UnityEngine.UI.Button", "UnityEngine.UI.Text" }, ["black.prefabCell"] = new[] { "Social_Black_Item" } },
			// the four tabs' buttons (friends, adding, notices, blacklist)
			Fields = { ["tabController.btnTabs"] = 4 },
			Taps = { ["black.prefabCell.OnClickRemove"] = "Social_Black_Item.OnClickRemove", ["addMyFriends.prefabCell.makeFriendAskFor"] = "Social_AddMyFriends_Item.makeFriendAskFor",
				["addMyFriends.search"] = "Social_AddMyFriends.search", ["notice.OnClickGiveAll"] = "Social_Notice.OnClickGiveAll", ["OnClickClose"] = "Social_Main.OnClickClose" },
		},
		new View("TipFlowerRanking", "TipFlowerRanking") { Cells = { ["prefabCell"] = new[] { "SocialUI.FlowerRankingCell" } }, Taps = { ["OnClickClose"] = "TipFlowerRanking.OnClickClose" } },

		// options (the panel with its sound switches) and the naming dialog
		new View("Options", "Options", "OptionsSoundsSwitch") { Taps = { ["OnClickClose"] = "Options.OnClickClose", ["OnClickLogOut"] = "Options.OnClickLogOut" } },
		new View("ResetName", "ResetName")
		{
			Taps = { ["initBtn"] = "ResetName.onClickSure", ["resetBtn"] = "ResetName.onClickSure", ["onClickRank"] = "ResetName.onClickRank", ["onClickCancel"] = "ResetName.onClickCancel" },
		},

		// the heroes' list (the town's heroes button), a card a hero, four to a row; a tap on an owned hero's
		// card opens its panel
		new View("HeroPet", "HeroPetController")
		{
			Before = { "HeroPetController.OnBeforeShowN" },
			Cells = { ["prefabCell"] = new[] { "HeroPetCard" } },
			Fields = { ["prefabCell.runeCells"] = 6 },
			Taps = { ["prefabCell"] = "HeroPetCard.OnClickCard", ["updateFightPower"] = "HeroPetController.OnClickUpdateFight", ["OnClickUI"] = "HeroPetController.OnClickUI" },
		},
		// a hero's panel (its tabs: property, skills, gods, fetters, weapon), its property page with the
		// level-up and foster panels, its skill and fetter tabs, its weapon tab (the worn weapon with its gem slots, each
		// showing the gem bag; its list buttons open the hero weapons, its other buttons the worn weapon's strengthen and
		// wash, and the tab's explanation)
		new View("HeroPetProperty", "HeroPetProperty")
		{
			Before = { "HeroPetProperty.OnBeforeShowC" },
			Parts = { ["heroPetPropertyController"] = new[] { "HeroPetPropertyController" },
				["heroPetPropertyController.heroPropertyInfoController"] = new[] { "HeroPropertyInfoController" }, ["tabController"] = new[] { "TabController" },
				["heroPetPropertyController.heroPetRuneAni"] = new[] { "HeroPetRuneAni" }, ["heroPetPropertyController.heroPetRuneTextAni"] = new[] { "HeroPetRuneTextAni" },
				["heroPetGodControllerObj.heroPetGodWearGem"] = new[] { "HeroPetGodWearGem" }, ["heroPetEquipPetControllerObj.info"] = new[] { "EquipPetInfoController" },
				["heroPetEquipPetControllerObj.propertyInfo"] = new[] { "EquipPetPropertyInfoController" },
				["heroPetEquipPetControllerObj.gemBag"] = new[] { "EquipPetBagGemController" }, ["heroPetEquipPetControllerObj.gemBag.esbc"] = new[] { "EquipStoneBagController" } },
			Cells = { ["heroSkillControllerObj"] = new[] { "HeroSkillController" }, ["heroSkillControllerObj.prefabCell"] = new[] { "HeroSkillCell" },
				["heroPetFetterControllerObj"] = new[] { "HeroPetFetterController" }, ["heroPetFetterControllerObj.prefabCell"] = new[] { "HeroPetFetterCell" },
				["heroPetGodControllerObj"] = new[] { "HeroPetGodController" }, ["heroPetGodControllerObj.heroPetGodWearGem.prefabCell"] = new[] { "GodStoneBagCell" },
				["heroPetEquipPetControllerObj"] = new[] { "HeroEquipPetController" }, ["heroPetEquipPetControllerObj.info.pref_gemcell"] = new[] { "EquipPetGemCell" },
				["heroPetEquipPetControllerObj.propertyInfo.pref_cell"] = new[] { "EquipPetPropertyCell" },
				["heroPetEquipPetControllerObj.gemBag.esbc.prefabCell"] = new[] { "EquipStoneBagCell" } },
			// the weapon tab's gem bag, shown by a tap on a gem slot
			Hidden = { "heroPetEquipPetControllerObj.gemBag" },
			Fields = { ["redMessage"] = 3, ["preEff"] = 4, ["heroSkillControllerObj.preEffSkill"] = 2,
				["heroPetFetterControllerObj.prefabCell.imgActivity"] = 2, ["heroPetFetterControllerObj.prefabCell.sprBg"] = 2, ["heroPetPropertyController.runePropertyCell"] = 6, ["heroPetPropertyController.red"] = 7,
				["heroPetPropertyController.buttonRise"] = 1, ["heroPetPropertyController.heroPropertyInfoController.languageLabel"] = 8,
				// runes (six rune cells on the first tab); gods (the god tab, made when chosen)
				["heroPetPropertyController.runePropertyCell1.index"] = 1, ["heroPetPropertyController.runePropertyCell2.index"] = 2, ["heroPetPropertyController.runePropertyCell3.index"] = 3,
				["heroPetPropertyController.runePropertyCell4.index"] = 4, ["heroPetPropertyController.runePropertyCell5.index"] = 5,
				["heroPetGodControllerObj.lvTxts"] = 4, ["heroPetGodControllerObj.godObjs"] = 4, ["heroPetGodControllerObj.godObjsEffectSelect"] = 4, ["heroPetGodControllerObj.redGodArr"] = 4,
				["heroPetGodControllerObj.stoneObjs"] = 3, ["heroPetGodControllerObj.gemTxts"] = 3, ["heroPetGodControllerObj.gemLocks"] = 3,
				["heroPetGodControllerObj.redGemArr"] = 3, ["tabController.btnTabs"] = 5,
				// the rise's animations, a rune each
				["heroPetPropertyController.heroPetRuneAni.runeObjs"] = 6, ["heroPetPropertyController.heroPetRuneTextAni.runeText"] = 6 },
			Taps = { ["tabController.btnTabs0"] = "HeroPetProperty.SelectTab(1)", ["tabController.btnTabs1"] = "HeroPetProperty.SelectTab(2)",
				["tabController.btnTabs2"] = "HeroPetProperty.SelectTab(3)", ["tabController.btnTabs3"] = "HeroPetProperty.SelectTab(4)",
				["tabController.btnTabs4"] = "HeroPetProperty.SelectTab(5)", ["heroPetEquipPetControllerObj.OnClickEquippetListTop"] = "HeroEquipPetController.OnClickEquippetListTop",
				["heroPetEquipPetControllerObj.obj_btns.OnClickEquippetList"] = "HeroEquipPetController.OnClickEquippetList",
				["heroPetEquipPetControllerObj.obj_btns.OnClickStrengthen"] = "HeroEquipPetController.OnClickStrengthen",
				["heroPetEquipPetControllerObj.obj_btns.OnClickWash"] = "HeroEquipPetController.OnClickWash",
				["heroPetEquipPetControllerObj.OnClickOpenQuestion"] = "HeroEquipPetController.OnClickOpenQuestion",
				["heroPetEquipPetControllerObj.info.pref_gemcell"] = "EquipPetGemCell.OnClickBtnCell",
				["heroPetEquipPetControllerObj.gemBag.OnClickClose"] = "EquipPetBagGemController.OnClickClose",
				["heroPetEquipPetControllerObj.gemBag.esbc.btnOneKeyCom"] = "EquipPetBagGemController.OnClickOneKeyComp",
				["heroPetEquipPetControllerObj.gemBag.esbc.btnNonStone"] = "EquipStoneBagController.OnClickOpenStoneUI",
				["heroPetPropertyController.heroPropertyInfoController.OnClickPage"] = "HeroPropertyInfoController.OnClickPage",
				["heroPetPropertyController.btnUpgrade"] = "HeroPetPropertyController.OpenExpAddView", ["heroPetPropertyController.OnClickFoster"] = "HeroPetPropertyController.OnClickFoster",
				["heroPetPropertyController.btnWearRune"] = "HeroPetPropertyController.OnClickWearRune", ["heroPetPropertyController.btnRiseRune"] = "HeroPetPropertyController.OnClickRiseRune",
				["heroPetPropertyController.btnRiseRuneComplete"] = "HeroPetPropertyController.OnClickWearRuneComplete",
				["heroSkillControllerObj.prefabCell.btnUpgrade"] = "HeroSkillCell.OnUpgradeClick", ["btnReset"] = "HeroPetProperty.OnClickReset",
				["heroSkillControllerObj.OnClickResetEquipedSkill"] = "HeroSkillController.OnClickResetEquipedSkill", ["heroSkillControllerObj.skillAdd"] = "HeroSkillController.OnClickAddSkillStudyPoint",
				["heroPetGodControllerObj.UpLvObj.OnClickUpLvGrade"] = "HeroPetGodController.OnClickUpLvGrade",
				["heroPetGodControllerObj.UpLvObj.OnClickOneKeyUpLvGrade"] = "HeroPetGodController.OnClickOneKeyUpLvGrade",
				["heroPetGodControllerObj.stoneObjs0"] = "HeroPetGodController.OnClickGemCell(0)", ["heroPetGodControllerObj.stoneObjs1"] = "HeroPetGodController.OnClickGemCell(1)",
				["heroPetGodControllerObj.stoneObjs2"] = "HeroPetGodController.OnClickGemCell(2)", ["heroPetGodControllerObj.godObjs0"] = "HeroPetGodController.OnValueChange(0)",
				["heroPetGodControllerObj.godObjs1"] = "HeroPetGodController.OnValueChange(1)", ["heroPetGodControllerObj.godObjs2"] = "HeroPetGodController.OnValueChange(2)",
				["heroPetGodControllerObj.godObjs3"] = "HeroPetGodController.OnValueChange(3)", ["heroPetGodControllerObj.BtnBack"] = "HeroPetGodController.OnClickReturn",
				["heroPetGodControllerObj.BtnCompose"] = "HeroPetGodController.OnClickAllCompose", ["heroPetGodControllerObj.BtnGotoGbj"] = "HeroPetGodController.OnClickGotoGems",
				["OnClickCloseUI"] = "HeroPetProperty.OnClickCloseUI" },
		},
		// the view of a rune rise's success
		new View("HeroPetRuneUpSucceed", "HeroPetRuneUpSucceed") { Fields = { ["txt_Property"] = 2 } },
		new View("HeroUpExp", "HeroUpExpController")
		{
			Fields = { ["expBottles"] = 5 },
			// an empty bottle's place (its add mark) shows where the bottle is got
			Taps = { ["OnClickCloseUI"] = "HeroUpExpController.OnClickCloseUI", ["expBottles0.objAdd"] = "HeroUpExpController.OnOpenGetWay(0)", ["expBottles1.objAdd"] = "HeroUpExpController.OnOpenGetWay(1)",
				["expBottles2.objAdd"] = "HeroUpExpController.OnOpenGetWay(2)", ["expBottles3.objAdd"] = "HeroUpExpController.OnOpenGetWay(3)", ["expBottles4.objAdd"] = "HeroUpExpController.OnOpenGetWay(4)" },
		},
		new View("HeroPetFoster", "HeroFosterController")
		{
			Cells = { ["prefabMaterial"] = new[] { "MaterialExpend" } },
			Parts = { ["btnFoster"] = new[] { "UnityEngine.UI.Button", "TMPro.TextMeshProUGUI" } },
			Fields = { ["models"] = 2, ["stars"] = 2 },
			Taps = { ["btnFoster"] = "HeroFosterController.OnFoster", ["OnClickClose"] = "HeroFosterController.OnClickClose" },
		},
		new View("HeroUpFosterSucceed", "HeroUpFosterSucceed") { Fields = { ["txt_Property"] = 3 }, Taps = { ["OnClickClose"] = "HeroUpFosterSucceed.OnClickClose" } },
		// the main role's page (the menu's role button): its property page, its equipment page (made when
		// chosen) and its skill page, a cell a skill at the place of its sort, the three slots of the skills taken to battle
		new View("HeroUpgradeMainRole", "HeroUpgrade_MainRole")
		{
			Before = { "HeroSkillControllerMainRole.OnBeforeShow" },
			After = { "HeroPropertyController_MainRole.OnAfterShow", "HeroSkillControllerMainRole.OnAfterShow" },
			Parts = { ["tabController"] = new[] { "TabController" }, ["content"] = new string[0], ["content.property"] = new[] { "HeroPropertyController_MainRole" },
				["content.property.heroPropertyInfoController"] = new[] { "HeroPropertyInfoController" }, ["content.skills"] = new[] { "HeroSkillControllerMainRole" },
				["heroEquipControllerObj.equipInfoCell"] = new[] { "EquipInfoCell" } },
			Cells = { ["heroEquipControllerObj"] = new[] { "HeroEquipController" }, ["content.skills.prefabCell"] = new[] { "HeroSkillCell_MainRole" }, ["content.skills.prefabSuperCell"] = new[] { "HeroSkillCell_MainRole" },
				["content.skills.prefabSkillIcon"] = new[] { "UnityEngine.UI.Image", "HeroSkillIcon", "FollowObjRes" } },
			Fields = { ["tabController.btnTabs"] = 3, ["content.property.buttonRise"] = 1, ["content.property.heroPropertyInfoController.languageLabel"] = 8,
				["content.skills.normalSkillCellTrans"] = 8, ["content.skills.transEquipedSkill"] = 3, ["content.skills.preEffSkill"] = 2,
				// the equipment page's six places, each with its empty place's button
				["heroEquipControllerObj.equipsTrans"] = 6, ["heroEquipControllerObj.imgequips"] = 6, ["heroEquipControllerObj.imgequipsIcon"] = 6,
				["heroEquipControllerObj.addEquips"] = 6, ["heroEquipControllerObj.red"] = 7, ["heroEquipControllerObj.equipInfoCell.equipStoneSlotCell"] = 4 },
			Taps = { ["heroEquipControllerObj.imgequips0"] = "HeroEquipController.OnClickEquipNull(1)", ["heroEquipControllerObj.imgequips1"] = "HeroEquipController.OnClickEquipNull(2)",
				["heroEquipControllerObj.imgequips2"] = "HeroEquipController.OnClickEquipNull(3)", ["heroEquipControllerObj.imgequips3"] = "HeroEquipController.OnClickEquipNull(4)",
				["heroEquipControllerObj.imgequips4"] = "HeroEquipController.OnClickEquipNull(5)", ["heroEquipControllerObj.imgequips5"] = "HeroEquipController.OnClickEquipNull(6)",
				["heroEquipControllerObj.OnClickStrengthenOpen"] = "HeroEquipController.OnClickStrengthenOpen",
				["heroEquipControllerObj.OnClickOpenStone"] = "HeroEquipController.OnClickOpenStone", ["heroEquipControllerObj.btn_equipMaster"] = "HeroEquipController.OnClickEquipMaster",
				["heroEquipControllerObj.equipInfoCell.btnEquipChange"] = "EquipInfoCell.OnClickChangeEquip",
				// the property page's buttons (foster, title, dress, mount, maid, bag) and its next property page
				["content.property.OnClickOpenHeroUpgradeFoster"] = "HeroPropertyController_MainRole.OnClickOpenHeroUpgradeFoster", ["content.property.OnClickOpenTitle"] = "HeroPropertyController_MainRole.OnClickOpenTitle",
				["content.property.OnClickOpenDress"] = "HeroPropertyController_MainRole.OnClickOpenDress", ["content.property.OnClickOpenRide"] = "HeroPropertyController_MainRole.OnClickOpenRide",
				["content.property.OnClickOpenMaid"] = "HeroPropertyController_MainRole.OnClickOpenMaid", ["content.property.OnClickOpenBag"] = "HeroPropertyController_MainRole.OnClickOpenBag",
				["content.property.heroPropertyInfoController.OnClickPage"] = "HeroPropertyInfoController.OnClickPage",
				// the skill page's resets (the skills taken to battle, the points) and its buy of points
				["content.skills.OnClickResetEquipedSkill"] = "HeroSkillControllerMainRole.OnClickResetEquipedSkill", ["content.skills.OnClickResetSkillPoint"] = "HeroSkillControllerMainRole.OnClickResetSkillPoint",
				["content.skills.OnClickAddSkillStudyPoint"] = "HeroSkillControllerMainRole.OnClickAddSkillStudyPoint" },
			// the equipment page's refine button stays hidden and untied: this build's equipType (Normal) makes no refine
			// page (EquipsRefineController), so EquipsRefine has no row
			Hidden = { "heroEquipControllerObj.OnClickRefineOpen" },
		},
		// the buy of skill points that the hero's skill tab offers (the buy, or below VIP 2 the VIP panel)
		new View("TipBuySkillDialog", "TipBuySkillDialog") { Taps = { ["buttonBuy"] = "TipBuySkillDialog.OnClickBuySkillNum", ["buttonVip"] = "TipBuySkillDialog.OnClickVip" } },
		// the main role's foster (its property page's foster button)
		new View("HeroUpgradeFoster", "HeroFosterController")
		{
			Cells = { ["prefabMaterial"] = new[] { "MaterialExpend" } },
			Parts = { ["btnFoster"] = new[] { "UnityEngine.UI.Button", "TMPro.TextMeshProUGUI" } },
			Fields = { ["models"] = 2, ["stars"] = 2 },
			Taps = { ["btnFoster"] = "HeroFosterController.OnFoster", ["OnClickClose"] = "HeroFosterController.OnClickClose" },
		},
		// the hero property page (HeroUpgrade) and its full property list
		new View("HeroUpgrade", "HeroUpgrade", "HeroPropertyController")
		{
			Fields = { ["txtProperty"] = 2 },
			Taps = { ["btnHeroReset"] = "HeroPropertyController.OnClickHeroReset", ["btnDeformation"] = "HeroPropertyController.OnClickBtnDeformation", ["OnClickShowHeroCard"] = "HeroPropertyController.OnClickShowHeroCard" },
		},
		new View("HeroUpPropDetail", "HeroPropertyDetail") { Fields = { ["txtProperty"] = 2 } },

		// the summon panel (the hero page of this version and the pool pages of the _TW version) and the
		// shows of the drawn heroes that the card show managers load
		new View("ChouCardV2", "DrawHeroCardV2")
		{
			After = { "DrawHeroCardV2.OnAfterEnterState" },
			Parts = { ["btns"] = new[] { "BtnManager" }, ["heroPanel"] = new[] { "CardHeroPanel" }, ["heroPanel.cardHero"] = new[] { "HeroCard", "FollowObjDrag" },
				["heroPanelNormalTW"] = new[] { "CardHeroNormal_TW", "DrawHeroCardNormal_TW" }, ["heroPanelNormalTW.cardHero"] = new[] { "HeroCard", "FollowObjDrag" },
				["heroPanelLimitTW"] = new[] { "CardHeroLimit_TW", "DrawHeroCardLimit_TW" }, ["heroPanelLimitTW.cardHero"] = new[] { "HeroCard", "FollowObjDrag" } },
			Fields = { ["m_ButtonList"] = new[] { "HeroFreeOneButton", "HeroFreeTenButton" }, ["btns.btns"] = 2, ["btns.btnDisables"] = 2,
				["heroPanel.QualityReadEffs"] = 2, ["heroPanel.QualityOrangeEffs"] = 2, ["heroPanelNormalTW.QualityReadEffs"] = 2,
				["heroPanelNormalTW.QualityOrangeEffs"] = 2, ["heroPanelLimitTW.QualityReadEffs"] = 2, ["heroPanelLimitTW.QualityOrangeEffs"] = 2 },
			// the pages' tabs (the weapon summon's among them), the card-score shop, the pool pages' draws and card-draw
			// buttons and the limited pool's VIP tip (to the VIP panel)
			Taps = { ["onClickHero"] = "DrawHeroCardV2.onClickHero", ["onClickLimit"] = "DrawHeroCardV2.onClickLimit", ["OnClickCardDraw"] = "DrawHeroCardV2.OnClickCardDraw",
				["OnClickEquipPet"] = "DrawHeroCardV2.OnClickEquipPet", ["onClickJumpShop"] = "DrawHeroCardV2.onClickJumpShop", ["onChickClose"] = "DrawHeroCardV2.onChickClose",
				["heroPanelNormalTW.onClickOneBtn"] = "DrawHeroCardNormal_TW.onClickOneBtn", ["heroPanelNormalTW.onClickTenBtn"] = "DrawHeroCardNormal_TW.onClickTenBtn",
				["heroPanelNormalTW.OnClickCardDraw"] = "DrawHeroCardNormal_TW.OnClickCardDraw", ["heroPanelLimitTW.OnClickCardDraw"] = "DrawHeroCardLimit_TW.OnClickCardDraw",
				["heroPanelLimitTW.btnVipOpenTip"] = "DrawHeroCardLimit_TW.OnClickVip" },
		},
		// the card-draw page that the summon panel's card-draw buttons load from the bundle by name
		new View(UIViewName.CARD_DRAW, "CardDrawController") { Shared = true },
		new View("CardAnimHero", "CardAnimCtrl", "CardAnimHeroEff")
		{
			Shared = true,
			Parts = { ["cardOne"] = new[] { "Card_HeroCard" }, ["cardTen"] = new[] { "CardTenShow" }, ["cardTen.heroCardNormalRes"] = new[] { "Card_HeroCard" } },
			Fields = { ["lightStands"] = 5 },
			Taps = { ["btn_skip"] = "CardAnimHeroEff.onClickSkip", ["btn_again"] = "CardAnimHeroEff.onClickAgain", ["btns.onClickBack"] = "CardAnimHeroEff.onClickBack" },
		},
		new View("CardAnimHero_TW", "CardAnimCtrl_TW", "CardAnimHeroEff_TW")
		{
			Shared = true,
			Parts = { ["cardTwo"] = new[] { "CardOneHero2D_TW" }, ["cardTen"] = new[] { "CardTenHero2D_TW" }, ["cardTen.effCTRL"] = new[] { "CardQualityTenCTRL_TW" } },
			Cells = { ["cardTen.prefabCell"] = new[] { "CardTenAwardCell_TW" } },
			Fields = { ["lightStands"] = 5, ["cardTen.effCTRL.cells"] = 10 },
			Taps = { ["btn_skip"] = "CardAnimHeroEff_TW.onClickSkip", ["btn_again"] = "CardAnimHeroEff_TW.onClickAgain", ["btns.onClickBack"] = "CardAnimHeroEff_TW.onClickBack" },
		},

		// rankings
		new View("Ranking", "Rank.Ranking")
		{
			Before = { "Rank.Ranking.beforeEnter" },
			Cells = { ["prefabCell"] = new[] { "Rank.RankingCell" } },
			Taps = { ["togFight"] = "Rank.Ranking.selectTab(1)", ["togPk"] = "Rank.Ranking.selectTab(2)", ["togLv"] = "Rank.Ranking.selectTab(3)",
				["prefabCell"] = "Rank.RankingCell.OnClick", ["OnClickClose"] = "Rank.Ranking.OnClickClose" },
		},
		// a player's info tip (a ranked player's, as other lists of players open it): his name, fight and heroes, the add-friend button
		new View("TipUserInfo", "TipUserInfo")
		{
			Fields = { ["pets"] = 5 },
			Taps = { ["addFriend"] = "TipUserInfo.makeFriendAskFor", ["OnClickClose"] = "TipUserInfo.OnClickClose" },
		},

		// guild science (the guild's page and the personal page, each a list of its cells)
		new View("GuildScienceList", "GuildScienceLibraryController")
		{
			Before = { "GuildScienceLibraryController.OnBeforeShow" },
			Cells = { ["prefScience"] = new[] { "GuildScienceListController" }, ["prefScience.prefabCell"] = new[] { "GuildScienceCell" },
				["prefPerson"] = new[] { "GuildSciencePersonalController" }, ["prefPerson.prefabCell"] = new[] { "GuildSciencePersonalCell" } },
			// the effects of a donation (a level gained, progress only)
			Fields = { ["prefScience.preEffSkill"] = 2 },
			Taps = { ["prefScience.prefabCell.objButton"] = "GuildScienceCell.OnClickBtnAddContribute", ["prefPerson.prefabCell.button_confirm"] = "GuildSciencePersonalCell.OnClickBtn",
				["prefScience.OnClickBtnOpenLog"] = "GuildScienceListController.OnClickBtnOpenLog", ["tabGuild"] = "GuildScienceLibraryController.SwitchPage(0)",
				["tabPersonal"] = "GuildScienceLibraryController.SwitchPage(1)", ["OnClickClose"] = "GuildScienceLibraryController.OnClickClose" },
		},
		// the donations' log (the guild page's log button: a row a donation, asked for as it shows)
		new View("GuildScienceLogList", "GuildScienceLogListController")
		{
			Cells = { ["prefabCell"] = new[] { "GuildScienceLogCell" } },
			Taps = { ["OnClickClose"] = "GuildScienceLogListController.OnClickClose" },
		},

		// the exchange-item shop: the shop screen, whose exchange-item tab loads the offers' grid (a title bar of the
		// currencies over it) into the point store's container
		// the shop screen's list of shops (an entry a shop, each opening its shop), the common, arena and guild
		// shops (the goods' template cell, held hidden, beside its copies), the common shop's tabs (hot, items, clothes,
		// horses) and the buy dialog with its count buttons. The tabs page the common shop and sit in it (its goods in a
		// holder of their own, whose children the paging hides), so they show only with it; the shops' areas are held
		// hidden, as the list opens on its own (as ShopBack leaves it); the list's entries (the shops' buttons, the card and
		// point shop buttons) sit in the list, which a shop's opening hides
		new View("Exchange", "Exchange")
		{
			Parts = { ["shopList"] = Plain, ["callHeroShopBtn"] = Plain, ["callPointShopBtn"] = Plain,
				["commonShop"] = new string[0], ["goods/commonCell"] = new[] { "EItemCell" }, ["commonNewShop"] = Plain, ["commonNewCell"] = new[] { "EItemCell" },
				["ladderShop"] = Plain, ["ladderCell"] = new[] { "EItemCell" }, ["guildShop"] = Plain, ["guildCell"] = new[] { "EItemCell" },
				["Objs0"] = new[] { "IExchange_Cell" }, ["Objs1"] = new[] { "IExchange_Cell" },
				["Objs2"] = new[] { "IExchange_Cell" }, ["Objs3"] = new[] { "IExchange_Cell" }, ["Objs4"] = new[] { "IExchange_Cell" },
				["Objs5"] = new[] { "IExchange_Cell" }, ["Objs6"] = new[] { "IExchange_Cell" }, ["Objs7"] = new[] { "IExchange_Cell" }, ["tabCont"] = new[] { "TabController" } },
			Under = { ["goods/commonCell"] = "commonShop", ["commonNewCell"] = "commonNewShop", ["ladderCell"] = "ladderShop", ["guildCell"] = "guildShop",
				["tabCont"] = "commonShop", ["callHeroShopBtn"] = "shopList", ["callPointShopBtn"] = "shopList", ["Objs0"] = "shopList", ["Objs1"] = "shopList",
				["Objs2"] = "shopList", ["Objs3"] = "shopList", ["Objs4"] = "shopList", ["Objs5"] = "shopList", ["Objs6"] = "shopList", ["Objs7"] = "shopList" },
			Fields = { ["Objs"] = 8, ["tabCont.btnTabs"] = 4 },
			Hidden = { "commonCell", "commonNewCell", "ladderCell", "guildCell", "silverCell", "kingOfBattleCell",
				"commonShop", "commonNewShop", "ladderShop", "guildShop", "silverShop", "kingOfBattleShop" },
			Taps =
			{
				["Objs0"] = "Exchange.ListChoose(\"common\")", ["Objs1"] = "Exchange.ListChoose(\"ladder\")", ["Objs2"] = "Exchange.ListChoose(\"fighter\")",
				["Objs3"] = "Exchange.ListChoose(\"challenger\")", ["Objs4"] = "Exchange.ListChoose(\"explorer\")", ["Objs5"] = "Exchange.ListChoose(\"point\")",
				["Objs6"] = "Exchange.ListChoose(\"gm\")", ["Objs7"] = "Exchange.ListChoose(\"exchangeItem\")", ["btnList.ShopBack"] = "Exchange.ShopBack",
				["callHeroShopBtn"] = "Exchange.ListChoose(\"callHero\")", ["callPointShopBtn"] = "Exchange.ListChoose(\"point\")",
				["OnBack"] = "Exchange.OnBack", ["commonCell"] = "EItemCell.OnClick", ["commonNewCell"] = "EItemCell.OnClick", ["ladderCell"] = "EItemCell.OnClick",
				["guildCell"] = "EItemCell.OnClick", ["commonNewShop.Refresh"] = "Exchange.Refresh(\"CommonNew\")", ["ladderShop.Refresh"] = "Exchange.Refresh(\"ladder\")",
				["guildShop.Refresh"] = "Exchange.Refresh(\"guild\")", ["tabCont.btnTabs0"] = "Exchange.OnClickTab(0)", ["tabCont.btnTabs1"] = "Exchange.OnClickTab(1)",
				["tabCont.btnTabs2"] = "Exchange.OnClickTab(2)", ["tabCont.btnTabs3"] = "Exchange.OnClickTab(3)",
				["buyCell.btn_buy"] = "EBuyCell.OnBuy", ["buyCell.btn_add"] = "EBuyCell.OnClickAddOrSub(true)", ["buyCell.btn_sub"] = "EBuyCell.OnClickAddOrSub(false)",
				["buyCell.btn_max"] = "EBuyCell.OnClickMaxMin(true)", ["buyCell.btn_min"] = "EBuyCell.OnClickMaxMin(false)", ["buyCell.OnCancel"] = "EBuyCell.OnCancel",
			},
		},
		new View("ExchangeItem", "ExchangeItem")
		{
			Cells = { ["prefabCell"] = new[] { "ExchangeItemCell" }, ["exchangeItemTitle.prefabCell"] = new[] { "ExchangeItemTitleCell" } },
			Parts = { ["exchangeItemTitle"] = new[] { "ExchangeItemTitle" } },
			Taps = { ["prefabCell"] = "ExchangeItemCell.OnBtnClickCell" },
		},

		// the farm: the plant page of the "Farm" panel, its lists of the seeds in the warehouse, the seed shop, the friends
		// to visit (a name to click) and the visitors under the farm's title
		new View("Farm", "Farm")
		{
			Parts = { ["farmPlant"] = new[] { "FarmPlant" }, ["farmPlant.warehouseAndSeeds"] = new[] { "WarehouseAndSeeds" },
				["farmPlant.farmSeedsShop"] = new[] { "FarmSeedsShop" }, ["farmPlant.gotoFrends"] = new[] { "GotoFriends" },
				["farmPlant.farmTitle"] = new[] { "FarmTitle" } },
			Cells = { ["farmPlant.warehouseAndSeeds.prefabCell"] = new[] { "CommonCell" }, ["farmPlant.farmSeedsShop.prefabCell"] = new[] { "CommonCell" },
				["farmPlant.gotoFrends.prefabCell"] = new[] { "UnityEngine.UI.Button", "UnityEngine.UI.Text" },
				["farmPlant.farmTitle.prefabCell"] = new[] { "UnityEngine.UI.Text" } },
			// the plant page's tabs (warehouse, friends, seed shop) and its one-tap harvest
			Taps = { ["farmPlant.warehouse"] = "FarmPlant.selectTab(1)", ["farmPlant.gotoFriend"] = "FarmPlant.selectTab(2)", ["farmPlant.buySeeds"] = "FarmPlant.selectTab(3)",
				["farmPlant.btnAllGather"] = "FarmPlant.allGather" },
		},

		// guild (its main panel with its floor buttons, and the list of guilds for a player in none with the
		// creation dialog and a guild's card, both made from the bundle by name, the card also opened as a view; the
		// members, the guild's information with its sign-in and its mercenaries' tab, the log; the activity menu, an
		// entry a game)
		new View("GuildMain", "GuildMain")
		{
			Before = { "GuildMain.onBefoEnter" },
			Taps = { ["btnGuildMember"] = "GuildMain.OnClickFloorBtn(GuildMember)", ["btnGuildPlay"] = "GuildMain.OnClickFloorBtn(GuildPlay)",
				["btnGuildInformation"] = "GuildMain.OnClickFloorBtn(GuildInformation)", ["btnGuildScienceList"] = "GuildMain.OnClickFloorBtn(GuildScienceList)",
				["btnExchange"] = "GuildMain.OnClickFloorBtn(Exchange)", ["btnChat"] = "GuildMain.OnClickFloorBtn(Chat)",
				["OnClickHelp"] = "GuildMain.OnClickHelp", ["OnClickClose"] = "GuildMain.OnClickClose" },
		},
		new View("GuildList", "Guild_List")
		{
			Cells = { ["prefabCell"] = new[] { "Guild_ListCell" } },
			Taps = { ["prefabCell.btn_Apply"] = "Guild_ListCell.OnClickApply", ["prefabCell.OnClickThis"] = "Guild_ListCell.OnClickThis",
				["OnClickCreate"] = "Guild_List.OnClickCreate", ["OnClickSearch"] = "Guild_List.OnClickSearch", ["OnClickClose"] = "Guild_List.OnClickClose" },
		},
		new View("GuildCreate", "Guild_Create")
		{
			Shared = true,
			Parts = { ["GuildIconRes"] = new[] { "Guild_IconCell" } },
			Taps = { ["OnClickCreate"] = "Guild_Create.OnClickCreate", ["OnClickChangeIco"] = "Guild_Create.OnClickChangeIco", ["OnClickClose"] = "Guild_Create.OnClickClose" },
		},
		new View("GuildApplyInfo", "Guild_ApplyInfo")
		{
			Before = { "Guild_ApplyInfo.OnEnterBrfor" },
			Parts = { ["GuildIconRes"] = new[] { "Guild_IconCell" } },
			Taps = { ["btnApply"] = "Guild_ApplyInfo.OnClickApply", ["OnClickClose"] = "Guild_ApplyInfo.OnClickClose" },
		},
		new View("GuildMember", "Guild_Member")
		{
			Before = { "Guild_Member.OnBeforeEnter" },
			Cells = { ["cellRes"] = new[] { "Guild_MemberCell" } },
			Taps = { ["OnClickManage"] = "Guild_Member.OnClickManage", ["OnClickActiv"] = "Guild_Member.OnClickActiv", ["btnApply"] = "Guild_Member.OnClickApply",
				["OnClickSetting"] = "Guild_Member.OnClickSetting", ["OnClickOneKeyYes"] = "Guild_Member.OnClickOneKeyYes", ["OnClickOneKeyNo"] = "Guild_Member.OnClickOneKeyNo",
				["OnClickClose"] = "Guild_Member.OnClickClose", ["cellRes.btnLeft"] = "Guild_MemberCell.OnClickLeft", ["cellRes.btnRight"] = "Guild_MemberCell.OnClickRight",
				["cellRes.btnNo"] = "Guild_MemberCell.OnClickNo", ["cellRes.btnYes"] = "Guild_MemberCell.OnClickYes", ["cellRes.OnClickFriend"] = "Guild_MemberCell.OnClickFriend" },
		},
		new View("GuildInformation", "GuildInformation")
		{
			Before = { "GuildInformation.BeforeShowEnter" },
			Parts = { ["GuildIconRes"] = new[] { "Guild_IconCell" }, ["panelSoldiers"] = new[] { "GuildPanelSoldiers" } },
			Hidden = { "panelSoldiers" },
			Cells = { ["panelSoldiers.prefabCell"] = new[] { "GuildSoldiersCell" } },
			Taps = { ["btnSign"] = "GuildInformation.OnClickGuildSign", ["OnClickGuildLog"] = "GuildInformation.OnClickGuildLog", ["btnTabSoldiers"] = "GuildInformation.onClickFormat",
				["onClickInfo"] = "GuildInformation.onClickInfo", ["btnChangeNote"] = "GuildInformation.OnClickGuildChangeNote", ["btnSaveNote"] = "GuildInformation.OnClickGuildSaveNote",
				["btnChangeHead"] = "GuildInformation.OnClickGuildChangeHead", ["OnClickGuildChat"] = "GuildInformation.OnClickGuildChat", ["OnClickCloseUI"] = "GuildInformation.OnClickCloseUI",
				["panelSoldiers.onClickChange"] = "GuildPanelSoldiers.onClickChange" },
		},
		new View("GuildLog", "GuildLog")
		{
			Before = { "GuildLog.BeforeShowEnter" },
			Cells = { ["prefabCell"] = new[] { "GuildLogCell" } },
			Taps = { ["OnClickCloseUI"] = "GuildLog.OnClickCloseUI" },
		},
		// the guild's icon (the creation dialog's and the information's icon buttons): the icons, four to a row, a
		// tap on one chooses it, the confirm sends the choice (or, from the creation dialog, hands it back), the close
		new View("GuildChangeIcon", "Guild_ChangeIcon")
		{
			Cells = { ["prefabCell"] = new[] { "Guild_ChangeIconCell" } },
			Taps = { ["prefabCell.btn"] = "Guild_ChangeIconCell.OnClickThis", ["OnClickYes"] = "Guild_ChangeIcon.OnClickYes", ["OnClickClose"] = "Guild_ChangeIcon.OnClickClose" },
		},
		new View("GuildPlay", "GuildPlay")
		{
			After = { "GuildPlay.OnAfterEnter" },
			// its entries: the dice game, the boss, worship, the war
			Parts = { ["Objs0"] = new[] { "GuildPlay_Cell" }, ["Objs1"] = new[] { "GuildPlay_Cell" }, ["Objs2"] = new[] { "GuildPlay_Cell" }, ["Objs3"] = new[] { "GuildPlay_Cell" } },
			Fields = { ["Objs"] = 4, ["Objs0.type"] = GuildPlayType.Guess, ["Objs1.type"] = GuildPlayType.Boss, ["Objs2.type"] = GuildPlayType.Worship,
				["Objs3.type"] = GuildPlayType.Fight },
			Taps = { ["Objs0"] = "GuildPlay_Cell.onClick", ["Objs1"] = "GuildPlay_Cell.onClick", ["Objs2"] = "GuildPlay_Cell.onClick", ["Objs3"] = "GuildPlay_Cell.onClick",
				["OnClickClose"] = "GuildPlay.OnClickClose" },
		},

		// guild war (the two guilds and their teams; the player's own teams, three slots; the teams to send
		// against an enemy team)
		new View("GuildFightList", "GuildFightList")
		{
			Parts = { ["panelReady"] = new[] { "GuildFightUI.GuildFightPanelReady" }, ["panelEnd"] = new[] { "GuildFightUI.GuildFightPanelEnd" } },
			Cells = { ["panelReady.cellRes"] = new[] { "GuildFightUI.GuildFightMenberCell" }, ["panelEnd.cellRes"] = new[] { "GuildFightUI.GuildFightMenberShowCell" } },
			Fields = { ["panelReady.cellRes.petcells"] = 3 },
			// the war's end panel: a row a member of each side (a like on one of the player's own), its ranking and likes buttons
			Taps = { ["panelReady.onClickMyTeam"] = "GuildFightUI.GuildFightPanelReady.onClickMyTeam", ["panelReady.onClickTalk"] = "GuildFightUI.GuildFightPanelReady.onClickTalk",
				["panelReady.cellRes"] = "GuildFightUI.GuildFightMenberCell.onClick", ["fightTip"] = "GuildFightList.OnClickFightTip",
				["panelEnd.cellRes.goodBtn"] = "GuildFightUI.GuildFightMenberShowCell.onClickGood", ["panelEnd.onClickRank"] = "GuildFightUI.GuildFightPanelEnd.onClickRank",
				["panelEnd.onClickMyGood"] = "GuildFightUI.GuildFightPanelEnd.onClickMyGood", ["onClickHelp"] = "GuildFightList.onClickHelp", ["onClickClose"] = "GuildFightList.onClickClose" },
		},
		new View("GuildFightMyTeam", "GuildFightMyTeam")
		{
			Fields = { ["cells"] = 3, ["cells0.iconS"] = 3, ["cells1.iconS"] = 3, ["cells2.iconS"] = 3 },
			Taps = { ["cells0.btnFormat"] = "GuildFightUI.GuildFightTeamCell.onClickFormat", ["cells1.btnFormat"] = "GuildFightUI.GuildFightTeamCell.onClickFormat",
				["cells2.btnFormat"] = "GuildFightUI.GuildFightTeamCell.onClickFormat", ["onClickClose"] = "GuildFightMyTeam.onClickClose" },
		},
		new View("GuildFightToFight", "GuildFightToFight")
		{
			Before = { "GuildFightToFight.onBeforEnter" },
			Parts = { ["cellEnemy"] = new[] { "GuildFightUI.GuildFightToFightCell" } },
			Fields = { ["cells"] = 3, ["cells0.iconS"] = 3, ["cells1.iconS"] = 3, ["cells2.iconS"] = 3, ["cellEnemy.iconS"] = 3 },
			Taps = { ["cells0.btnFight"] = "GuildFightUI.GuildFightToFightCell.onClickFight", ["cells1.btnFight"] = "GuildFightUI.GuildFightToFightCell.onClickFight",
				["cells2.btnFight"] = "GuildFightUI.GuildFightToFightCell.onClickFight", ["OnClickClose"] = "GuildFightToFight.OnClickClose" },
		},
		// the war's ranking (the end panel's ranking button): its tabs, the ranks (a row a rank, the guild's own row)
		// and the awards (a row a range of ranks with its awards)
		new View("GuildFightRank", "GuildFightRank")
		{
			Before = { "GuildFightRank.onBeforEnter" },
			Parts = { ["tab"] = new[] { "TabController" }, ["panelRank"] = new[] { "GuildFightUI.GuildFightPanelRank" }, ["panelAward"] = new[] { "GuildFightUI.GuildFightPanelAward" } },
			Cells = { ["panelRank.cellRes"] = new[] { "GuildFightUI.GuildFightRankCell" }, ["panelAward.cellRes"] = new[] { "GuildFightUI.GuildFightAwardCell" } },
			Fields = { ["tab.btnTabs"] = 2 },
			Taps = { ["tab.btnTabs0"] = "GuildFightRank.onClickRank", ["tab.btnTabs1"] = "GuildFightRank.onClickAward", ["onClickClose"] = "GuildFightRank.onClickClose" },
		},
		// the likes the player got in the war (the end panel's likes button): their count, a cell a member who liked
		new View("GuildFightGood", "GuildFightGood") { Cells = { ["prefabCell"] = new[] { "GuildFightUI.GuidlFightGoodCell" } }, Taps = { ["onClickClose"] = "GuildFightGood.onClickClose" } },

		// the guild's dice game (its list of today's players)
		new View("GameGuess", "GameGuessController")
		{
			Parts = { ["listController"] = new[] { "GameGuessListController" } },
			Cells = { ["listController.prefabCell"] = new[] { "GameGuessListCell" } },
			Fields = { ["txt_awards"] = 4, ["dice"] = 3 },
			Taps = { ["btnBig"] = "GameGuessController.OnClickResult(1)", ["btnSmall"] = "GameGuessController.OnClickResult(-1)", ["toggle_skipAnimation"] = "GameGuessController.OnFilterToggle",
				["OnClickAddNum"] = "GameGuessController.OnClickAddNum", ["OnClickBtnOpenHelp"] = "GameGuessController.OnClickBtnOpenHelp", ["OnClickBtnClose"] = "GameGuessController.OnClickBtnClose" },
		},
		// the bet's result (won: the awards, a row more for the extra ones)
		new View("GameGuessSucceed", "GameGuessSucceedController")
		{
			Parts = { ["listItem0"] = new[] { "CellItemList" }, ["listItem1"] = new[] { "CellItemList" }, ["listItem0.cellParent"] = new string[0], ["listItem1.cellParent"] = new string[0],
				["listItem1.cellParent.contParent"] = new string[0], ["listItem1.cellParent.contTxt"] = new[] { "UnityEngine.UI.Text" } },
			Fields = { ["listItem"] = 2 },
		},
		// (lost: its awards, a row more for the extra ones)
		new View("GameGuessLose", "GameGuessLoseController")
		{
			Parts = { ["listItem0"] = new[] { "CellItemList" }, ["listItem1"] = new[] { "CellItemList" }, ["listItem0.cellParent"] = new string[0], ["listItem1.cellParent"] = new string[0],
				["listItem1.cellParent.contParent"] = new string[0], ["listItem1.cellParent.contTxt"] = new[] { "UnityEngine.UI.Text" } },
			Fields = { ["listItem"] = 2 },
		},
		// worship (a statue a player of the guild's first three, the statue's card with its two ways to worship)
		new View("Manito", "Manito_controller")
		{
			Before = { "Manito_controller.OnBeforeEnter" },
			Parts = { ["info"] = new[] { "ManitoInfo_controller" } },
			Hidden = { "info" },
			Fields = { ["role"] = 3, ["statusShow"] = 3, ["info.Txt_sparAward"] = 3, ["info.Txt_goldAward"] = 3, ["info.Img_sparAward"] = 3, ["info.Img_goldAward"] = 3 },
			Taps = { ["role0"] = "ManitoRole_controller.OnClickInfo", ["role1"] = "ManitoRole_controller.OnClickInfo", ["role2"] = "ManitoRole_controller.OnClickInfo",
				["info.OnClickSpar"] = "ManitoInfo_controller.OnClickSpar", ["info.OnClickGold"] = "ManitoInfo_controller.OnClickGold", ["info.OnClickAdd"] = "ManitoInfo_controller.OnClickAdd",
				["info.OnClickGive"] = "ManitoInfo_controller.OnClickGive", ["info.OnClickClose"] = "ManitoInfo_controller.OnClickClose", ["btnName"] = "Manito_controller.OnClickName",
				["OnClickAdd"] = "Manito_controller.OnClickAdd", ["OnClickShow"] = "Manito_controller.OnClickShow", ["OnClickHelp"] = "Manito_controller.OnClickHelp",
				["OnClickClose"] = "Manito_controller.OnClickClose" },
		},
		// worship's awards (its show button: the awards of the first five ranks of a day; this build's award type
		// reads no other), the close that shows the statues again; the popup of a day's first worship, closed as the back
		// key closes it
		new View("ManitoIns", "ManitoIns_controller") { Taps = { ["OnClickClose"] = "ManitoIns_controller.OnClickClose" } },
		new View("ManitoLucky", "ManitoLucky_controller") { Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" } },

		// maid (the chosen maid and her outing, the manager of the outing's tips)
		new View("MaidLive2D", "MaidMain", "Maid.MaidTipManage")
		{
			Parts = { ["maid"] = new[] { "PanelMaid" }, ["maidOut"] = new[] { "PanelMaidOut" }, ["maid.property"] = new[] { "Maid.CellMaidProperty" } },
			// the outing's map: the other players' maids (a model each, a tap to snatch it) in three places
			Cells = { ["maidOut.moduleRes"] = new[] { "MaidOutModel" } },
			Fields = { ["maid.property.txtLvs"] = 3, ["maidOut.contSpines"] = 3 },
			Taps = { ["btnMaidOut"] = "MaidMain.OnClickMaidOut", ["btnMaid"] = "MaidMain.OnClickMaid", ["btnClose"] = "MaidMain.OnClickClose",
				["maidOut.moduleRes"] = "MaidOutModel.onClickModule", ["maidOut.btnOneKey"] = "PanelMaidOut.onClickOneKeyOut", ["maidOut.btnGet"] = "PanelMaidOut.onClickGet",
				["maidOut.btnLog"] = "PanelMaidOut.onClickLog", ["maidOut.btnGetSpeed"] = "PanelMaidOut.onClickGetSpeed", ["maidOut.btnRefresh"] = "PanelMaidOut.onClickRefresh",
				["maidOut.btnAdd"] = "PanelMaidOut.onClickAdd", ["maidOut.btnFormat"] = "PanelMaidOut.onClickFormat", ["maidOut.btnRule"] = "PanelMaidOut.onClickRule",
				// the chosen maid's rule, her stage, her talent tips (gold, gift, box) and her property tip
				["maid.onClickRule"] = "PanelMaid.onClickRule", ["maid.OnClickGoTo"] = "PanelMaid.OnClickGoTo", ["maid.property.onClickGold"] = "Maid.CellMaidProperty.onClickGold",
				["maid.property.onClickGift"] = "Maid.CellMaidProperty.onClickGift", ["maid.property.onClickBox"] = "Maid.CellMaidProperty.onClickBox",
				["maid.property.onClickProperty"] = "Maid.CellMaidProperty.onClickProperty" },
		},
		// the outing's tips on the front canvas: the travel of the chosen maid, the snatch of another's (the
		// player's team's places), the snatch record (a row each, a tap to snatch back)
		new View("MaidTipOut", "Maid.MaidTipOut")
		{
			Before = { "Maid.MaidTipOut.OnBeforEnter" },
			Taps = { ["btnOut"] = "Maid.MaidTipOut.onClickOut", ["btnClose"] = "Maid.MaidTipOut.OnClickClose" },
		},
		new View("MaidTipKill", "Maid.MaidTipKill")
		{
			Before = { "Maid.MaidTipKill.OnBeforEnter" },
			Fields = { ["contPets"] = 5 },
			Taps = { ["btnFight"] = "Maid.MaidTipKill.onClickFight", ["btnClose"] = "Maid.MaidTipKill.OnClickClose" },
		},
		new View("MaidTipLog", "Maid.MaidTipLog")
		{
			Cells = { ["prefabCell"] = new[] { "Maid.CellMaidLogRes" } },
			Taps = { ["prefabCell.btnKill"] = "Maid.CellMaidLogRes.OnClickKill", ["btnClose"] = "Maid.MaidTipLog.OnClickClose" },
		},
		// the property tip of the chosen maid's card (the maids' sums, her bonus a level), in the manager's tip container
		new View("MaidTipProperty", "Maid.MaidTipProperty")
		{
			Before = { "Maid.MaidTipProperty.OnBeforEnter" },
			Fields = { ["languageLabel"] = 8 },
			Taps = { ["OnClickClose"] = "Maid.MaidTipProperty.OnClickClose" },
		},
		// the awards of the returned outings (the outing's get button: a trip's gold, gift and chests, the trips left),
		// taken one trip at a time
		new View("MaidTipOutGet", "Maid.MaidTipOutGet")
		{
			Before = { "Maid.MaidTipOutGet.OnBeforEnter" },
			Parts = { ["boxCell"] = new[] { "TowerUI.BoxViewCell" }, ["boxCell.prefabCell.boxAnim"] = new[] { "MaidBoxEffAnim" } },
			Cells = { ["boxCell.prefabCell"] = new[] { "TowerUI.TowerCell_BoxRes" } },
			// a chest's animator beside its MaidBoxEffAnim, as the tower's box tip holds it
			Fields = { ["boxCell.prefabCell.boxAnim.anim"] = AnimationEvents.BoxController() },
			Taps = { ["btnGet"] = "Maid.MaidTipOutGet.onClickOpenAll", ["btnClose"] = "Maid.MaidTipOutGet.OnClickClose", ["boxCell.prefabCell"] = "TowerUI.TowerCell_BoxRes.onClickOpen" },
		},

		// guild boss (the damage ranking of the guild's members)
		new View("GuildBoss", "GuildBossController")
		{
			Before = { "GuildBossController.BeforeShowEnter" },
			Parts = { ["guildBossHurtRank"] = new[] { "GuildBossHurtRank" } },
			Cells = { ["guildBossHurtRank.prefabCell"] = new[] { "GuildBossHurtCell" } },
			Fields = { ["txtName"] = 3, ["objRole"] = 3, ["heroModel"] = 3 },
			Taps = { ["OnClickOpenInspire"] = "GuildBossController.OnClickOpenInspire", ["btnInspire"] = "GuildBossController.OnClickInspire",
				["objTipe.OnClickCloseInspire"] = "GuildBossController.OnClickCloseInspire", ["OnClickFight"] = "GuildBossController.OnClickFight",
				["tabMember"] = "GuildBossController.OnClickSelectTab(0)", ["tabGuild"] = "GuildBossController.OnClickSelectTab(1)", ["OnClickPrize"] = "GuildBossController.OnClickPrize",
				["OnClickExplain"] = "GuildBossController.OnClickExplain", ["OnClickCloseUI"] = "GuildBossController.OnClickCloseUI",
				["guildBossHurtRank.prefabCell.btnRemind"] = "GuildBossHurtCell.OnClickRemind" },
		},
		// the boss's prizes (its prize button): the members' and the guilds' tabs, a row a range of ranks with its
		// awards a cell each, the player's rank above them
		new View("GuildBossPrizeRank", "GuildBossPrizeRank")
		{
			Before = { "GuildBossPrizeRank.BeforeShowEnter" },
			Cells = { ["prefabCell"] = new[] { "GuildBossPrizeRankCell" }, ["prefabCell.prefabCell"] = new[] { "CommonCellContainer" } },
			Taps = { ["tabMember"] = "GuildBossPrizeRank.OnClickSelectTab(0)", ["tabGuild"] = "GuildBossPrizeRank.OnClickSelectTab(1)", ["OnClickCloseUI"] = "GuildBossPrizeRank.OnClickCloseUI" },
		},
		// the boss fight's ready panel (the boss's awards, the featured heroes, the formation's heroes)
		new View("GuildBossReadyFight", "GuildBossReadyFight")
		{
			Before = { "GuildBossReadyFight.BefofEnter" },
			Parts = { ["cellItemList"] = new[] { "CellItemList" }, ["cellHeroList"] = new[] { "CellItemList" }, ["cellItemList.cellParent"] = new string[0],
				["cellHeroList.cellParent"] = new string[0], ["cellHeroList.cellParent.contParent"] = new string[0], ["cellHeroList.cellParent.Text"] = Label },
			Taps = { ["OnClickFight"] = "GuildBossReadyFight.OnClickFight", ["OnClickRefresh"] = "GuildBossReadyFight.OnClickRefresh",
				["OnClickFormation"] = "GuildBossReadyFight.OnClickFormation", ["ClickClose"] = "GuildBossReadyFight.ClickClose" },
		},

		// heroes' gear, shops, recharge, VIP
		// gold pointing
		new View("GoldPointing", "GoldPointingController")
		{
			Before = { "GoldPointingController.HideBeforEnter" },
			Taps = { ["goldPointingView._sparExchange.UseGoldenNum"] = "GoldPointingView.UseGoldenNum", ["goldPointingView._sparExchange.UseGoldenNumMax"] = "GoldPointingView.UseGoldenNumMax",
				["ViewVipPrivilege"] = "GoldPointingController.ViewVipPrivilege", ["ClosePanel"] = "GoldPointingController.ClosePanel" },
		},
		// the awards of a reply that drop on the panel (DataPort.tip.ViewAwardsDrop: gold pointing, the farm)
		new View("TipAwardsDrop", "TipAwardsDrop"),
		// VIP rewards (the levels' page with its award cells and its arrows to the other levels, the daily page
		// with its rows, a row's receive button showing its "Image0" until the prize is taken, "Image1" after; a tab a page)
		new View("VIP", "VipController")
		{
			Before = { "VipController.OnBeforeCall" },
			Parts = { ["_vipView"] = new[] { "VipView" }, ["_vipView.m_ReceiveButton"] = new[] { "UnityEngine.UI.Button" }, ["_vipDailyView"] = new[] { "VipDailyView" },
				["_vipDailyView.cell.receiveBtn"] = new[] { "UnityEngine.UI.Button", "UnityEngine.UI.Image" }, ["_vipDailyView.cell.receiveBtn.Image0"] = Plain,
				["_vipDailyView.cell.receiveBtn.Image1"] = Plain },
			Cells = { ["_vipView.prefabCell"] = new[] { "VipAwardCell" }, ["_vipDailyView.cell"] = new[] { "VipDailyCellView" } },
			Taps = { ["_vipView.m_ReceiveButton"] = "VipView.ReceiveButton", ["_vipDailyView.cell.receiveBtn"] = "VipDailyCellView.ClickReceiveButton",
				["tabVip"] = "VipController.SelectPanel(0)", ["tabDaily"] = "VipController.SelectPanel(1)", ["ClickCharge"] = "VipController.ClickCharge",
				["_vipView.m_LeftButton"] = "VipView.LeftButton", ["_vipView.m_RightButton"] = "VipView.RightButton" },
		},
		// limited gift packs (a page button a pack, the pack's panel with its award cells)
		new View("LimitGift", "LimitGiftController")
		{
			Parts = { ["panel_limitGift"] = new[] { "LimitGiftPanelController", "UnityEngine.CanvasGroup" } },
			Cells = { ["pref_btn"] = new[] { "LimitGiftPageCell" }, ["panel_limitGift.pref_cell"] = new[] { "LimitGiftCell" } },
			Fields = { ["pref_btn.obj_btn"] = 2 },
			Taps = { ["pref_btn.obj_btn1"] = "LimitGiftPageCell.OnClickSelect", ["panel_limitGift.OnClickBuy"] = "LimitGiftPanelController.OnClickBuy",
				["OnClickClose"] = "LimitGiftController.OnClickClose" },
		},
		// recharge (a cell a package; the month and extreme cards beside them) and the first charge's panel (its
		// awards, its button and the cards it offers)
		new View("Charge", "Charge")
		{
			Cells = { ["prefab"] = new[] { "ChargeCell" } },
			Taps = { ["prefab"] = "ChargeCell.getSpar", ["cardMonth.RechargeMonthCard"] = "Charge.RechargeMonthCard", ["cardExtreme.RechargeExtremeCard"] = "Charge.RechargeExtremeCard",
				["btnFirstCharge"] = "Charge.OnClickFirstCharge", ["GMShop"] = "Charge.OnClickGotoGMShop", ["OnClickVIP"] = "Charge.OnClickVIP", ["CloseUI"] = "Charge.CloseUI" },
		},
		new View("FirstRecharge", "FirstRecharge")
		{
			Taps = { ["btn_get"] = "FirstRecharge.OnClickRecharge", ["obj_charge.RechargeMonthCard"] = "FirstRecharge.RechargeMonthCard",
				["obj_charge.RechargeExtremeCard"] = "FirstRecharge.RechargeExtremeCard", ["obj_charge.RechargeSixCard"] = "FirstRecharge.RechargeSixCard",
				["OnClickClose"] = "FirstRecharge.OnClickClose" },
		},
		// hero rebirth (the hero's refund list and price); its confirmation is the shared TipDialog
		new View("ResetHero", "ResetHero") { Before = { "ResetHero.OnBeforeShow2" }, Fields = { ["effStands"] = 5 }, Taps = { ["onClickReset"] = "ResetHero.onClickReset", ["onClickClose"] = "ResetHero.onClickClose",
			["onClickHero"] = "ResetHero.onClickHero", ["OnClickHelp"] = "ResetHero.OnClickHelp" } },
		// the heroes that can be reborn (a cell each, the chosen one marked), the chosen one taken to the rebirth panel
		new View("TipSelectHero", "TipSelectHero")
		{
			Cells = { ["prefabCell"] = new[] { "ResetHeroCell" } },
			Taps = { ["OnClickEnter"] = "TipSelectHero.OnClickEnter", ["OnClickClose"] = "TipSelectHero.OnClickClose" },
		},
		// the confirmation dialog that DataPort.tip.ViewAnswer opens (hero rebirth's and others)
		new View("TipDialog", "TipDialog")
		{
			Taps = { ["btnEnter"] = "TipDialog.OnEnter", ["btnRichEnter"] = "TipDialog.OnEnter", ["btnCancel"] = "TipDialog.OnCancel", ["OnClickBg"] = "TipDialog.OnClickBg", ["OnClickBack"] = "TipDialog.OnClickBack" },
		},
		// formation (the heroes to place, a cell each, and the models of the places)
		new View("Formation", "Formation")
		{
			Parts = { ["formationHeroPet"] = new[] { "FormationHeroPet" }, ["formationRide"] = new[] { "FormationRide" } },
			Cells = { ["formationHeroPet.prefabCell"] = new[] { "FormationHeroPetCell" }, ["formationRide.prefabCell"] = new[] { "FormationRideCell" } },
			Fields = { ["heroModels"] = 3, ["heroModelsTW"] = 5, ["txtOpenLv"] = 2, ["imgOpenLv"] = 2 },
			Taps = { ["btnComplete"] = "Formation.OnClickSave", ["rideAddBtn"] = "Formation.OnClickRide", ["formationRide.prefabCell.btnUpRide"] = "FormationRideCell.OnClickUpRide",
				["formationRide.prefabCell.btnDownRide"] = "FormationRideCell.OnClickDownRide", ["btnBack"] = "Formation.OnClickBack", ["OnClickCloseUI"] = "Formation.OnClickCloseUI",
				["gotoRide"] = "Formation.OnClickGotoRide", ["formationHeroPet.prefabCell.BtnGetHeroPet"] = "FormationHeroPetCell.OnClickGetHeroPet" },
		},
		// equipment (the list of a place's equipment, a cell each with its buttons)
		new View("EquipList", "EquipListController")
		{
			Cells = { ["prefabCell"] = new[] { "EquipListCell" } },
			Fields = { ["prefabCell.btns"] = 3 },
			Taps = { ["prefabCell.btns0"] = "EquipListCell.OnEquipClick" },
		},
		// a piece's strengthen panel (the role's pieces, a place each, on a view of their own, which the panel's showing
		// does not empty; and its two pages: the level-up and the rise)
		new View("EquipsStrengthen", "EquipsStrengthenController")
		{
			Parts = { ["equipDataListController=EquipDataList"] = new[] { "UIView", "EquipDataListController" },
				["equipUpgradeStrengthenController=EquipUpgradePanel"] = new[] { "UIView", "EquipUpgradeStrengthenController" },
				["equipRiseController=EquipRisePanel"] = new[] { "UIView", "EquipRiseController" }, ["equipRiseController.equipRiseStoneList"] = new[] { "EquipRiseStoneListController" },
				["equipUpgradeStrengthenController.equipsSelectController"] = new[] { "EquipsSelectController" },
				["equipUpgradeStrengthenController.equipsSelectController.prefabCell.badge/txtNum"] = new[] { "UnityEngine.UI.Text" } },
			Cells = { ["equipRiseController.equipRiseStoneList.prefabCell"] = new[] { "EquipRiseStoneCell" },
				["equipUpgradeStrengthenController.equipsSelectController.prefabCell"] = new[] { "EquipMaterialCell" } },
			Fields = { ["equipDataListController.equipsTrans"] = 6, ["equipDataListController.ImageBg"] = 6, ["equipDataListController.ImageBgIcon"] = 6,
				["equipDataListController.redNode"] = 6, ["equipRiseController.listEquipDataCells"] = 2,
				["equipRiseController.transformEquipsCell"] = 2, ["equipRiseController.effequipsRise"] = 2,
				["equipUpgradeStrengthenController.txtsLv"] = 2, ["equipUpgradeStrengthenController.txtsPropertyLvUp"] = 2, ["equipUpgradeStrengthenController.preEff"] = 2 },
			Taps = { ["equipRiseController.btnUpgrade"] = "EquipRiseController.OnClickUpgradeEquip",
				["equipUpgradeStrengthenController.OnEquipLvUpClick"] = "EquipUpgradeStrengthenController.OnEquipLvUpClick(1)", ["OnClickCloseBtn"] = "EquipsStrengthenController.OnClickCloseBtn",
				["equipUpgradeStrengthenController.OnClickSwitchToRiseUpgrade"] = "EquipUpgradeStrengthenController.OnClickSwitchToRiseUpgrade",
				["equipUpgradeStrengthenController.equipsSelectController.OnClickOneClear"] = "EquipsSelectController.OnClickOneClear",
				["equipUpgradeStrengthenController.equipsSelectController.prefabCell.btnClear"] = "EquipMaterialCell.OnClearNumButtonClick" },
		},
		// equipment master (its strengthen page, a sub-view with a cell a worn piece)
		new View("EquipMaster", "EquipMasterController")
		{
			Parts = { ["StrengeContent"] = new[] { "UIView", "EquipStrengthenController" } },
			Cells = { ["StrengeContent.pref"] = new[] { "EquipStrengthenCell" } },
			Taps = { ["OnClickClose"] = "EquipMasterController.OnClickClose" },
		},
		// the master's tier risen by a piece's level-up (the piece's level and properties before and after, the
		// tier's bonus before and after, a row a property)
		new View("EquipUpLvSucceed", "EquipUpLvSucceed")
		{
			Fields = { ["equipLv.txtLv"] = 2, ["equipLv.txtProp"] = 2, ["equipMasterSucceed.propGameObject"] = 8, ["equipMasterSucceed.txtProperty"] = 16 },
			Taps = { ["OnClickClose"] = "EquipUpLvSucceed.OnClickClose" },
		},
		// gems (the role's equipment, the four gem slots of the chosen piece, the bag of gems)
		new View("EquipsStone", "EquipStoneController")
		{
			Parts = { ["equipStoneBagController"] = new[] { "EquipStoneBagController" } },
			Cells = { ["equipStoneBagController.prefabCell"] = new[] { "EquipStoneBagCell" } },
			Fields = { ["equipsTrans"] = 6, ["redNode"] = 6, ["stoneSlotTrans"] = 4, ["equipStoneSlotCell"] = 4 },
			Taps = { ["OnClickOneUnEquipStone"] = "EquipStoneController.OnClickOneUnEquipStone", ["OnClickCloseBtn"] = "EquipStoneController.OnClickCloseBtn",
				["equipStoneBagController.btnOneKeyCom"] = "EquipStoneController.OnClickOneComposeEquipStone", ["equipStoneBagController.btnNonStone"] = "EquipStoneBagController.OnClickOpenStoneUI" },
		},
		// the small box of a gem's actions (a button an action, made from its button cell)
		new View("TipEquipStoneConfirm", "TipEquipStoneConfirmController")
		{
			Cells = { ["pref"] = new[] { "UnityEngine.UI.Button", "TMPro.TextMeshProUGUI" } },
			Taps = { ["OnClickClose"] = "TipEquipStoneConfirmController.OnClickClose" },
		},
		// forge (its compose page, a sub-view with the four places of the heroes' shards, and its decompose
		// page, a sub-view with a cell an unworn piece) and the confirmation of what it gives
		new View("Forge", "ForgeController")
		{
			Before = { "ForgeController.CallBeforeEnterState" },
			After = { "ForgeController.CallAfterEnterState" },
			Parts = { ["ForgeCompose"] = new[] { "UIView", "ForgeComposeController" }, ["ForgeDecompose"] = new[] { "UIView", "ForgeDecomposeController" },
				["ForgeDecompose.prefabCell.badge/txtNum"] = new[] { "UnityEngine.UI.Text" } },
			Cells = { ["ForgeDecompose.prefabCell"] = new[] { "TipMaterialCell" } },
			Fields = { ["ForgeCompose.consComCell"] = 4, ["ForgeCompose.btnsClearMat"] = 4 },
			Taps = { ["ForgeDecompose.btnOneAdd"] = "ForgeDecomposeController.OnClickOneAdd", ["ForgeDecompose.OnClickOpenConfirmUI"] = "ForgeDecomposeController.OnClickOpenConfirmUI",
				["ForgeCompose.consComCell0"] = "ForgeComposeController.OnClickAddMat", ["ForgeCompose.consComCell1"] = "ForgeComposeController.OnClickAddMat",
				["ForgeCompose.consComCell2"] = "ForgeComposeController.OnClickAddMat", ["ForgeCompose.consComCell3"] = "ForgeComposeController.OnClickAddMat",
				["ForgeCompose.OnClickOneKeyAddMat"] = "ForgeComposeController.OnClickOneKeyAddMat", ["ForgeCompose.OnClickCompose"] = "ForgeComposeController.OnClickCompose",
				["ForgeCompose.btnsClearMat0"] = "ForgeComposeController.OnClickClearMat(0)", ["ForgeCompose.btnsClearMat1"] = "ForgeComposeController.OnClickClearMat(1)",
				["ForgeCompose.btnsClearMat2"] = "ForgeComposeController.OnClickClearMat(2)", ["ForgeCompose.btnsClearMat3"] = "ForgeComposeController.OnClickClearMat(3)",
				["ForgeDecompose.btnCancel"] = "ForgeDecomposeController.OnClickOneClear", ["ForgeDecompose.prefabCell.btnClear"] = "TipMaterialCell.OnClearNumButtonClick",
				["OnClickRuleButton"] = "ForgeController.OnClickRuleButton", ["OnClickClose"] = "ForgeController.OnClickClose" },
		},
		new View("TipForgeDecomposeConfirm", "TipForgeDecomposeConfirmController")
		{
			Cells = { ["prefabCell"] = new[] { "TipMaterialCell" } },
			Parts = { ["prefabCell.badge/txtNum"] = new[] { "UnityEngine.UI.Text" } },
			Taps = { ["OnClickBtnConfirm"] = "TipForgeDecomposeConfirmController.OnClickBtnConfirm", ["OnClickBtnCancel"] = "TipForgeDecomposeConfirmController.OnClickBtnCancel",
				["prefabCell.btnClear"] = "TipMaterialCell.OnClearNumButtonClick" },
		},
		// the gems set in the pieces fed to a level-up or broken down (a cell a gem); the decompose goes on
		// with its confirm
		new View("TipStoneConfirm", "TipStoneConfirmController")
		{
			Cells = { ["cellRes"] = new[] { "EquipStoneDataCell" } },
			Taps = { ["OnClickConfirm"] = "TipStoneConfirmController.OnClickConfirm" },
		},
		// hero weapons (a tab a career, the weapons of the chosen career, a cell each with its lock, the wear
		// buttons, the multi-select and the decompose of the chosen, the look at a chosen part)
		new View("EquipPetWeapon", "EquipPetWeaponController")
		{
			Cells = { ["pre_cell"] = new[] { "EquipPetWeaponCell" } },
			Fields = { ["obj_tab"] = 3, ["pre_cell.obj_ui"] = 2, ["pre_cell.objs_lock"] = 2 },
			Taps = { ["btnEquip"] = "EquipPetWeaponController.OnClickEquip", ["btnUnEquip"] = "EquipPetWeaponController.OnClickUnEquip", ["OnClickCloseUI"] = "EquipPetWeaponController.OnClickCloseUI",
				["obj_tab0"] = "EquipPetWeaponController.OnClickChangeTab(1)", ["obj_tab1"] = "EquipPetWeaponController.OnClickChangeTab(2)", ["obj_tab2"] = "EquipPetWeaponController.OnClickChangeTab(3)",
				["btnMul"] = "EquipPetWeaponController.OnClickMulSelect", ["btnDespomse"] = "EquipPetWeaponController.OnClickOpenDespose", ["btnCheck"] = "EquipPetWeaponController.OnClickCheck",
				["pre_cell.objs_lock0"] = "EquipPetWeaponCell.OnClickObjsLock", ["pre_cell.objs_lock1"] = "EquipPetWeaponCell.OnClickObjsLock" },
		},
		// the decompose of the chosen weapons (a cell a weapon, its gold, its button, its animation whose begin clip
		// ends in its end effect, and then the awards) and the appraisal of a weapon's part (its cost, its button, its
		// animation, at whose end the new weapon shows)
		new View("EquipPetDecompose", "EquipPetDecomposeController")
		{
			Cells = { ["obj_pref"] = new[] { "EquipPetDecomposeCell" } },
			Parts = { ["ani_dec"] = new[] { "EquipPetDecomAniController" } },
			Fields = { ["ani_dec.ani"] = AnimationEvents.Controller("EquipPetDecom", AnimationEvents.Clip("fx_EquipPetDecom_Begin", 1f, (1f, "OnBeginAniComplete"))),
				["ani_dec.pref_obj"] = 1 },
			Hidden = { "ani_dec" },
			Taps = { ["btn_desp"] = "EquipPetDecomposeController.OnClickDempose", ["OnClickClose"] = "EquipPetDecomposeController.OnClickClose" },
		},
		new View("EquipPetCheck", "EquipPetCheckController")
		{
			Cells = { ["obj_cost_pref"] = new[] { "CheckItem" }, ["pref_checkAni"] = new[] { "EquipPetCheckAnimationController" } },
			Fields = { ["pref_checkAni.ani_play"] = AnimationEvents.Controller("EquipPetCheck", AnimationEvents.Clip("Check", 1f, (1f, "OnAnimatorComplete"))), ["fx_eff"] = 1 },
			Taps = { ["btn_check"] = "EquipPetCheckController.OnClickCheck", ["btn_recheck"] = "EquipPetCheckController.OnClickReCheck",
				["btn_confirm"] = "EquipPetCheckController.OnClickCloseUI", ["OnClickCloseUI"] = "EquipPetCheckController.OnClickCloseUI" },
		},
		// the strengthen of the worn weapon (its name, properties now and next, its cost, its button) and its wash
		// (the weapon, a cell a level reached, tapped to choose it, the cost and the button)
		new View("EquipPetStrengthen", "EquipPetStrengthenController")
		{
			Cells = { ["obj_cost_pref"] = new[] { "CheckItem" } },
			Fields = { ["obj_eff"] = 1 },
			Taps = { ["btn_cost"] = "EquipPetStrengthenController.OnClickStrengthen", ["OnClickCloseUI"] = "EquipPetStrengthenController.OnClickCloseUI" },
		},
		new View("EquipPetWash", "EquipPetWashController")
		{
			Parts = { ["info"] = new[] { "EquipPetInfoController" } },
			Cells = { ["obj_pref"] = new[] { "EquipPetWashPropertyCell" }, ["obj_cost_pref"] = new[] { "CheckItem" }, ["info.pref_gemcell"] = new[] { "EquipPetGemCell" } },
			Fields = { ["eff_fx"] = 1 },
			Taps = { ["OnClickWash"] = "EquipPetWashController.OnClickWash", ["OnClickClose"] = "EquipPetWashController.OnClickClose",
				["info.pref_gemcell"] = "EquipPetGemCell.OnClickBtnCell" },
		},
		// artifact (the carousel of artifacts, the activation tab with its points a slot each)
		new View("SuperEquip", "SuperEquipController")
		{
			// the disk page that follows the last activation
			Cells = { ["superEquipActivityObj"] = new[] { "SuperEquipADController" }, ["superEquipActivityObj.pref_activity"] = new[] { "SuperEquipActivity" },
				["superEquipActivityObj.pref_disk"] = new[] { "SuperEquipDisk" }, ["superEquipActivityObj.pref_disk.pref_cell"] = new[] { "SuperEquipCostCell" } },
			Fields =
			{
				["rectSuperEquip"] = 5, ["superEquipRen"] = 4, ["superEquipAni"] = 4, ["redTab"] = 2, ["reds"] = 4, ["tabController.btnTabs"] = 4,
				["superEquipActivityObj.superEquipPoint"] = 4, ["superEquipActivityObj.superEquipPoint0.points"] = 8,
				["superEquipActivityObj.superEquipPoint0.lines"] = 7,
				["superEquipActivityObj.superEquipPoint0.points0.index"] = 0, ["superEquipActivityObj.superEquipPoint0.points1.index"] = 1,
				["superEquipActivityObj.superEquipPoint0.points2.index"] = 2, ["superEquipActivityObj.superEquipPoint0.points3.index"] = 3,
				["superEquipActivityObj.superEquipPoint0.points4.index"] = 4, ["superEquipActivityObj.superEquipPoint0.points5.index"] = 5,
				["superEquipActivityObj.superEquipPoint0.points6.index"] = 6, ["superEquipActivityObj.superEquipPoint0.points7.index"] = 7,
			},
			Parts =
			{
				["superEquipActivityObj.superEquipPoint0.points0"] = Toggle, ["superEquipActivityObj.superEquipPoint0.points1"] = Toggle,
				["superEquipActivityObj.superEquipPoint0.points2"] = Toggle, ["superEquipActivityObj.superEquipPoint0.points3"] = Toggle,
				["superEquipActivityObj.superEquipPoint0.points4"] = Toggle, ["superEquipActivityObj.superEquipPoint0.points5"] = Toggle,
				["superEquipActivityObj.superEquipPoint0.points6"] = Toggle, ["superEquipActivityObj.superEquipPoint0.points7"] = Toggle,
				["tabController"] = new[] { "TabController" }, ["hideTab"] = Plain,
			},
			// the tabs (property, activation) choose their page; a point of the activation tab is chosen by its toggle. The soul
			// and wish tabs stay hidden and untied: this build's superEquipType (zh_hant_old) gives their pages no prefab. All but
			// the property tab stand under hideTab, greyed and untappable for an artifact not owned
			Under = { ["tabController.btnTabs1"] = "hideTab", ["tabController.btnTabs2"] = "hideTab", ["tabController.btnTabs3"] = "hideTab" },
			Hidden = { "tabController.btnTabs2", "tabController.btnTabs3" },
			Taps =
			{
				["tabController.btnTabs0"] = "SuperEquipController.OnClickSelectTab(1)", ["tabController.btnTabs1"] = "SuperEquipController.OnClickSelectTab(2)",
				["OnClickBtnLeft"] = "SuperEquipController.OnClickBtnLeft", ["OnClickBtnRight"] = "SuperEquipController.OnClickBtnRight",
				["OnClickCloseUI"] = "SuperEquipController.OnClickCloseUI",
				["superEquipActivityObj.pref_activity.btnActivity"] = "SuperEquipActivity.OnClickActivity",
				["superEquipActivityObj.pref_disk.btn_upgrade"] = "SuperEquipDisk.OnClickBtnUpgrade", ["superEquipActivityObj.pref_disk.btn_upgradeEvo"] = "SuperEquipDisk.OnClickArtUpgrade",
				["superEquipActivityObj.superEquipPoint0.points0"] = "SuperEquipPointCell.OnChangeToggle", ["superEquipActivityObj.superEquipPoint0.points1"] = "SuperEquipPointCell.OnChangeToggle",
				["superEquipActivityObj.superEquipPoint0.points2"] = "SuperEquipPointCell.OnChangeToggle", ["superEquipActivityObj.superEquipPoint0.points3"] = "SuperEquipPointCell.OnChangeToggle",
				["superEquipActivityObj.superEquipPoint0.points4"] = "SuperEquipPointCell.OnChangeToggle", ["superEquipActivityObj.superEquipPoint0.points5"] = "SuperEquipPointCell.OnChangeToggle",
				["superEquipActivityObj.superEquipPoint0.points6"] = "SuperEquipPointCell.OnChangeToggle", ["superEquipActivityObj.superEquipPoint0.points7"] = "SuperEquipPointCell.OnChangeToggle",
			},
		},
		// the artifact's rise to its next level (its icons before and after, the role's and the heroes' properties
		// with their gains); the artifact page refreshes once it closes
		new View("SuperEquipUpgradeSucceed", "SuperEquipUpgradeSucceed")
		{
			Fields = { ["img_data"] = 2, ["propRole.languageLabel"] = 8, ["propHero.languageLabel"] = 8 },
			Taps = { ["OnClickClose"] = "SuperEquipUpgradeSucceed.OnClickClose" },
		},
		// dress-up (the dress page, a sub-view with a cell a dress) and the save dialog that wears them
		new View("DressUp", "DressUpController")
		{
			Parts = { ["dressController=DressController"] = new[] { "UIView", "DressController" } },
			Cells = { ["dressController.prefabCell"] = new[] { "DressSuitListCell" } },
			Fields =
			{
				["txtProperty"] = 6, ["preEffRide"] = 1, ["dressController.currentPage"] = 1,
				["dressController.prefabCell.dressComCells"] = 1, ["dressController.prefabCell._status"] = 6,
			},
			// a dress's state (0 shop, 1 owned, 2 worn, 3 VIP, 4 card draw, 5 plan) shows its button; the detail's buttons
			Taps =
			{
				["dressController.prefabCell._status0"] = "DressSuitListCell.OnClickOneKeyEquip", ["dressController.prefabCell._status1"] = "DressSuitListCell.OnClickOneKeyEquip",
				["dressController.prefabCell._status2"] = "DressSuitListCell.OnClickOneKeyEquip", ["dressController.prefabCell._status3"] = "DressSuitListCell.OnClickOneKeyEquip",
				["dressController.prefabCell._status4"] = "DressSuitListCell.OnClickGoToCardDraw", ["dressController.prefabCell._status5"] = "DressSuitListCell.OnClickBtnGoToPlan",
				["dressController.dressDetailController.OnClickBuyDress"] = "DressDetailController.OnClickBuyDress",
				["dressController.dressDetailController.OnClickEquipDress"] = "DressDetailController.OnClickEquipDress",
				["dressController.dressDetailController.OnClickClose"] = "DressDetailController.OnClickClose",
				["OnClickBtnReset"] = "DressUpController.OnClickBtnReset", ["OnClose"] = "DressUpController.OnClose",
				["ChangePage1"] = "DressUpController.ChangePage(1)", ["ChangePage2"] = "DressUpController.ChangePage(2)",
			},
		},
		// the save dialog: its buttons hold their labels (the cancel one hides when nothing is to be bought)
		new View("DressUpSave", "DressUpSaveController")
		{
			Fields = { ["bgContainers"] = 2, ["conRow"] = 2, ["conComCell"] = 10, ["txtSpar"] = 5 },
			Parts = { ["BtnConfirm/txtBtnConfirm"] = Label, ["BtnCancel/txtBtnCancel"] = Label },
			Taps = { ["BtnConfirm"] = "DressUpSaveController.OnClickBtnBuyAndSave", ["BtnCancel"] = "DressUpSaveController.OnClickBtnNotBuy", ["OnClickBtnClose"] = "DressUpSaveController.OnClickBtnClose" },
		},
		// mounts (the mount page, a sub-view with a cell a mount group)
		new View("RideDressUp", "RideUpController")
		{
			Cells = { ["rideController.prefabCell"] = new[] { "RideGroupListCell", "UnityEngine.UI.Button" } },
			Parts =
			{
				["rideController=RideController"] = new[] { "UIView", "RideController" }, ["tipProperty"] = new[] { "TipProperty" },
				["rideController.rideDetail"] = new[] { "RideDetailController" }, ["rideController.rideDetail.skillIcon"] = new[] { "UnityEngine.UI.Image", "HeroSkillIcon" },
				["rideController.prefabCell.btnUpgrade"] = new[] { "UnityEngine.UI.Button", "UnityEngine.UI.Image" },
			},
			Fields = { ["txtProperty"] = 6, ["preEffRide"] = 1, ["tipProperty.txtProperty"] = 6, ["tipProperty.txtPropertyName"] = 6, ["rideController.prefabCell.rideComCells"] = 1,
				["rideController.rideDetail.slidProperty"] = 8, ["rideController.rideDetail.txtProperty"] = 8 },
			// a mount group's buttons, and those of the mount's detail
			Taps =
			{
				["rideController.prefabCell.btnUpgrade"] = "RideGroupListCell.OnClickBtnUpgrade", ["rideController.prefabCell.btnBlue"] = "RideGroupListCell.OnClickBtnEquipRide",
				["rideController.prefabCell.OnClickBtnYellow"] = "RideGroupListCell.OnClickBtnYellow", ["rideController.prefabCell.OnClickBtnBuyRide"] = "RideGroupListCell.OnClickBtnBuyRide",
				["rideController.prefabCell.OnClickGoToCardDraw"] = "RideGroupListCell.OnClickGoToCardDraw",
				["rideController.rideDetail.btnUpgrade"] = "RideDetailController.OnClickBtnUpgrade", ["rideController.rideDetail.btnFantasy"] = "RideDetailController.OnClickBtnFantasy",
				["rideController.rideDetail.OnClickBtnEquipRide"] = "RideDetailController.OnClickBtnEquipRide",
				["rideController.rideDetail.OnClickBtnBuyRide"] = "RideDetailController.OnClickBtnBuyRide",
				["rideController.rideDetail.OnClickBtnClose"] = "RideDetailController.OnClickBtnClose", ["OnClose"] = "RideUpController.OnClose",
			},
		},
		// the mount models that a mount's detail shows by its urlSwf (the bundle's mount 1)
		new View("ride1", "RidingAPetModel") { Shared = true },
		// the mount got by the detail's grow-up at the top level, and the mount hatched from an egg as the mount page
		// shows, each on the tip of a mount (TipRide, whose own close names its own view): their button closes them as the
		// back key does; the hatch's close tells the server
		new View("TipGetRide", "TipRide") { Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" } },
		new View("TipRideHatchComplete", "TipRide") { Taps = { ["btnClose"] = "UIView.keyDownCheck(27)" } },
		// titles (a cell a title of the chosen page)
		new View("title", "TitleController")
		{
			After = { "TitleController.UIAfterEnterState" },
			Parts = { ["panel_property"] = new[] { "TipProperty" }, ["tabController"] = new[] { "TabController" } },
			Cells = { ["cellRes"] = new[] { "TitleMessageCell" } },
			Fields = { ["panel_property.txtProperty"] = 6, ["panel_property.txtPropertyName"] = 6, ["tabController.btnTabs"] = 3 },
			// the pages' tabs (normal, special, flower), a title's wear and take-off buttons
			Taps =
			{
				["tabController.btnTabs0"] = "TitleController.OnClickBtnNormalTitle", ["tabController.btnTabs1"] = "TitleController.OnClickBtnSpecialTitle",
				["tabController.btnTabs2"] = "TitleController.OnClickBtnFlowerTitle", ["OnClickOpenSocial"] = "TitleController.OnClickOpenSocial",
				["OnClickClose"] = "TitleController.OnClickClose", ["cellRes.dressUp"] = "TitleMessageCell.OnClickDressUp", ["cellRes.dressDown"] = "TitleMessageCell.OnClickDressDown",
			},
		},
		// a title gained, shown as the town starts or a reply brings it; its close tells the server it was seen
		new View("TipTitle", "TitleReceiveController")
		{
			Before = { "TitleReceiveController.CallBeforeEnterState" },
			Taps = { ["OnClickClose"] = "TitleReceiveController.OnClickClose" },
		},
		// the town's tips that panels open through TipPort (DataPort.tip): the system line and the top dialog (an err
		// reply's, under Singleton's parent); the dialog (TipDialog) is above, after hero rebirth's rows
		new View("TipSys", "TipSys"),
		new View("TipDialogTop", "TipDialogTop")
		{
			Before = { "TipDialogTop.OnBeforeEnterTop" },
			Taps = { ["btnEnter"] = "TipDialogTop.OnEnterTop", ["btnRichEnter"] = "TipDialogTop.OnEnterTop", ["btnCancel"] = "TipDialogTop.OnCancelTop", ["OnClickBg"] = "TipDialogTop.OnClickBg", ["OnClickBack"] = "TipDialogTop.OnClickBack" },
		},
		// the awards that float up (ViewAwardList, ViewTipUp: a notice an award), the team's level-up, and the tips of an
		// item, a piece of equipment, a dress, a mount, a hero (ViewData) and of a help text (ViewExplain)
		new View("TipUp", "TipManage") { After = { "TipManage.CallAfterEntstate" }, Cells = { ["pref"] = new[] { "Tip", "UnityEngine.CanvasGroup" } } },
		new View("TipTeamLvUp", "Tip_TeamLvUp") { Taps = { ["OnClickClose"] = "Tip_TeamLvUp.OnClickClose" } },
		new View("TipItem", "TipItem") { Taps = { ["btn_getWay"] = "TipItem.OnClickBtnGet", ["OnClickClose"] = "TipItem.OnClickClose" } },
		new View("TipEquip", "TipEquip") { Taps = { ["OnClickCloseUI"] = "TipEquip.OnClickCloseUI" } },
		new View("TipDress", "TipDress"),
		new View("TipRide", "TipRide") { Taps = { ["OnClickClose"] = "TipRide.OnClickClose" } },
		new View("TipExplain", "TipExplain") { Taps = { ["OnClickClose"] = "TipExplain.OnClickClose" } },
		new View("TipPet", "TipPet")
		{
			Cells = { ["prefabSkillIcon"] = new[] { "UnityEngine.UI.Image", "HeroSkillIcon", "FollowObjRes" }, ["prefabSkillIconMystery"] = new[] { "UnityEngine.UI.Image", "HeroSkillIcon", "FollowObjRes" } },
			Taps = { ["OnClickGetWay"] = "TipPet.OnClickGetWay", ["OnClickClose"] = "TipPet.OnClickClose" },
		},
		// the bag (a row of four item slots a cell, each slot with its icon place and its button)
		new View("Bag", "Panel_Bag")
		{
			Before = { "Panel_Bag.BeforEnterState" },
			After = { "Panel_Bag.CallAfterEnterState" },
			Cells = { ["cellResources"] = new[] { "Cell_BagCount" } },
			Fields = { ["cellResources.conts"] = 4, ["cellResources.buttons"] = 4, ["tabCont.btnTabs"] = 4 },
			Taps = { ["tabCont.btnTabs0"] = "Panel_Bag.OnClickEquip", ["tabCont.btnTabs1"] = "Panel_Bag.OnClickItem", ["tabCont.btnTabs2"] = "Panel_Bag.OnClickStone",
				["tabCont.btnTabs3"] = "Panel_Bag.OnClickMaterial", ["OnClickClose"] = "Panel_Bag.OnClickClose" },
			Parts =
			{
				["tabCont"] = new[] { "TabController" },
				["cellResources.conts0.cont"] = Plain, ["cellResources.conts1.cont"] = Plain, ["cellResources.conts2.cont"] = Plain,
				["cellResources.conts3.cont"] = Plain, ["cellResources.conts0.putOn"] = Plain, ["cellResources.conts1.putOn"] = Plain,
				["cellResources.conts2.putOn"] = Plain, ["cellResources.conts3.putOn"] = Plain,
				["cellResources.buttons0.txt"] = Label, ["cellResources.buttons1.txt"] = Label,
				["cellResources.buttons2.txt"] = Label, ["cellResources.buttons3.txt"] = Label,
			},
		},
		// an item's tip (use it once or all at once, or where to get it), the tip of an item to use and the
		// buy dialog with its count buttons
		new View("TipUseGet", "TipUseGet")
		{
			Taps = { ["btn_Use"] = "TipUseGet.ClickUse", ["btn_OneKeyUse"] = "TipUseGet.ClickOneKeyUse", ["btn_Get"] = "TipUseGet.ClickGet", ["ClickClose"] = "TipUseGet.ClickClose" },
		},
		new View("TipItemUse", "TipItemUse") { Taps = { ["btnEnter"] = "TipItemUse.OnEnter", ["OnClickClose"] = "TipItemUse.OnClickClose" } },
		new View("TipBuy", "TipBuy")
		{
			Taps = { ["btnEnter"] = "TipBuy.OnEnter", ["btnCancel"] = "TipBuy.OnCancel", ["btnAdd"] = "TipBuy.OnUpdataNum(true)", ["btnSub"] = "TipBuy.OnUpdataNum(false)",
				["btn_max"] = "TipBuy.OnClickMaxMin(true)", ["btn_min"] = "TipBuy.OnClickMaxMin(false)" },
		},
		// weapon summon (its draw buttons and free-draw timer, the box it opens and the awards shown after)
		new View("CardEquipPet", "CardEquipPetController")
		{
			Cells = { ["pref_equipPetAnim"] = new[] { "CardEquipPetSellOff" }, ["pref_equipPetAwards"] = new[] { "CardEquipPetAwardsController" },
				["pref_equipPetAwards.pref_cell"] = new[] { "CardEquipPetAwardsCell" } },
			Fields = { ["pref_equipPetAwards.trans_cell_ten"] = 10 },
			Taps = { ["obj_container.OnClickOneBtn"] = "CardEquipPetController.OnClickOneBtn", ["obj_container.OnClickTenBtn"] = "CardEquipPetController.OnClickTenBtn",
				["pref_equipPetAnim.btn_get"] = "CardEquipPetSellOff.OnClick2GetAward", ["pref_equipPetAnim.btn_skip"] = "CardEquipPetSellOff.OnClickBtnSkip",
				["pref_equipPetAwards.OnCliCkBtnAgain"] = "CardEquipPetAwardsController.OnCliCkBtnAgain", ["pref_equipPetAwards.OnClickBtnBack"] = "CardEquipPetAwardsController.OnClickBtnBack" },
		},
		// the fighter shop (its goods, an item cell each copied from the hidden template, and the paid refresh)
		new View("ShopFighter", "FighterShopController")
		{
			Fields = { ["obj_cell"] = 1 },
			Parts = { ["obj_cell0"] = new[] { "EItemCell" } },
			Hidden = { "obj_cell0" },
			Taps = { ["obj_cell0"] = "EItemCell.OnClick", ["OnClickRefresh"] = "FighterShopController.OnClickRefresh" },
		},
		// the challenger and explorer shops, alike
		new View("ShopChallenger", "ChallengerShopController")
		{
			Fields = { ["obj_cell"] = 1 },
			Parts = { ["obj_cell0"] = new[] { "EItemCell" } },
			Hidden = { "obj_cell0" },
			Taps = { ["obj_cell0"] = "EItemCell.OnClick", ["OnClickRefresh"] = "ChallengerShopController.OnClickRefresh" },
		},
		new View("ShopExplorer", "ExplorerShopController")
		{
			Fields = { ["obj_cell"] = 1 },
			Parts = { ["obj_cell0"] = new[] { "EItemCell" } },
			Hidden = { "obj_cell0" },
			Taps = { ["obj_cell0"] = "EItemCell.OnClick", ["OnClickRefresh"] = "ExplorerShopController.OnClickRefresh" },
		},
		// the GM shop (its tier tabs, a cell each, and the goods of the chosen tier)
		new View("ShopGM", "GMShopController")
		{
			Parts = { ["shopCellList"] = new[] { "GMShopCellListController" }, ["obj_prefs0"] = new[] { "GMShopPageCell" } },
			Cells = { ["shopCellList.prefabCell"] = new[] { "GMShopCell" } },
			Fields = { ["obj_prefs"] = 1, ["obj_prefs0.obj_btn"] = 2 },
			Taps = { ["shopCellList.prefabCell"] = "GMShopCell.OnClickBtnCell", ["obj_prefs0"] = "GMShopPageCell.OnClickSelect", ["OnClickVIP"] = "GMShopController.OnClickVIP",
				["OnClickCharge"] = "GMShopController.OnClickCharge" },
		},
		// the point shop, loaded into the shop screen's point shop container (a cell an offer)
		new View("PointShop", "PointShopController")
		{
			Cells = { ["prefabCell"] = new[] { "PointShopItemCell" } },
			Taps = { ["prefabCell"] = "PointShopItemCell.OnBtnClickCell", ["btn_point"] = "PointShopController.OnClickGoToSnatch" },
		},
		// the card-score shop, loaded into the shop screen's point shop container (a cell an offer)
		new View("CardShop", "CardShopController")
		{
			Cells = { ["prefabCell"] = new[] { "CardShopItemCell" } },
			Taps = { ["prefabCell"] = "CardShopItemCell.OnBtnClickCell", ["OnClickGoToCard"] = "CardShopController.OnClickGoToCard" },
		},
	};

	// blank sprites of a Sprite array (fonts, clips alike): enough for CommonCell's quality frames (plain, phased and shard, 7 each)
	const int Blanks = 24;
	// how deep parts hold parts of their own; below that, references stay empty (their arrays, lists and strings are set)
	const int Depth = 4;
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly Assembly game = typeof(ServerConfig).Assembly;

	/// <summary>Registers the UI bundle with every row of the table.</summary>
	public static void Register()
	{
		var assets = new Dictionary<string, UnityEngine.Object>();
		foreach (View v in Table)
		{
			GameObject prefab = Build(v);
			if (prefab != null) assets[v.Name] = prefab;
		}
		EngineHost.RegisterAssetBundle(UIViewName.BUNDLE_DIR, assets);
	}

	public static GameObject Build(View v)
	{
		var go = Kit.Prefab(v.Name);
		go.AddComponent<RectTransform>();
		if (!v.Shared) go.AddComponent<UIView>();
		// the objects by their path of fields from the view ("" the view itself, "field.inner" inside a part or cell)
		var holders = new Dictionary<string, GameObject> { [string.Empty] = go };
		if (!Add(go, v.Components)) return null;
		// parts and cells in order of depth; those inside a child of an array of Fields ("field0.inner") after the Fields
		var entries = v.Parts.Select(p => (p, true)).Concat(v.Cells.Select(c => (c, false))).OrderBy(e => e.Item1.Key.Count(ch => ch == '.')).ToList();
		void Make()
		{
			foreach (var entry in entries.ToArray())
			{
				string path = entry.Item1.Key, parent = Parent(path), field = path.Substring(parent.Length == 0 ? 0 : parent.Length + 1);
				// inside or naming a child of an array of Fields not made yet: after the Fields
				string array = path.TrimEnd("0123456789".ToCharArray());
				if (!holders.ContainsKey(parent) || (array != path && !holders.ContainsKey(path) && v.Fields.ContainsKey(array))) continue;
				entries.Remove(entry);
				// a key naming a child of an array of Fields ("field0") adds these components to it
				if (holders.TryGetValue(path, out GameObject made))
				{
					Add(made, entry.Item1.Value);
					continue;
				}
				// "inner/field": the part sits in a plain child "inner" of its holder
				GameObject under = holders[v.Under.TryGetValue(path, out string other) ? other : parent];
				if (field.Contains('/'))
				{
					under = EngineHost.CreateChild(under, field.Substring(0, field.IndexOf('/')));
					field = field.Substring(field.IndexOf('/') + 1);
				}
				// "field=Name": the part of the field is the object Name (a sub-view's name)
				string name = field.Contains('=') ? field.Substring(field.IndexOf('=') + 1) : field;
				field = field.Contains('=') ? field.Substring(0, field.IndexOf('=')) : field;
				GameObject holder = entry.Item2 ? EngineHost.CreateChild(under, name) : Cell(name);
				Add(holder, entry.Item1.Value);
				holders[(parent.Length == 0 ? string.Empty : parent + ".") + field] = holder;
				// a part holding a UIView is a sub-view, found by its name (UIViewSwitcher.SetState) rather than by a
				// field; one under an object without the project's components is a child found by its name (Transform.Find)
				if (name != field || !entry.Item1.Value.Contains("UIView")) Place(holders[parent], field, holder);
			}
		}
		// fields in order, each once its holder is made and has its components
		var fields = v.Fields.ToList();
		void Set()
		{
			foreach (var field in fields.ToArray())
			{
				string parent = Parent(field.Key);
				if (!holders.ContainsKey(parent) || entries.Any(e => e.Item1.Key == parent)) continue;
				fields.Remove(field);
				object set = Place(holders[parent], field.Key.Substring(field.Key.LastIndexOf('.') + 1), field.Value);
				if (set == null) throw new InvalidOperationException("panel " + v.Name + ": no field " + field.Key);
				if (set is IList many)
					foreach (object part in many)
						if ((part as GameObject ?? (part as Component)?.gameObject) is GameObject child)
							holders[(parent.Length == 0 ? string.Empty : parent + ".") + child.name] = child;
			}
		}
		// rounds till all are made: a part inside an array child of a part inside an array child ... takes one a level
		for (int left = -1; left != entries.Count + fields.Count; )
		{
			left = entries.Count + fields.Count;
			Make();
			Set();
		}
		// a field inside a field of the components that no part names: that part made as Fill makes it, then set
		foreach (var field in fields.ToArray())
			if (!holders.ContainsKey(Parent(field.Key))) holders[Parent(field.Key)] = Tapped(holders, Parent(field.Key));
		Set();
		if (fields.Count > 0 || entries.Count > 0)
			throw new InvalidOperationException("panel " + v.Name + ": not made " + string.Join(", ", fields.Select(f => f.Key).Concat(entries.Select(e => e.Item1.Key))));
		// children of an array of Fields that Under names: moved under their other part
		foreach (var u in v.Under)
			if (holders.TryGetValue(u.Key, out GameObject child) && holders.TryGetValue(u.Value, out GameObject other) && child.transform.parent != other.transform)
				child.transform.SetParent(other.transform, false);
		foreach (GameObject holder in holders.Values)
			foreach (Component c in holder.GetComponents<MonoBehaviour>()) Fill(c, holder == go ? 0 : 1);
		foreach (string hook in v.Before) Hook(go, hook, s => s.callBeforeEnterState);
		foreach (string hook in v.After) Hook(go, hook, s => s.callAfterEnterState);
		foreach (var tap in v.Taps) Tie(go, Tapped(holders, tap.Key), tap.Value);
		foreach (string part in v.Hidden) Tapped(holders, part).SetActive(false);
		return go;
	}

	static string Parent(string path) => path.Contains('.') ? path.Substring(0, path.LastIndexOf('.')) : string.Empty;

	static GameObject Cell(string name)
	{
		var cell = Kit.Prefab(name);
		cell.AddComponent<RectTransform>();
		return cell;
	}

	/// <summary>Adds the named components; false when one is not in the build.</summary>
	static bool Add(GameObject go, string[] types)
	{
		foreach (string name in types)
		{
			Type t = Kit.Type(name);
			if (t == null) return false;
			if (go.GetComponent(t) == null) go.AddComponent(t);
		}
		return true;
	}

	/// <summary>Sets the value into the first component that has the field; an int (or names) into an array or list of parts
	/// makes that many parts (of these names: "field0", "field1" ..., whose own fields the keys "field0.inner" ... name).
	/// The value set.</summary>
	static object Place(GameObject holder, string field, object value)
	{
		foreach (Component c in holder.GetComponents<MonoBehaviour>())
		{
			FieldInfo f = Field(c.GetType(), field);
			if (f == null) continue;
			Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
			string[] names = value is int n ? Enumerable.Range(0, n).Select(i => field + i).ToArray() : value as string[];
			if (names != null && element != null && element != typeof(string) && !element.IsPrimitive)
			{
				var parts = names.Select(name => Part(c.gameObject, name, element)).ToArray();
				var list = (IList)Activator.CreateInstance(f.FieldType.IsArray ? typeof(List<>).MakeGenericType(element) : f.FieldType);
				foreach (object part in parts) list.Add(part);
				value = f.FieldType.IsArray ? list.GetType().GetMethod("ToArray").Invoke(list, null) : list;
			}
			// an animator controller for an Animator: the holder's own Animator plays it (its clips' events reach the holder);
			// for a GameObject: that object's own Animator (the part of that field, else a child of its name)
			if (value is RuntimeAnimatorController controller && f.FieldType == typeof(Animator))
			{
				Animator animator = c.GetComponent<Animator>() ?? c.gameObject.AddComponent<Animator>();
				animator.runtimeAnimatorController = controller;
				value = animator;
			}
			else if (value is RuntimeAnimatorController effect && f.FieldType == typeof(GameObject))
			{
				GameObject owner = f.GetValue(c) as GameObject ?? (GameObject)Part(c.gameObject, field, typeof(GameObject));
				(owner.GetComponent<Animator>() ?? owner.AddComponent<Animator>()).runtimeAnimatorController = effect;
				value = owner;
			}
			Kit.Set(c, field, value);
			return value;
		}
		if (holder.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly == game))
			Console.WriteLine("[start] panel part " + holder.name + " has no field " + field);
		return null;
	}

	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Fields);
			if (f != null) return f;
		}
		return null;
	}

	static bool Serialized(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

	static Sprite Blank(string name)
	{
		var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	/// <summary>A child of the named type: the object itself, its transform, or a component on it (filled in turn).</summary>
	static object Part(GameObject parent, string name, Type type, int depth = 1)
	{
		var child = EngineHost.CreateChild(parent, name);
		if (type == typeof(GameObject)) return child;
		if (type == typeof(Transform) || type == typeof(RectTransform))
		{
			if (type == typeof(RectTransform) && !(child.transform is RectTransform))
			{
				UnityEngine.Object.DestroyImmediate(child);
				child = EngineHost.CreateChild(parent, name, typeof(RectTransform));
			}
			return child.transform;
		}
		var c = child.GetComponent(type) ?? child.AddComponent(type);
		Fill(c, depth);
		return c;
	}

	/// <summary>The serialized fields of the project's component that are still empty, filled as a prefab holds them.</summary>
	static void Fill(Component c, int depth)
	{
		if (c is ScrollRect scroll && scroll.content == null) scroll.content = (RectTransform)Part(c.gameObject, "Content", typeof(RectTransform));
		// a selectable's graphic is the one on its object, as the editor sets it when the component is added
		if (c is Selectable selectable && selectable.targetGraphic == null) selectable.targetGraphic = c.GetComponent<Graphic>();
		for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (!Serialized(f)) continue;
				Type ft = f.FieldType;
				object value = f.GetValue(c);
				if (ft == typeof(Sprite[]) && (value == null || ((Array)value).Length == 0))
					f.SetValue(c, Enumerable.Range(0, Blanks).Select(i => Blank(f.Name + i)).ToArray());
				if (ft == typeof(Font[]) && (value == null || ((Array)value).Length == 0))
					f.SetValue(c, Enumerable.Range(0, Blanks).Select(i => new Font(f.Name + i)).ToArray());
				if (ft == typeof(AudioClip[]) && (value == null || ((Array)value).Length == 0))
					f.SetValue(c, Enumerable.Range(0, Blanks).Select(i => AudioClip.Create(f.Name + i, 1, 1, 44100, false)).ToArray());
				if (value != null && !(value is UnityEngine.Object o && !o)) continue;
				if (ft == typeof(string)) f.SetValue(c, string.Empty);
				else if (ft == typeof(Sprite)) f.SetValue(c, Blank(f.Name));
				else if (ft.IsArray && ft != typeof(Sprite[]) && ft != typeof(Font[]) && ft != typeof(AudioClip[])) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				// a reference to a panel component above it (a back reference) is that component
				else if (ft.Assembly == game && typeof(Component).IsAssignableFrom(ft) && c.GetComponentsInParent<Component>(true).FirstOrDefault(ft.IsInstanceOfType) is Component above && above != c)
					f.SetValue(c, above);
				else if (depth < Depth && (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.ContainsGenericParameters)))
					f.SetValue(c, Part(c.gameObject, f.Name, ft, depth + 1));
			}
	}


	/// <summary>Ties "Type.method" of the view's component to an event of its show states.</summary>
	static void Hook(GameObject go, string hook, Func<UIViewStateTransform, UnityEvent> pick)
	{
		int dot = hook.LastIndexOf('.');
		Type t = Kit.Type(hook.Substring(0, dot));
		Component target = t == null ? null : go.GetComponentInChildren(t, true);
		MethodInfo m = target?.GetType().GetMethod(hook.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null)
		{
			Console.WriteLine("[start] panel " + go.name + " has no hook " + hook);
			return;
		}
		var call = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, m);
		UIView view = go.GetComponent<UIView>();
		foreach (ViewState state in new[] { ViewState.Show, ViewState.ToggleIn })
			UnityEditor.Events.UnityEventTools.AddPersistentListener(pick(view.stateTransform[(int)state]), call);
	}

	/// <summary>The object at a tap's path: a part or cell made by that path, a field's object of its holder's components,
	/// else its holder's child of that name (made where there is none).</summary>
	static GameObject Tapped(Dictionary<string, GameObject> holders, string path)
	{
		if (holders.TryGetValue(path, out GameObject made)) return made;
		string parent = Parent(path), name = path.Substring(parent.Length == 0 ? 0 : parent.Length + 1);
		GameObject holder = Tapped(holders, parent);
		foreach (Component c in holder.GetComponents<MonoBehaviour>())
		{
			FieldInfo f = Field(c.GetType(), name);
			if (f == null || !(f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
			object value = f.GetValue(c);
			if (value is UnityEngine.Object o && o) return value as GameObject ?? ((Component)value).gameObject;
			object part = Part(holder, name, f.FieldType);
			f.SetValue(c, part);
			return part as GameObject ?? ((Component)part).gameObject;
		}
		Transform child = holder.transform.Find(name);
		return child != null ? child.gameObject : EngineHost.CreateChild(holder, name);
	}

	/// <summary>Ties "Type.method" (or "Type.method(argument)") to the tapped object's Button or Toggle, as a persistent listener.</summary>
	static void Tie(GameObject go, GameObject tapped, string call)
	{
		int paren = call.IndexOf('(');
		string head = paren < 0 ? call : call.Substring(0, paren), arg = paren < 0 ? null : call.Substring(paren + 1, call.Length - paren - 2).Trim('"');
		int dot = head.LastIndexOf('.');
		Type t = Kit.Type(head.Substring(0, dot));
		Component target = t == null ? null : tapped.GetComponentsInParent<Component>(true).FirstOrDefault(t.IsInstanceOfType) ?? go.GetComponentInChildren(t, true);
		MethodInfo m = target?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(x => x.Name == head.Substring(dot + 1) && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
		if (m == null)
		{
			Console.WriteLine("[start] panel " + go.name + " has no handler " + call);
			return;
		}
		Type p = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
		Toggle toggle = tapped.GetComponent<Toggle>() ?? (p == typeof(bool) && arg == null ? tapped.AddComponent<Toggle>() : null);
		UnityEventBase e = toggle != null ? toggle.onValueChanged : (UnityEventBase)(tapped.GetComponent<Button>() ?? tapped.AddComponent<Button>()).onClick;
		Delegate d = Delegate.CreateDelegate(p == null ? typeof(UnityAction) : typeof(UnityAction<>).MakeGenericType(p), target, m);
		if (p == null) UnityEditor.Events.UnityEventTools.AddVoidPersistentListener(e, (UnityAction)d);
		else if (p == typeof(bool) && arg == null) UnityEditor.Events.UnityEventTools.AddPersistentListener(toggle.onValueChanged, (UnityAction<bool>)d);
		else if (p == typeof(int)) UnityEditor.Events.UnityEventTools.AddIntPersistentListener(e, (UnityAction<int>)d, int.Parse(arg));
		else if (p == typeof(float)) UnityEditor.Events.UnityEventTools.AddFloatPersistentListener(e, (UnityAction<float>)d, float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
		else if (p == typeof(bool)) UnityEditor.Events.UnityEventTools.AddBoolPersistentListener(e, (UnityAction<bool>)d, bool.Parse(arg));
		else if (p == typeof(string)) UnityEditor.Events.UnityEventTools.AddStringPersistentListener(e, (UnityAction<string>)d, arg);
		else
		{
			// an engine object: the tapped object itself, or its component of that type
			object self = p == typeof(GameObject) ? tapped : tapped.GetComponent(p);
			typeof(UnityEditor.Events.UnityEventTools).GetMethod("AddObjectPersistentListener").MakeGenericMethod(p).Invoke(null, new[] { e, d, self });
		}
	}
}
