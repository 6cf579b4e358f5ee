/*
 * Switches a character between its initial look and an alternate one, choosing between Spine and
 * sprite modes by whether skeletonRenderer is assigned. In sprite mode, Awake caches the original
 * sprites and hides the effect objects. ChangeSkin then loads replacement sprites from a bundle
 * and shows the effects, and RevertSkin restores both. In Spine mode, ChangeSkin lays the
 * alternate skin's attachments over the initial skin, and RevertSkin reapplies the initial skin
 * alone.
 */
using UnityEngine;
using System.Collections.Generic;

using Spine;
using Spine.Unity;
//我们的人物选择调用此脚本
public class PersonChangeDress : MonoBehaviour {

	//换肤为spine时
	[SerializeField]
	SkeletonRenderer skeletonRenderer;			//编辑器指定换装脚本和附加改变的骨骼动画给它  unity 5.3.7f1
	//换肤为sprite时
    [SerializeField]
    public SpriteRenderer[] spriteRenderer;
	[SerializeField]
	public GameObject[] objEffect;
	List<Sprite> spriteCache;

    Dictionary<string,Attachment> attachmentD;

	//人物刚创建，就请求此脚本，获取换肤的列表

	string changeSkinStr = "Exclusive";

	string initSkinStr = "EdwardElric_3";

	/// <summary>
	/// Set this before ChangeSkin or RevertSkin, since both use it as the base skin.
	/// </summary>
	public string InitSkinStr{ set{ initSkinStr = value; } }

    public void Awake(){
		// In Spine mode spriteCache stays null, so the sprite methods are only usable in sprite
		// mode.
		if(skeletonRenderer != null) return;
		spriteCache = new List<Sprite>();
		int i = 0,l = spriteRenderer.Length;
		for (; i < l; i++){
			spriteCache.Add(spriteRenderer[i]!=null ? spriteRenderer[i].sprite : null);
		}
		l = objEffect.Length;
		for (i = 0; i < l; i++){
			if(objEffect[i]!=null){
				objEffect[i].SetActive(false);
			}
		}
    }
    
    public void ChangeSkin(){
		if(skeletonRenderer != null)
			ChangeSkinSpine();
		else
			ChangeSkinSprite();
	}

	public void RevertSkin(){
		if(skeletonRenderer != null)
			RevertSkinSpine();
		else
			RevertSkinSprite();
	}

//方式二  换肤时 ，一种部位的换肤做成一个皮肤，然后直接替换皮肤
    //change
    void ChangeSkinSpine()
    {
        if (skeletonRenderer == null) return;

        skeletonRenderer.skeleton.SetSkin(changeSkinStr);
        skeletonRenderer.skeleton.SetSlotsToSetupPose();

        int i,count = skeletonRenderer.skeleton.Slots.Count;
        string skotName = string.Empty;
        // The alternate skin's attachments are captured only on the first call, keyed by slot
        // name. Slots without an attachment are skipped, so they keep the initial skin's
        // attachment.
        if (attachmentD == null)
        {

            attachmentD = new Dictionary<string, Attachment>();
            for (i = 0; i < count; i++)
            {
                skotName = skeletonRenderer.skeleton.Slots.Items[i].Data.Name;
                if(skeletonRenderer.skeleton.Slots.Items[i].Attachment!=null){
                	attachmentD.Add(skotName, skeletonRenderer.skeleton.Slots.Items[i].Attachment);
                }
            }
        }

        // Resetting to the initial skin and then overriding the captured slots gives the initial
        // skin with the alternate parts on top.
        skeletonRenderer.skeleton.SetSkin(initSkinStr);
        skeletonRenderer.skeleton.SetSlotsToSetupPose();

        foreach (string key in attachmentD.Keys)
        {
            skeletonRenderer.skeleton.FindSlot(key).Attachment = attachmentD[key];
        }

    }

    void RevertSkinSpine(){
		if(skeletonRenderer == null) return;
		skeletonRenderer.skeleton.SetSkin(initSkinStr);
		skeletonRenderer.skeleton.SetSlotsToSetupPose();
	}

    //换肤为sprite配置
    void ChangeSkinSprite(){
        // The sprites are assigned only once the bundle has loaded. Each is looked up by its
        // renderer's GameObject name.
        AppLoad.LoadAsset( "icon/dresshero" , "PersonChangeDress", delegate () {
			int i=0,l = spriteRenderer.Length;
			for (; i < l; i++){
				if(spriteRenderer[i]!=null){
					spriteRenderer[i].sprite =  LoadManager.GetBundleAsset<Sprite>( "icon/dresshero" , spriteRenderer[i].name);
				}
			}
			l = objEffect.Length;
			for (i = 0; i < l; i++){
				if(objEffect[i]!=null){
					objEffect[i].SetActive(true);
				}
			}
		});
	}

    void RevertSkinSprite()
    {
		int i=0,l = spriteRenderer.Length;
		for (; i < l; i++){
			if(spriteRenderer[i]!=null){
				// Indices line up with spriteRenderer because Awake cached one entry per element,
				// including nulls.
				spriteRenderer[i].sprite = spriteCache[i];
			}
		}

		l = objEffect.Length;
		for (i = 0; i < l; i++){
			if(objEffect[i]!=null){
				objEffect[i].SetActive(false);
			}
		}
	}

    void AttachmentBody(string urlDress, string slotName, string dressDCache, SkeletonDataAsset _skeletonDataSource)
    {
        if (skeletonRenderer == null) return;
        // For example, urlDress "a" and slotName "hat" give "a/hat/hat".
        string attachmentPath = urlDress + "/" + slotName + "/" + slotName;
        skeletonRenderer.skeleton.FindSlot(slotName).Attachment = SpineAttachment.GetAttachment(attachmentPath, _skeletonDataSource);
    }

}
