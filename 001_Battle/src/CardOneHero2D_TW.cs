/*
 * Shows two reward results side by side. Each is a CommonCell with a quality-coloured name, a
 * quality effect for pets, and a progress slider for pets and pieces. setData creates the two
 * cells once, resets both effects, copies each CardPlayVO_TW into its side and hands pets and
 * pieces to setSlide. setSlide derives the slider values from the stone count and the amount
 * needed, using getGrow to read the piece cost of the next growth level from base_grow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardOneHero2D_TW : MonoBehaviour
{
    [SerializeField]
    private Transform itemContL;
    [SerializeField]
    private Transform itemContR;
    [SerializeField]
    private StoneSlide slideL;
    [SerializeField]
    private StoneSlide slideR;
    [SerializeField]
    private Text txtNameL;
    [SerializeField]
    private Text txtNameR;
    [SerializeField]
    private CardSetQualityCont_TW effL;
    [SerializeField]
    private CardSetQualityCont_TW effR;
    private CommonCell cellL;
    private CommonCell cellR;
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// The effect containers are hidden while this view is disabled and shown again when it is
    /// enabled.
    /// </summary>
    private void OnDisable()
    {
        effL.gameObject.SetActive(false);
        effR.gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        effL.gameObject.SetActive(true);
        effR.gameObject.SetActive(true);
    }
    public void setData(CardPlayVO_TW voL, CardPlayVO_TW voR, List<CardPlayVO_TW> _itemVOs)
    {
        if (cellL == null)
        {
            cellL = CommonCell.Create(itemContL);
            cellL.onPointerDown = p => { };
        }
        if (cellR == null)
        {
            cellR = CommonCell.Create(itemContR);
            cellR.onPointerDown = p => { };
        }
        // Called without a quality, which hides any effect created for a previous result before
        // the new one is set.
        effL.setData();
        effR.setData();
        if (voL.isPet)
        {
            // Pets hide stars and count by changing the cell data held by the VO.
            voL.cellData.isHideStar = true;
            voL.cellData.hideNum = true;
            effL.setData(voL.cellData.quality);
        }
        if (voR.isPet)
        {
            voR.cellData.isHideStar = true;
            voR.cellData.hideNum = true;
            effR.setData(voR.cellData.quality);
        }
        cellL.setStar(false);
        cellR.setStar(false);

        cellL.Data = voL.cellData;
        cellR.Data = voR.cellData;
        // The name is wrapped in a rich-text colour tag whose hex value is BaseIDSet.COLOR indexed
        // by quality.
        txtNameL.text = "<color=#" + BaseIDSet.COLOR[cellL.Data.quality] + ">" + voL.cellData.name + "</color>";
        txtNameR.text = "<color=#" + BaseIDSet.COLOR[cellR.Data.quality] + ">" + voR.cellData.name + "</color>";
        if (voL.isPet || voL.isPF)
        {
            slideL.gameObject.SetActive(true);
            setSlide(slideL, voL, _itemVOs);
        }
        else
        {
            slideL.gameObject.SetActive(false);
        }
        if (voR.isPet || voR.isPF)
        {
            slideR.gameObject.SetActive(true);
            setSlide(slideR, voR, _itemVOs);
        }
        else
        {
            slideR.gameObject.SetActive(false);
        }
    }
    private void setSlide(StoneSlide _slide, CardPlayVO_TW _vo, List<CardPlayVO_TW> _list)
    {
        // A newly gained pet shows the new-pet slider state with no progress values.
        if (_vo.isPet && _vo.isNewPet)
        {
            _slide.setDataNew();
            return;
        }
        if (_vo.isPet || _vo.isPF)
        {
            int needPieceAmount = 0;
            int cellAmount = 0;
            // Pieces not marked isHeroPF use the base pet's need; pets and hero pieces use the
            // piece cost of the next growth level.
            if (!_vo.isPet && !_vo.isHeroPF)
            {
                needPieceAmount = _vo.pet.BasePet.need;
            }
            else
            {
                needPieceAmount = System.Convert.ToInt32(getGrow(_vo.pet));
            }
            float newProgress = 0;
            if (_vo.isPF)
            {
                cellAmount = _vo.cellData.num;
            }
            else
            {
                cellAmount = _vo.pet.BasePet.card;
            }
            // Example: totalStone 30, cellAmount 10 and need 40 give newProgress 0.5 and
            // oriProgress 0.75.
            newProgress = (float)(_vo.totalStone - cellAmount) / (float)needPieceAmount;
            float oriProgress = (float)_vo.totalStone / (float)needPieceAmount;

            bool isPureHero = _vo.isHeroPF;
            if (_vo.isPet && !_vo.isNewPet)
            {
                _slide.setDataHasPet(oriProgress, newProgress, cellAmount, _vo.totalStone, needPieceAmount);
            }
            else
            {
                _slide.setDataPF(isPureHero, oriProgress, newProgress, cellAmount, _vo.totalStone, needPieceAmount);
            }
            return;
        }
        else
        {
            _slide.setDataNew();
        }

    }
    /// <summary>
    /// Returns the piece count as a string, or "1" when base_grow has no row for grow+1 or the row
    /// lists no pf entry.
    /// </summary>
    private string getGrow(User_pet data)
    {
        //基本升級需要碎片
        string needPF = "1";
        User_pet up = data.Copy();
        Base_grow vo = DB.DBManager.I.DBH.SelectFirstDB<Base_grow>("base_grow", "`grow`=" + (data.grow + 1));
        if (vo != null)
        {
            up.grow++;
            string[] power = vo.material.ToArray(',', true, true);
            for (int i = 0; i < power.Length; i++)
            {
                // Entries containing gold are skipped. For an entry such as pf:20 the text after
                // the colon, 20, is taken, and a later pf entry overrides an earlier one.
                if (power[i].Contains("gold"))
                {
                    //not support type
                    continue;
                }
                else if (power[i].Contains("pf"))
                {
                    needPF = power[i].ToArray(':', true, true)[1];
                }
            }

        }
        return needPF;
    }
    void OnDestroy()
    {
        // Unity's object truth test skips cells that were never created or are already destroyed.
        if (cellL)
        {
            cellL.Clear();
        }
        if (cellR)
        {
            cellR.Clear();
        }
    }
}
