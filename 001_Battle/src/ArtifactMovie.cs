/*
 * Decides after a won copy-stage fight whether to show an artifact cutscene; if so, it loads the
 * fight UI bundle, creates the Artifact prefab and passes it the first artifact row whose param
 * matches the stage id. The instance fades a white overlay in on Awake, stops the fight music and
 * plays its own music. TextEnd plays the Appear animation and sets appearEnd. Only then does
 * OnClick accept one click, which fades the white out, destroys the cutscene and asks
 * FightEndManager to show the result.
 */
using GM;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DB;
using M.Common;

/// <summary>
/// 神器剧情
/// </summary>
public class ArtifactMovie : MonoBehaviour
{
    [SerializeField]
    private GameObject white;
    [SerializeField]
    private Text[] txts;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private AudioClip acBgm;
    [SerializeField]
    private AudioClip acAppear;
    [SerializeField]
    private AudioClip acClick;




    /// <summary>
    /// 神器
    /// </summary>
    public static bool JudgeArtifactMovie(bool win)
    {
        // A loss, a non-copy fight, an activity stage, a next pass that is still a buy stage, or
        // no matching artifact all return false, so the caller goes on without the cutscene.
        if (!win) { return false; }
        //是关卡
        if (!GameInfo.fightSType.isCopy) { return false; }
        FightStartCommon typ = GameInfo.fightSType.fightStartCommon;
        //不是活动关卡
        if (typ.isAct) { return false; }
        User_copy data = typ.data as User_copy;
        //本关下一次是否还是购买关卡
        if (DataPort.copy.GetCopyBuyID(data.baseData.nextPass) != null) { return false; }
        //获得第一个该关通关可领取的神器
        Base_artifact art = DBManager.I.DBH.SelectFirstDB<Base_artifact>("base_artifact", "param=" + data.baseData.id, string.Empty);
        if (art == null) { return false; }

        //播剧情
        AppLoad.LoadAsset("fight/ui", "Fight", () =>
        {
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "Artifact");
            ArtifactMovie artifactMovie = GameObject.Instantiate(prefab).GetComponent<ArtifactMovie>();
            artifactMovie.SetData(art);
        });

        return true;
    }


    Base_artifact data;
    Animator artfactAn;
    Animator whiteAn;
    int idTxt = -1;
    string[] listData;
    /// <summary>
    /// appearEnd blocks clicks until the Appear animation has finished, and _click lets the
    /// fade-out start only once.
    /// </summary>
    bool appearEnd;
    bool _click = false;

    private void Awake()
    {
        artfactAn = GetComponent<Animator>();
        whiteAn = white.GetComponent<Animator>();
        // Texts are cleared so nothing shows before SetData fills them.
        foreach (Text txt in txts)
        {
            txt.text = string.Empty;
        }
        StartCoroutine(White());
        FightSoundManager.StopBgm();
        SoundManager.I.PlayKeyList("PlaylistController", acBgm, null, null, true, true);
    }

    public void SetData(Base_artifact _data)
    {
        data = _data;
        listData = data.listContent;
        Sprite sp = null;
        for (int i = 0; i < sprites.Length; i++)
        {
            // The sprite is matched by name as id plus "_1"; for id 3 that is "3_1". A later match
            // overwrites an earlier one, and no match leaves the icon sprite null.
            if (sprites[i].name.Equals(data.id + "_1"))
            {
                sp = sprites[i];
            }
        }
        icon.sprite = sp;
        for (int i = 0, len = listData.Length; i < len; i++)
        {
            txts[i].text = listData[i];
        }
    }

    #region 点击
    public void OnClick()
    {
        if (appearEnd && !_click)
        {
            _click = true;
            StartCoroutine(White(false));
            SoundManager.I.PlayKeySound2D(acClick);
        }
    }
    #endregion

    #region 文本结束事件
    /// <summary>
    /// Starting Appear is what sets appearEnd, so until this is called OnClick does nothing.
    /// </summary>
    public void TextEnd()
    {
        StartCoroutine(Appear());
    }
    IEnumerator Appear()
    {
        artfactAn.Play("Appear");
        SoundManager.I.PlayKeySound2D(acAppear);
        AnimatorStateInfo stateInfo = artfactAn.GetCurrentAnimatorStateInfo(0);
        // Polls once per frame until the current state's normalizedTime reaches 1, that is, one
        // full pass of the animation.
        while (stateInfo.normalizedTime < 1)
        {
            yield return null;
            stateInfo = artfactAn.GetCurrentAnimatorStateInfo(0);
        }
        appearEnd = true;
    }
    #endregion
    #region white
    /// <summary>
    /// 白色
    /// </summary>
    IEnumerator White(bool appear=true)
    {
        white.SetActive(true);
        // With appear false the overlay plays Disappear and, after it finishes, End is called;
        // with appear true it only fades in.
        if(!appear)
        {
            whiteAn.CrossFadeInFixedTime("Disappear", 0);
        }
        else
        {
            whiteAn.CrossFadeInFixedTime("Appear", 0);
        }
        AnimatorStateInfo stateInfo = whiteAn.GetCurrentAnimatorStateInfo(0);
        while (stateInfo.normalizedTime < 1)
        {
            yield return null;
            stateInfo = whiteAn.GetCurrentAnimatorStateInfo(0);
        }
        white.SetActive(false);
        if (!appear)
        {
            End();
        }
    }
    #endregion

    /// <summary>
    /// 剧情结束
    /// </summary>
    private void End()
    {
        GameObject.Destroy(gameObject);
        // The result screen is shown only when FightEndManager is valid; the cutscene is destroyed
        // either way.
        if (FightEndManager.IsValid())
        {
            FightEndManager.I.AppearResult(true);
        }
    }
}
