/*
 * Plays a reward presentation for one of four artifact kinds. Show loads the prefab asynchronously
 * from the "town/ui" bundle, hides WeakTip, parents it under the front canvas and picks the sprite
 * and title texture by index. Closing destroys the effect, spawns a flying icon scaled to 1.8, and
 * after 0.5 s shrinks it to 0.7 while moving it toward the "BtnEquip_Click" point over 1.5 s, then
 * destroys the whole object 0.2 s later. The static instance blocks a second Show while one is
 * alive, and OnDestroy clears it and shows WeakTip again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;

public class TipSuperEquip : MonoBehaviour {


	[SerializeField]  Image closeBG;

	[SerializeField] GameObject eggFxRES;
	[SerializeField] GameObject eggFxCont;

	[SerializeField] GameObject eggTweenRES;
	[SerializeField] Transform eggTweenCont;
	[SerializeField] Sprite[] spartArr;
	[SerializeField] Texture[] titleArr;

	GameObject eggFX;
	GameObject eggTween;

	Vector2 pointTo;

	static TipSuperEquip instance = null;
	public int currid;

	void Awake () {
		instance = this;

		if (eggFX == null){
			eggFX = GameObject.Instantiate(eggFxRES);
		}

	}
	void Start () {


	}

	/// <summary>
	/// Maps the type to an index into spartArr and titleArr, e.g. mis神器3 gives 2; any other type
	/// falls back to 1, the same as mis神器2.
	/// </summary>
	void setData(BtnFuncCellType imgid ){

		currid = 1;
		if      (imgid == BtnFuncCellType.mis神器)currid = 0;
		else if (imgid == BtnFuncCellType.mis神器2)currid = 1;
		else if (imgid == BtnFuncCellType.mis神器3)currid = 2;
		else if (imgid == BtnFuncCellType.mis神器4)currid = 3;

		if(eggFX){
			eggFX.transform.SetParent(eggFxCont.transform,false);
			eggFX.transform.localPosition = new Vector3(0,0,0);
			eggFX.transform.localScale= new Vector3(71,71,22);
			Func.SetGameObjectLayer(eggFX,12);
			Transform spriteCont = eggFX.transform.Find("Icon/Icon1/IconCont") ;
			if(spriteCont!=null)spriteCont.GetComponent<SpriteRenderer>().sprite = spartArr[currid];
			Transform textMat = eggFX.transform.Find("神器");
			if(textMat!=null)textMat.GetComponent<Renderer>().material.mainTexture = titleArr[currid];
		}
	}

	public void onClickClose(){
		// Repeated close clicks are ignored once the flying icon exists.
		if(eggTween) return;

		Destroy(eggFX.gameObject);


		eggTween = GameObject.Instantiate(eggTweenRES);
		eggTween.transform.localPosition = new Vector3(0,0,0);

		Image spriteCont = eggTween.GetComponent<Image>() ;
		if(spriteCont!=null)spriteCont.sprite = spartArr[currid];


		eggTween.transform.SetParent(eggTweenCont,false);
		Func.SetGameObjectLayer(eggTween,12);



		RectTransform tweenTran = eggTweenCont.GetComponent<RectTransform>();
		pointTo = MainPoints.instances.getPoint("BtnEquip_Click");
		print(pointTo);

		eggTweenCont.localScale=new Vector3(1.8f,1.8f,1);
		// tweenTo is invoked by name after half a second, so renaming it breaks the animation.
		Invoke("tweenTo",0.5f);



	}

	void tweenTo(){

		RectTransform tweenTran = eggTweenCont.GetComponent<RectTransform>();
		tweenTran.DOScale(new Vector3(0.7f,0.7f,1),1.5f);

		// The move eases with OutCubic and shares its 1.5 s duration with the scale tween, so both
		// end together.
		tweenTran.DOLocalMove(pointTo,1.5f).SetEase(Ease.OutCubic).OnComplete(()=>{

			moveToEnd();
		});
	}

	void moveToEnd(){
		Invoke("remove",0.2f);
	}

	void remove(){

		GameObject.Destroy(this.gameObject);
	}


	void OnDestroy() {
		instance = null;
		if(WeakTip.instances){
			WeakTip.instances.setVisible(true);
		}
	}



	public static void Show (BtnFuncCellType type) {


		string url = "TipSuperEquip";

		AppLoad.LoadAsset("town/ui",url,()=>{
			// Checked inside the load callback, so a Show issued while a tip is already open
			// creates nothing.
			if(instance)return;
			if(WeakTip.instances){
				WeakTip.instances.setVisible(false);
			}

			GameObject Res = LoadManager.GetBundleAsset<GameObject>("town/ui",url);
			Res = GameObject.Instantiate(Res);
			TipSuperEquip takeAwardBoxEgg = Res.GetComponent<TipSuperEquip> ();
			takeAwardBoxEgg.setData(type);
			Res.transform.SetParent(UIController.instance.canvasFront.transform,false);
		});

	}
}
