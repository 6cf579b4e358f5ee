/*
 * Carries the shortfall lines, their prices (same index) and the action to run on confirmation
 * from RaidsItem to RaidsTip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class RaidsTipVO {
	public List<string> info;
	public List<int> money;
	public Action cb;

	public RaidsTipVO(List<string> _info, List<int> _money, Action _cb){
		this.info  = _info;
		this.money = _money;
		this.cb    = _cb;
	}
}
