/*
 * Shows a hint bubble for one formation type when the lineup can be improved, and hides itself
 * otherwise. The check runs at Start and again whenever DataPort.pet.onUpdateUserFightPower fires;
 * Awake subscribes to that event and OnDestroy unsubscribes. It compares the placed pets against
 * the allowed slot count and, when quality checking is on, against the best owned pet not yet
 * placed in this formation. The bubble background is sized to the text's preferred width plus
 * tipAddWidth.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
using System;
using System.Collections;
using System.Collections.Generic;

public class FormationTip : MonoBehaviour
  {
    [SerializeField]
    private FormationType formationType;   //阵型类型

    [SerializeField]
    private LanguageLabel txtFormationTip;    //文本控件

    [SerializeField]
    private RectTransform rectT;  //背景UI

    private int openLv4 = 0;
    private int openLv5 = 0;

    static Predicate<User_pet> bpk;
    static Comparison<User_pet> bpl;

    [SerializeField] bool isChectQuilty = true; //是否检测品质
    Rect txtRect;

    /// <summary>
    /// Number of allowed slots: 3 unless the version config unlocks more by player level.
    /// </summary>
    int formationNum = 3;

    float tipAddWidth = 20;
    void Awake()
    {
        DataPort.pet.onUpdateUserFightPower += OnValueChanged;
        txtRect = txtFormationTip.gameObject.GetComponent<RectTransform>().rect;

        // Computed only once, in Awake. With open levels 20 and 40 for slots 4 and 5 and the
        // player at level 30, formationNum is 4.
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.base3)
        {
            formationNum = 3;
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.lv3_lv5)
        {
            openLv4 = DataPort.pet.FormationPosOpenLv(4);
            openLv5 = DataPort.pet.FormationPosOpenLv(5);
            if (openLv4 > DataPort.user.data.lv)
            {
                formationNum = 3;
            }
            else if (openLv4 <= DataPort.user.data.lv && openLv5 > DataPort.user.data.lv)
            {
                formationNum = 4;
            }
            else
            {
                formationNum = 5;
            }
        }
        else
        {
            formationNum = 3;
        }
    }

    void Start()
    {
        UpdateUI();
    }

    void OnValueChanged()
    {
            UpdateUI();
    }

    /** 每次属性变化更新UI */
    void UpdateUI()
    {
        List<User_pet> listUser = DataPort.pet.GetUserPetsInPosition(formationType);
        List<User_pet> listUserAll = DataPort.pet.GetAllUserPet().FindAll(p => p.lv > 0);

        int size = listUser.Count;
        // Owned means level above 0; with 3 slots, 2 placed and 5 owned, the tip shows.
        // IsHasCanCallHero chooses between texts 46013 and 46014.
        if (size < formationNum && listUserAll.Count > size) //阵位未满且还有可上阵的伙伴
        {
            gameObject.SetActive(true);
            if (txtFormationTip != null)
            {
                txtFormationTip.text = DataPort.pet.IsHasCanCallHero() ? Language.Get(46013) : Language.Get(46014);
            }
            // The width is set a frame later so that preferredWidth reflects the new text. Unity
            // cannot start a coroutine on an inactive object, hence the check.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(SetImageBgWidth());
            }
            return;
        }
        else
        {
            if (isChectQuilty)
            {
                // Reached when the slots are full or no extra owned pet exists. The unplaced pets
                // are sorted by descending quality, and the tip shows if any placed non-role pet
                // is below the best of them.
                List<User_pet> tempList = GetLIistUserPetNotUp(listUserAll);
                if (tempList.Count > 0)
                {
                    tempList.Sort((User_pet x, User_pet y) => { return -x.BasePet.quality.CompareTo(y.BasePet.quality); });
                    User_pet needUpPet = tempList[0];

                    for (int i = 0; i < size; i++)
                    {
                        if (listUser[i].IsRole()) continue;
                        if (listUser[i].BasePet.quality < needUpPet.BasePet.quality)
                        {
                            if (txtFormationTip != null)
                            {
                                txtFormationTip.text = Language.Get(46015);
                            }
                            gameObject.SetActive(true);
                            rectT.SetSize(txtFormationTip.preferredWidth + tipAddWidth, rectT.rect.height);
                            return;
                        }
                    }

                }
            }
            // Hidden when no empty slot can be filled and no quality upgrade is available.
            gameObject.SetActive(false);
        }
    }

    IEnumerator SetImageBgWidth()
    {
        yield return null;
        rectT.SetSize(txtFormationTip.preferredWidth + tipAddWidth, rectT.rect.height);
    }


    /// <summary>
    /// Each formation type has its own position field, and a value of 0 or less means the pet is
    /// not placed there. Types without a case use the general position field.
    /// </summary>
    List<User_pet> GetLIistUserPetNotUp(List<User_pet> _listUserPet)
    {
        List<User_pet> tempList = _listUserPet.FindAll(p =>
        {
            switch (formationType)
            {
                case FormationType.PIG:
                    return p.positionPig <= 0;
                case FormationType.MAID:
                    return p.positionMaid <= 0;
                case FormationType.LADDER:
                    return p.positionLadder <= 0;
            }

            return p.position <= 0;
        });
        return tempList;
    }

    void OnDestroy()
    {
        DataPort.pet.onUpdateUserFightPower -= OnValueChanged;
    }
}
