/*
 * Shows egg game rewards from a comma-separated item string in a quality-sorted CellItemList, and
 * plays the first clip in sounds when the view is shown.
 */
using UnityEngine;
using M.Common;

public class TipEggGameAwardsController : UIViewController<string> {

	[SerializeField] private CellItemList listCells;
    [SerializeField] private RectTransform rectTrans;
	[SerializeField] private AudioClip[] sounds;

	protected override void OnBeforeShow ()
	{
		SoundManager.I.PlayKeySound2D(sounds[0]);
		base.OnBeforeShow ();
	}
	
	public override void UpdateUI ()
	{
		base.UpdateUI ();

        //适应列表内容长度
	    int datacount = Data.Split(new char[]{','}).Length;

        listCells.isSortQuality = true;

	    // Short lists shrink the panel to 110 units per item and pin it by its left edge, so 3
	    // items give a width of 330. Longer lists keep the size set in the prefab.
	    if (datacount <= 5)
	    {
            rectTrans.pivot = new Vector2(0,0.5f);
            rectTrans.SetWdith(110 * datacount);
            rectTrans.rectTransform().SetAnchorPositionX(0);
            listCells.rectTransform().SetWdith(110 * datacount);
	    }
        
            
        listCells.setData(Data, ',',true,true,true);
	}
}
