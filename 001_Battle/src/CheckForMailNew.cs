/*
 * Polls the server for the player's mail while the game runs. Start calls UpdateTime at once and
 * then every 60 seconds. UpdateTime skips the call until base data, the user and the main
 * controller exist and the mail function is open. toSeverAction also limits requests to one per 61
 * seconds of server time. Replies go to DataPort.mail, flagged as login data only for the first
 * accepted reply.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CheckForMailNew : MonoBehaviour
{
	public static CheckForMailNew instance;

	private int toJavaTime;

	private bool isLoginData = true;

	private void Awake()
	{
		CheckForMailNew.instance = this;
	}

	private void Start()
	{
		this.UpdateTime();
		base.InvokeRepeating("UpdateTime", 0f, 60f);
	}

	private void UpdateTime()
	{
		if (DataPort.BaseInit == null || DataPort.user == null || MainController.instance == null)
		{
			return;
		}
		if (!OpenFunc.IsOpen(BtnFuncCellType.y邮件))
		{
			return;
		}
		this.toSeverAction();
	}

	private void toSeverAction()
	{
		if (Singleton.Instance.curServerTime - this.toJavaTime < 61)
		{
			return;
		}
		this.toJavaTime = Singleton.Instance.curServerTime;
		JsonData jsonData = new JsonData();
		SocketController.api("Mail.MyMails", jsonData, new Action<JsonData>(this.cbSever), true);
	}

	private void cbSever(JsonData p)
	{
		if (p != null && p.Keys.Contains("list"))
		{
			DataPort.mail.CheckForMail(p["list"], this.isLoginData);
			this.isLoginData = false;
		}
	}

	private void OnDestroy()
	{
		this.isLoginData = true;
		CheckForMailNew.instance = null;
		base.CancelInvoke();
	}

	public static void AddCompAction()
	{
		if (CheckForMailNew.instance)
		{
			return;
		}
		Singleton.Instance.gameObject.AddComponent<CheckForMailNew>();
	}
}
