/*
 * Shows the result of a multi-card draw. It copies the list, sorts it by pet quality from highest
 * to lowest, puts the first entry on the top card and clones a hidden template for each remaining
 * entry under container. clearCard destroys those clones and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class CardTenShow : MonoBehaviour
{
    [SerializeField]
    private GameObject container;
    [SerializeField]
    private Card_HeroCard heroCardTop;
    [SerializeField]
    private Card_HeroCard heroCardNormalRes;

    private List<CardPetVO> list;
    private List<Card_HeroCard> listCard;

    private void Awake()
    {
        // The template stays hidden; each clone is activated on its own.
        heroCardNormalRes.gameObject.SetActive(false);
    }
    public void setData(List<CardPetVO> _list)
    {
        // Copies the list so that sorting does not reorder the caller's list.
        list = new List<CardPetVO>();
        list.AddRange(_list) ;
        softPass(list);

        // Requires at least one entry.
        heroCardTop.setData(list[0]);

        // When earlier clones exist, clearCard also deactivates this GameObject and nulls
        // listCard, so the list is recreated below.
        clearCard();
        if (listCard == null)
            listCard = new List<Card_HeroCard>();

        for (int i = 1; i < list.Count; i++)
        {
            Card_HeroCard c = Instantiate(heroCardNormalRes);
            c.gameObject.SetActive(true);
            c.setData(list[i]);
            // Passing false keeps the template's local layout under the container.
            c.transform.SetParent(container.transform,false);
            listCard.Add(c);
        }
        
    }
    /// <summary>
    /// Bubble sort by quality, highest first, swapping only on strictly lower quality so equal
    /// qualities keep their order. Qualities 3,5,4 become 5,3,4 after pass 0 and 5,4,3 after pass
    /// 1.
    /// </summary>
    private void softPass(List<CardPetVO> _list)
    {
        for (int i = 0; i < _list.Count; i++)//從第幾個開始比
        {
            for (int j = _list.Count - 1; j > i; j--)//從 个-1一直往下比
            {
                if (_list[j - 1].pet.BasePet.quality < _list[j].pet.BasePet.quality)//如果個數比個數-1少就交換位置
                {
                    CardPetVO _card = _list[j - 1];
                    _list[j - 1] = _list[j];
                    _list[j] = _card;
                }
            }
        }
    }

    public void clearCard()
    {
        if (listCard == null)
            return;
        for (int i = 0; i < listCard.Count; i++)
            Destroy(listCard[i].gameObject);
        listCard.Clear();
        listCard = null;

        // Unity's object check skips objects that have already been destroyed.
        if (gameObject)
            gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        clearCard();
    }
}
