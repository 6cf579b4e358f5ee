/*
 * Runs a material-combining panel for two display types, SoulStone and Bible. The player fills the
 * top slots through the material picker. resert then copies materialDataList into those slots and
 * looks up a Base_composite recipe from the first material's color. The bComposite setter redraws
 * the cost, gold and rate labels and chooses which slots show. chkConRight decides whether
 * combining is allowed, and composite sends the selected pet ids to the server and plays the
 * effect before clearing. Init must run first to set type, and FurnaceSys.isOperating together
 * with the coroutine field blocks a second request while one is pending or animating.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class CompositeInterface : MonoBehaviour
{
    /// <summary>
    /// Material picker that fills the selection and hands control back to this panel through a
    /// callback.
    /// </summary>
    [SerializeField] MaterialInterface interface_material;
    [SerializeField] ItemLayer result;
    [SerializeField] Text resultTxt;
    /// <summary>
    /// Slot cells and their hint labels are paired by index, so topMaterialTextList needs at least
    /// as many entries as topMaterialList.
    /// </summary>
    [SerializeField] List<ItemLayer> topMaterialList;
    [SerializeField] List<Text> topMaterialTextList;

    [SerializeField] Button btn_rule;
    [SerializeField] Rule rule;

    [SerializeField] Button btn_oneKeyAdd;
    [SerializeField] Button btn_composite;
    [SerializeField] Image compositeImg;



    [SerializeField] Sprite greySprite;
    EnumType.DisplayType type;
    /// <summary>
    /// Selected materials in slot order. The bComposite setter reads its Count, so the list must be
    /// updated before bComposite is assigned.
    /// </summary>
    List<ItemData> materialDataList = new List<ItemData>();
    /// <summary>
    /// With isSameType false the old selection and recipe are discarded; with the default true the
    /// current list is kept and redrawn.
    /// </summary>
    void resert(bool isSameType = true)
    {
        resertParticle();
        int i, _num;

        result.Data = null;

        if (!isSameType)
        {
            bComposite = null;
            materialDataList = new List<ItemData>();

        }
        result.SetTip(false, true);

        _num = topMaterialList.Count;
        int _data = materialDataList.Count;
        // Slots up to the material count show materials and the rest are emptied; with 4 slots and
        // 2 materials, slots 0 and 1 are filled and slots 2 and 3 are cleared.
        for (i = 0; i < _num; i++)
        {
            if (i >= _data)
            {
                topMaterialList[i].Data = null;
            }
            else
            {
                topMaterialList[i].Data = materialDataList[i];
            }
            topMaterialList[i].HiddenTxtAmount();
            topMaterialList[i].SetTip(false, true);
            // Reassigned on every redraw so any slot, filled or empty, opens the picker.
            topMaterialList[i].delegateOnClick = Click;
        }

        // The recipe is chosen by a quality argument of 0 for SoulStone or 1 for Bible plus the
        // first material's color; any other type leaves no recipe, which disables combining.
        if (_data > 0)
        {
            bComposite = null;
            if (type == EnumType.DisplayType.SoulStone)
            {
                bComposite = DataPort.composite.getBaseByQualityAndType(0, materialDataList[0].color);
            }
            else if (type == EnumType.DisplayType.Bible)
            {
                bComposite = DataPort.composite.getBaseByQualityAndType(1, materialDataList[0].color);

            }
        }
        else
        {
            bComposite = null;
        }

        // Listeners are removed before adding, so repeated resert calls never stack duplicate
        // handlers on the same button.
        btn_rule.onClick.RemoveAllListeners();
        btn_rule.onClick.AddListener(showRule);

        btn_oneKeyAdd.onClick.RemoveAllListeners();
        btn_oneKeyAdd.onClick.AddListener(oneKeyAdd);

        btn_composite.onClick.RemoveAllListeners();
        btn_composite.onClick.AddListener(composite);

        chkConRight();
    }


    [SerializeField] Animator animPart1;
    [SerializeField] GameObject objPart1;

    /// <summary>
    /// Rewinds the effect animation to its start and makes each slot's grandparent container
    /// visible again.
    /// </summary>
    void resertParticle()
    {
        animPart1.Play("Base Layer.fx_play", 0, 0);
        for (int i = 0; i < topMaterialList.Count; i++)
        {
            if (!topMaterialList[i].transform.parent.parent.gameObject.activeSelf)
            {
                topMaterialList[i].transform.parent.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Waits for whichever is longer, the animator's first clip or the particle system's duration;
    /// a 1.5 s clip with a 2 s particle waits 2 s. ac is invoked only afterwards, so the success
    /// cleanup runs after the effect.
    /// </summary>
    System.Collections.IEnumerator PlayComposite(System.Action ac)
    {
        objPart1.gameObject.SetActive(true);
        animPart1.enabled = true;
        animPart1.Play("Base Layer.fx_play", 0, 0);
        float at = animPart1.runtimeAnimatorController.animationClips[0].length;
        float pt = objPart1.GetComponent<ParticleSystem>().duration;
        yield return new WaitForSeconds(at > pt ? at : pt);
        animPart1.enabled = false;
        objPart1.gameObject.SetActive(false);
        resertParticle();
        animPart1.enabled = false;
        ac();

    }

    /// <summary>
    /// Combining is allowed only when a recipe exists, the type is SoulStone or Bible, the material
    /// count equals the recipe's materialNum and the user has at least need_gold; a recipe needing
    /// 4 with 3 selected returns false. With isShowTip true a passing check leaves the result cell
    /// untouched, which lets composite use it as a pure test. A failing check always clears the
    /// result and shows resultTxt.
    /// </summary>
    bool chkConRight(bool isShowTip = false)
    {
        bool isEnable = true;



        if (bComposite != null)
        {
            if (type == EnumType.DisplayType.SoulStone)
            {
                if (materialDataList.Count != bComposite.materialNum)
                {
                    isEnable = false;
                }
            }
            else if (type == EnumType.DisplayType.Bible)
            {
                if (materialDataList.Count != bComposite.materialNum)
                {
                    isEnable = false;
                }
            }
            else
            {
                isEnable = false;
            }

            if (bComposite.need_gold > DataPort.user.data.gold)
            {
                isEnable = false;
            }
        }
        else
        {
            isEnable = false;
        }

        if (!isShowTip && isEnable)
        {
            // A placeholder item fills the result cell so it appears occupied while resultTxt is
            // hidden.
            ItemData _itemData = new ItemData();
            if (type == EnumType.DisplayType.SoulStone)
            {
            }
            else if (type == EnumType.DisplayType.Bible)
            {

            }
            result.Data = _itemData;
            if (resultTxt.gameObject.activeSelf)
            {
                resultTxt.gameObject.SetActive(false);
            }

        }
        else if (!isEnable)
        {
            result.Data = null;
            if (!resultTxt.gameObject.activeSelf)
            {
                resultTxt.gameObject.SetActive(true);
            }

        }

        return isEnable;

    }


    Coroutine coroutine;
    void composite()
    {
        // Guards run in order: another operation pending, an effect still playing, then the
        // recipe, count and gold check.
        if (FurnaceSys.isOperating == true)
        {
            return;
        }

        if (coroutine != null)
        {
            return;
        }

        if (!chkConRight(true))
        {
            return;
        }

        // The server receives the type as "0" or "1", matching the quality argument used for the
        // recipe lookup in resert.
        int _type = -1;

        if (type == EnumType.DisplayType.SoulStone)
        {
            _type = 0;
        }
        else if (type == EnumType.DisplayType.Bible)
        {
            _type = 1;
        }
        else
        {
            return;
        }


        int i;
        List<string> _list = new List<string>();
        // For SoulStone each material's originData is read as a User_pet and its id collected,
        // giving a comma-joined string such as "12,15,20".
        for (i = 0; i < materialDataList.Count; i++)
        {
            if (type == EnumType.DisplayType.SoulStone)
            {
                User_pet _userPet;
                _userPet = materialDataList[i].originData as User_pet;
                _list.Add(_userPet.id.ToString());
            }
            else if (type == EnumType.DisplayType.Bible)
            {

            }
        }
        // Set before the request so repeated taps are ignored; every branch of the response
        // callback clears it again.
        FurnaceSys.isOperating = true;
        DataPort.composite.Composite(_type.ToString(), string.Join(",", _list.ToArray()), (j) =>
        {
            Debug.Log(" j.ToJson():"+ j.ToJson());
            if (j.Keys.Contains("Tips"))
            {

            }
            // Only a reason of 1 together with an addWards key plays the effect. A reason of 1
            // without that key clears the slots at once, and any other reply clears them and stops
            // a running effect.
            if (j.Keys.Contains("reason") && int.Parse(j["reason"].ToString()) == 1)
            {
                if (j.Keys.Contains("addWards"))
                {
                    // 合成成功播放动画
                    System.Action ac = () =>
                    {
                        resertTop();
                        result.Data = null;
                        if (!resultTxt.gameObject.activeSelf)
                        {
                            resultTxt.gameObject.SetActive(true);
                        }
                        // When rewards arrive, the lock is released here, after the animation ends, because on
                        // success coroutine is set before this runs.
                        if (coroutine != null)
                        {
                            StopCoroutine(coroutine);
                            coroutine = null;

                            FurnaceSys.isOperating = false;
                            chkConRight();

                        }
                    };
                    // Stored so the guard in composite blocks new requests until the effect
                    // finishes and ac clears it.
                    coroutine = StartCoroutine(PlayComposite(ac));

                }
                else
                {
                    resertTop();
                    FurnaceSys.isOperating = false;
                    chkConRight();
                }

            }
            else
            {
                resertTop();
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                    coroutine = null;

                }
                FurnaceSys.isOperating = false;
                chkConRight();
            }

        });
    }

    void showRule()
    {
        Debug.Log("showRule");
        if (type == EnumType.DisplayType.SoulStone)
        {


        }
        if (type == EnumType.DisplayType.Bible)
        {

        }
    }
    /// <summary>
    /// The callback calls resert with the default true, so the same list instance is kept and
    /// whatever it holds at that moment is redrawn.
    /// </summary>
    void oneKeyAdd()
    {
        interface_material.OneKeyAddMaterial(type, materialDataList, () =>
         {
             resert();
         });
    }


    /// <summary>
    /// Must be called before the panel is used, since every branch keys on type.
    /// </summary>
    public void Init(EnumType.DisplayType _type)
    {
        type = _type;

        resert(false);
    }

    /// <summary>
    /// Empties the slots and starts a fresh selection. Clearing bComposite first does no harm
    /// because the null branch of its setter does not read the list.
    /// </summary>
    void resertTop()
    {

        int _num = topMaterialList.Count;
        for (int i = 0; i < _num; i++)
        {
            topMaterialList[i].Data = null;
        }

        bComposite = null;
        materialDataList = new List<ItemData>();
    }


    /// <summary>
    /// Hides the object three levels above the result cell while the picker is open, and restores
    /// it in the picker's callback after redrawing.
    /// </summary>
    void Click(ItemCell item)
    {
        if (type == EnumType.DisplayType.Bible || type == EnumType.DisplayType.SoulStone)
        {
            result.transform.parent.parent.parent.gameObject.SetActive(false);

            interface_material.gameObject.SetActive(true);


            interface_material.displayTypeList(type, materialDataList, () =>
            {
                resert();
                result.transform.parent.parent.parent.gameObject.SetActive(true);

            });
        }
    }

    [SerializeField] Text txt_cost;
    [SerializeField] Text txt_gold;
    [SerializeField] Text txt_suc;

    Base_composite _bComposite;

    /// <summary>
    /// Assigning this redraws the cost, gold and rate labels and the slot visibility from the
    /// current materialDataList.
    /// </summary>
    Base_composite bComposite
    {
        get
        {
            return _bComposite;
        }
        set
        {
            _bComposite = value;
            if (_bComposite == null)
            {
                // With no recipe the cost shows against a fixed 4, gold and rate read 0, and every
                // slot and hint text is shown.
                txt_cost.text = "0/" + 4;
                txt_gold.text =  "0";
                txt_suc.text = "0";
                for(int _index = 0; _index < topMaterialList.Count; _index++)
                {
                    topMaterialList[_index].gameObject.SetActive(true);
                    topMaterialTextList[_index].gameObject.SetActive(true);
                }

            }
            else
            {
                // Rich-text tags color the count green when it matches materialNum. Otherwise the
                // count is red and the target green, so 2 of 4 shows a red 2 over a green 4.
                if (materialDataList.Count == _bComposite.materialNum)
                {
                    txt_cost.text = "<color='#5DFF00FF'>" + materialDataList.Count + "/" + _bComposite.materialNum + "</color>";
                }
                else
                {
                    txt_cost.text = "<color='#FF0000FF'>" + materialDataList.Count + "</color>/" + "<color='#5DFF00FF'>" + _bComposite.materialNum + "</color>";
                }
                txt_gold.text = _bComposite.need_gold.ToString();

                txt_suc.text = _bComposite.rate.ToString();
                // Slots past materialNum are hidden, and within range the hint text shows only on
                // empty slots. With materialNum 3, 4 slots and 1 material, slot 0 has no hint,
                // slots 1 and 2 show hints, and slot 3 is hidden.
                for(int _index = 0; _index < topMaterialList.Count; _index++)
                {
                    if(_index < _bComposite.materialNum)
                    {
                        topMaterialList[_index].gameObject.SetActive(true);
                        if(_index < materialDataList.Count)
                        {
                            topMaterialTextList[_index].gameObject.SetActive(false);
                        }
                        else
                        {
                            topMaterialTextList[_index].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        topMaterialList[_index].gameObject.SetActive(false);
                        topMaterialTextList[_index].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
