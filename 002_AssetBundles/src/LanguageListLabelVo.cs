/*
 * Serializable label entry holding name, key, sort value and visibility.
 */
using System;
using UnityEngine;

[Serializable]
public class LanguageListLabelVo
{
	public String name;
	public String key;
	public Boolean isShow = true;
	public int sort;
}
