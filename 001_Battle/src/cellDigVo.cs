/*
 * Holds one dig cell's display flags, background sprite, texts and enemy record; its strings
 * default to empty.
 */
using UnityEngine;



public class cellDigVo
{

	public bool isDigBG;
	public bool isNoDigBG;
	public bool isStatus;
	public bool isBg;
	public Sprite BG;

	public string txt1 = string.Empty;
	public string cellShow = string.Empty;
	public bool isTxt1;
	public bool isTxt2;
	public bool isDigPlay;
	public bool isTip;
	public Base_enemy enemy = new Base_enemy();

	public cellDigVo()
	{

	}
}
