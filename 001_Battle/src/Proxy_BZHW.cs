/*
 * Builds a Model_BZHW from path, registers it, and after loading applies vo, plays playOut and,
 * 0.15 seconds later, publishes it in the static modelSingel.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using System.Security.Cryptography;
using UnityEngine;

public class Proxy_BZHW : LAppModelProxy
{	
	public static Model_BZHW modelSingel;
	public Proxy_BZHW() {
	}

	protected override void Start()
	{
		// An empty path skips both loading and registration.
		if (path == string.Empty)
			return;

		model = new Model_BZHW(this);
		LAppLive2DManager.Instance.AddModel(this);

		string filename = FileManager.getFilename(path);
		filename = filename.Replace(".json", string.Empty);
		string dirname = FileManager.getDirName(path);
		// Drops the final character of the directory name before loading.
		dirname = dirname.Remove(dirname.Length - 1, 1);

		Debug.Log("Load " + dirname + "  filename:" + filename);
		model.LoadFromStreamingAssets(dirname, filename, loadComp);
	}

	protected override void loadComp()
	{
		model.setData(vo);
		(model as Model_BZHW).playOut();
		Invoke("setDataComp", 0.15f);
	}

	void setDataComp() {
		// Being static, this holds whichever proxy finished last.
		modelSingel = model as Model_BZHW;
	}

	protected override void OnDestroy()
	{
		// Cancelling first keeps a pending call from setting modelSingel again after it is
		// cleared.
		CancelInvoke("setDataComp");
		modelSingel = null;
		base.OnDestroy();
	}
}
