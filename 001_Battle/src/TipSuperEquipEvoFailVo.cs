/*
 * Artifact id and comma-separated refunded items shown after a failed upgrade.
 */
using UnityEngine;

public class TipSuperEquipEvoFailVo {
	public int aid;
    public string itemback;
	public TipSuperEquipEvoFailVo () {

	}
}
