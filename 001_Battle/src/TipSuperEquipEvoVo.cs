/*
 * Input for the upgrade screen; the artifact is looked up by aid on first read and cached until
 * Destroy.
 */
using System;

public class TipSuperEquipEvoVo {
	public int aid;
	User_artifact _ua;
	public User_artifact ua
	{
		get{
			// A failed lookup leaves _ua null, so the search repeats on the next read.
			if(_ua == null)
			{
				_ua = DataPort.artifact.queueNotSort.Find((d) => {
					return d.BaseArtifact.id == aid;
				});
			}
			return _ua;
		}
	}
	public Action OnClickEvoBtn;
	public void Destroy()
	{
		_ua = null;
		OnClickEvoBtn = null;
	}
}
