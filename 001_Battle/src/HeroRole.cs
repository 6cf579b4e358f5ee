/*
 * Shows or hides a hero model and its shadow together, depending on whether a User_pet is given.
 */
using LitJson;
using UnityEngine;

public class HeroRole : MonoBehaviour
{
    [SerializeField] Transform shadow;
    [SerializeField] HeroModel heroModel;

    void Start()
    {

    }

    void Update()
    {

    }


    public void setHero(User_pet vo)
    {

        bool isShow = true;
        if (vo != null) isShow = true;
        else isShow = false;
        shadow.gameObject.SetActive(isShow);
        heroModel.gameObject.SetActive(isShow);

        // A null vo hides both without clearing the model's Data.
        if (isShow)
        {
            heroModel.Data = vo;
        }
    }



}
