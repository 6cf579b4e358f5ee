/*
 * Carries the gem list and confirm callback; Destroy empties and drops the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class TipStoneConfirmVo  {
	public List<User_gem>gemData;
	public Action OnConfirm;
	public TipStoneConfirmVo () {
	
	}
	public void Destroy(){
		gemData.Clear();
		gemData = null;
	}
}
