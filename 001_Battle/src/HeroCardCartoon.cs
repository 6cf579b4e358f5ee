/*
 * Plays the reveal of a drawn pet card and removes it again. OpenCardAnimation resolves the award
 * string to a Base_pet, which sets the shared pet and qualityIndex. It can then show the door
 * prefab and wait for the longest particle system under prefabParent before OpenCard spawns the
 * card and that quality's text particles. OpenCard schedules the stream particles and the back
 * button. BackButton destroys the spawned pieces, handles the background or the whole object
 * according to removeBg, and calls the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FluorineFx;
using LitJson;
using DG.Tweening;
using DB;
using UnityEngine.UI;

public class HeroCardCartoon : MonoBehaviour
{
    [SerializeField]
    private Transform prefabParent;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Slider stoneSlider;

    [SerializeField]
    private Text stoneNumText;

    [SerializeField]
    private Text addNumText;

    //开门预设
    [SerializeField]
    private Transform openDoorPrefab;

    //卡牌预设
    [SerializeField]
    private Transform cardPrefab;

    //背景预设
    [SerializeField]
    private Transform backgroundPrefab;

    //新文字显示预设
    [SerializeField]
    private Transform newTextPrefab;

    /// <summary>
    /// Indexed by quality minus one, so it needs one entry for each pet quality starting at 1.
    /// </summary>
    [SerializeField]
    private ParticlePrefab[] particlePrefabList;

    private Transform openDoorTrans;

    private Transform cardTrans;

    private Transform particleTxtTrans;

    private Transform particleStreamTrans;

    private Transform newTxtTrans;

    private int qualityIndex;

    /// <summary>
    /// Set from the parameters in OpenCardAnimation and called last in BackButton.
    /// </summary>
    private Action cb;

    private Base_pet pet;

    private User_pet uPet;

    private bool removeBg;

    private bool isNewCard;

    private bool isOpenDoor;

    //增加碎片数量
    private int addStoneNum;

    //之前的碎片数量
    private int beforeStoneNum;

    public void OpenCardAnimation(CardCartoonParam param)
    {
        uPet = null;
        // Called for its side effect of setting pet, which the checks below and qualityIndex
        // depend on.
        uPet = GetPetAwardData(param.cardInfo);

        if (cardPrefab == null)
            return;

        if (pet == null)
            return;

        // Quality 1 selects particlePrefabList[0], and quality 3 selects [2].
        qualityIndex = pet.quality - 1;

        // These early returns all happen before any UI is hidden or any parameter is stored, so a
        // rejected call leaves the current display as it was.
        if (openDoorPrefab == null)
            return;

        if (backgroundPrefab == null)
            return;

        if (particlePrefabList[qualityIndex].particleText == null)
            return;

        if (particlePrefabList[qualityIndex].particlStream == null)
            return;

        stoneSlider.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);

        //隐藏背景
        backgroundPrefab.gameObject.SetActive(false);

        cb = param.cb;
        removeBg = param.removeBg;
        isNewCard = param.isNew;
        isOpenDoor = param.isOpenDoor;
        addStoneNum = param.addStoneNum;
        beforeStoneNum = param.beforeStoneNum;

        if (isOpenDoor)
        {
            openDoorTrans = Instantiate(openDoorPrefab) as Transform;
            openDoorTrans.SetParent(prefabParent);
            openDoorTrans.localScale = new Vector3(0.65f, 0.65f, 1f);
            openDoorTrans.localPosition = new Vector3(0f, -2.0f, -5f);

            if (openDoorTrans != null)
            {
                // Measures every particle system under prefabParent, not only the door's, and
                // delays OpenCard by the longest one.
                float animLength = ParticleSystemLength(prefabParent);
                // Invoke finds OpenCard by its name, so this string has to change along with the
                // method name.
                Invoke("OpenCard", animLength);
            }
        }
        else
            OpenCard();
    }

    private void OpenCard()
    {
        if (openDoorTrans != null)
            Destroy(openDoorTrans.gameObject);

        backgroundPrefab.gameObject.SetActive(true);

        cardTrans = Instantiate(cardPrefab) as Transform;
        cardTrans.SetParent(prefabParent);
        cardTrans.localPosition = new Vector3(0f, 0.68f, 0f);
        cardTrans.localScale = Vector3.one;
        Transform DOTWeenTrans = cardTrans.Find("donghuaceng/Card");

        particleTxtTrans = Instantiate(particlePrefabList[qualityIndex].particleText) as Transform;
        particleTxtTrans.SetParent(prefabParent);
        particleTxtTrans.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        particleTxtTrans.localPosition = new Vector3(0f, 0.5f, 0f);

        // These delays count from OpenCard, so the stream appears 0.8 s after the card and the
        // back button 0.1 s after the stream.
        Invoke("AddStreamParticle", 0.80f);
        Invoke("AddCardClick", 0.9f);

    }

    /// <summary>
    /// 添加发散粒子
    /// </summary>
    private void AddStreamParticle()
    {
        particleStreamTrans = Instantiate(particlePrefabList[qualityIndex].particlStream) as Transform;
        particleStreamTrans.SetParent(prefabParent);
        particleStreamTrans.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        particleStreamTrans.localPosition = new Vector3(0f, 0.5f, 0f);

        if (isNewCard)
            CreatNewTxtParticle();
    }

    /// <summary>
    /// 显示认识文字
    /// </summary>
    private void CreatNewTxtParticle()
    {
        newTxtTrans = null;
        if (newTextPrefab != null)
        {
            newTxtTrans = Instantiate(newTextPrefab) as Transform;
            newTxtTrans.SetParent(prefabParent);
            newTxtTrans.localScale = Vector3.one;
            newTxtTrans.localPosition = new Vector3(0f, -1.71f, -0.8f);
        }
    }

    private void AddCardClick()
    {
        backButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭模型界面
    /// </summary>
    public void BackButton()
    {
        backButton.gameObject.SetActive(false);
        stoneSlider.gameObject.SetActive(false);

        if (removeBg)
            backgroundPrefab.gameObject.SetActive(false);

        if (cardTrans != null)
            Destroy(cardTrans.gameObject);
        if (particleTxtTrans != null)
            Destroy(particleTxtTrans.gameObject);
        if (particleStreamTrans != null)
            Destroy(particleStreamTrans.gameObject);
        if (newTxtTrans != null)
            Destroy(newTxtTrans.gameObject);

        if (removeBg)
            Destroy(this.gameObject);
        if (cb != null)
            cb();
    }

    /// <summary>
    /// 直接清除在桌面上的卡牌
    /// </summary>
    public void RemoveAll()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// For smallPet, p or pp, it stores the Base_pet row with that p_id and star in the pet field.
    /// pet is reset to null first, so a string without a star or with another type leaves it null
    /// and OpenCardAnimation stops.
    /// </summary>
    private User_pet GetPetAwardData(string award)
    {
        Dictionary<string, string> d = Singleton.Instance.func.SpliteStr(award);
        User_pet award_data = null;
        pet = null;
        int pid = 0;
        if (d.ContainsKey("type") && d.ContainsKey("id") && d.ContainsKey("star"))
        {
            string type = d["type"].ToString();
            pid = int.Parse(d["id"].ToString());
            int star = int.Parse(d["star"].ToString());
            switch (type)
            {
                case "smallPet":
                case "p":
                case "pp":
                    pet = DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "p_id = " + pid + " and star= " + star, string.Empty);
                    break;
            }
        }
        return award_data;
    }

    /// <summary>
    /// Returns the longest lifetime among the systems that have emission on. That lifetime is
    /// startDelay plus startLifetime when emissionRate is 0 or less, and otherwise startDelay plus
    /// the larger of duration and startLifetime. With delay 0.2, duration 1.5 and lifetime 1, the
    /// result is 1.7 at a positive rate and 1.2 at rate 0; no emitting systems gives 0.
    /// </summary>
    public float ParticleSystemLength(Transform trans)
    {
        ParticleSystem[] particles = trans.GetComponentsInChildren<ParticleSystem>();
        float animLength = 0;
        foreach (ParticleSystem particle in particles)
        {
            if (particle.enableEmission)
            {
                float lifeTime = 0.0f;
                if (particle.emissionRate <= 0)
                {
                    lifeTime = (particle.startDelay + particle.startLifetime);
                }
                else
                {
                    lifeTime = (particle.startDelay + Mathf.Max(particle.duration, particle.startLifetime));
                }

                if (lifeTime > animLength)
                    animLength = lifeTime;
            }
        }
        return animLength;
    }

    /// <summary>
    /// Raises addNumText by 50 units over 0.5 s with iTween, then hides it and returns it to its
    /// starting height so the next run starts from the same place.
    /// </summary>
    private void ShowTextMove()
    {
        Hashtable htble = new Hashtable();

        float initY = addNumText.transform.localPosition.y;
        htble.Add("from", initY);
        htble.Add("to", initY + 50f);
        htble.Add("time", 0.5f);
        htble.Add("onupdate", (Action<float>)((val) =>
        {
            addNumText.transform.localPosition = new Vector3(addNumText.transform.localPosition.x, val, addNumText.transform.localPosition.z);
        }));
        htble.Add("oncomplete", (Action)(() =>
        {
            addNumText.gameObject.SetActive(false);
            addNumText.transform.localPosition = new Vector3(addNumText.transform.localPosition.x, initY, addNumText.transform.localPosition.z);
        }));
        iTween.ValueTo(addNumText.gameObject, htble);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
