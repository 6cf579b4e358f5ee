/*
 * Entry view for forging: fills the compose panel on entry, opens the forge explanation and closes
 * the forge UI.
 */
using UnityEngine;

public class ForgeNewController : MonoBehaviour
{
	[SerializeField]
	private ForgeComposeNewController forgeComposeNewController;
	public void OnBeforeEnterState()
	{
		forgeComposeNewController.SetData();
	}
	//锻造说明
	public void OnClickRuleButton()
	{
		DataPort.tip.ViewExplain(0);
	}
	public void OnClickClose()
	{
		MainController.CloseUI("Forge", false);
	}
}
