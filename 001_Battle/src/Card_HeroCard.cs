/*
 * Shows one drawn hero card. setData stores the pet, and updataUI shows either the new badge or
 * the stone image, passes the base pet to the card and quality widgets, and lights at most one
 * quality particle.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Card_HeroCard : MonoBehaviour
{
    [SerializeField] private UnityEngine.UI.Image img_stone;
    [SerializeField] private GameObject img_new;
    [SerializeField] private HeroCard heroCard;
    [SerializeField] private GameObject alphaImg;
    [SerializeField] private ParticleSystem[] particles;
    [SerializeField] private QualityImage quality;

    private CardPetVO pet;

    void Awake()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].gameObject.SetActive(false);
        }
        img_new.gameObject.SetActive(false);
        img_stone.gameObject.SetActive(false);
    }

    public void setData(CardPetVO _pet)
    {
        pet = _pet;
        updataUI();
    }

    void updataUI()
    {
        img_new.gameObject.SetActive(false);
        img_stone.gameObject.SetActive(false);

        // With no pet, both badges stay hidden and the card and particles keep whatever they
        // showed before.
        if (pet == null) return;


        if (pet.isNew)
        {
            alphaImg.gameObject.SetActive(false);

            img_new.gameObject.SetActive(true);
        }
        else
        {
            alphaImg.gameObject.SetActive(false);

            img_stone.gameObject.SetActive(true);

        }

        heroCard.BasePet = pet.pet.BasePet;
        quality.Quality = pet.pet.BasePet.quality;

        for (int i = 0; i < particles.Length; i++)
        {
            // Only quality 3 and up gets a particle, at index quality minus one: quality 4 lights
            // particles[3] and turns the rest off, while quality 1 or 2 turns them all off.
            if (pet.pet.BasePet.quality >= 3 && pet.pet.BasePet.quality - 1 == i)
            {
                particles[(pet.pet.BasePet.quality - 1)].gameObject.SetActive(true);
            }
            else
            {
                particles[i].gameObject.SetActive(false);
            }
        }
    }

}
