/*
 * String constants that name icon categories. BUNDLE_DIR ends in a slash, so concatenating it with
 * a category gives a path such as "icon/equip".
 */
using UnityEngine;

public class IconName
{
	public const string BUNDLE_DIR	= "icon/";
	public const string EQUIP	= "equip";
	public const string HEAD	= "head";
	public const string HERO	= "hero";
	public const string ITEM	= "item";
	public const string SKILL	= "skill";
	public const string MONEY 	= "money";
	public const string FARM	= "farm";
	public const string DRESS	= "dress";
	public const string DRESSHERO	= "dresshero";
	public const string RIDE	= "ride";
	public const string DRESSROLE	= "dressrole";
	public const string TITLE	= "title";
	public const string GEM		= "gem";
	public const string RUNE	= "rune";
	public const string GUILD_ICON	= "guild";
	public const string SCIENCE	= "science";
	public const string ARTIFACT	= "artifact";
	public const string EGG	= "egg";
	public const string EQUIPPET = "equippet";
}
