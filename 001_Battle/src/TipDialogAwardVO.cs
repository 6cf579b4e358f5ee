/*
 * Carries the title, info, award list string and close callback for the award dialog.
 */
using System;

public class TipDialogAwardVO
{
	public string strTitle = "";

	public string txtInfo = "";

	public string award;

	public string info;

	public Action<TipDialogAwardVO> callBack;
}
