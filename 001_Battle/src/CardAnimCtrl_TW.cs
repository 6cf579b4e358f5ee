/*
 * Runs the card-draw presentation through serialized Animators and GameObjects: the stand lights
 * under the hero, the hero walking out, the camera, the boat, the card flip and the particles.
 * setStandLightHero stores a middle flag and a zero-based light index, and a coroutine then shows
 * that one light 0.2 s later. playAgainHero restarts every sequence from frame zero, while the two
 * skip methods jump to end states. Both restart and skip first stop the pending light coroutine,
 * so that a late coroutine cannot switch a light on after the scene has moved on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

/// <summary>
/// 將特效動畫都集中到此
/// </summary>
public class CardAnimCtrl_TW : MonoBehaviour
{
    /// <summary>
    /// Indexed by quality minus one; after delayShowStandEff runs, only the selected entry is
    /// active.
    /// </summary>
    [SerializeField]
    private GameObject[] lightStands;
    [SerializeField]
    private Animator heroGoAnim;
    [SerializeField]
    private Animator CardReturnAnim;
    [SerializeField]
    private GameObject effOpen;
    [SerializeField]
    private Animator CameraAnim;
    [SerializeField]
    private Animator BootAnim;
    [SerializeField]
    private Animator twoItemAnim;
    [SerializeField]
    private Animator twoHeroAnim;    
    [SerializeField]
    private ParticleSystem partticlesLight;

    public const string STATUS_GO_START = "HeroOutStart";
    public const string STATUS_GO_LEFT = "HeroOutLeft";
    public const string STATUS_GO_MIDDLE = "HeroOutMiddle";

    /// <summary>
    /// Written by setStandLightHero and read later by delayShowStandEff, so each call overrides
    /// values left by a previous one that has not fired yet.
    /// </summary>
    private bool isMiddle;
    private int quilty = 1;
    private void Start()
    {

        // All lights start hidden until a show request arrives.
        for (int i = 0; i < lightStands.Length; i++)
        {
            lightStands[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 設定光圈 
    /// </summary>
    /// <param name="isShow">是否顯示</param>
    /// <param name="_isMiddle">是不是中間的點光源</param>
    public void setStandLightHero(bool isShow, bool _isMiddle = false , int _quilty = 1)
    {
         isMiddle = _isMiddle;
        // Converts the one-based quality to an array index, e.g. _quilty 3 selects lightStands[2].
        // It must be between 1 and lightStands.Length, or the coroutine indexes out of range.
        quilty = _quilty - 1;
        if (isShow)
        {
            // Stopping by the same string name before restarting keeps only one pending coroutine
            // when calls come within the 0.2 s delay.
            StopCoroutine("delayShowStandEff");
            StartCoroutine("delayShowStandEff");
        }
        else
        {
            for (int i = 0; i < lightStands.Length; i++)
            {
                lightStands[i].gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator delayShowStandEff()
    {
        yield return new WaitForSeconds(0.2f);
        Vector3 vect3 =  lightStands[quilty].transform.localPosition;
        // Only x moves: -0.47 for the middle spot, -1.6 otherwise. y and z are kept.
        lightStands[quilty].transform.localPosition = new Vector3((isMiddle) ? -0.47f : -1.6f, vect3.y, vect3.z);       

        for (int i = 0; i < lightStands.Length; i++)
        {
            // Enables the chosen index and disables every other light.
            lightStands[i].gameObject.SetActive((quilty == i));
        }
    }

    /// <summary>
    /// 執行HERO走上站台的動畫
    /// </summary>
    /// <param name="_status">STATUS_GO_START</param>
    public void setStandAnimHero(string _status)
    {
        // Layer 0 and normalized time 0 restart the state from its start even if it is already
        // playing.
        heroGoAnim.Play(_status, 0, 0);
    }
    /// <summary>
    /// 再抽一次時執行
    /// </summary>
    public void playAgainHero()
    {
        StopCoroutine("delayShowStandEff");
        BootAnim.Play("Boat_camera", 0, 0);
        CameraAnim.Play("New Animation", 0, 0);

        // Reactivated because both skip methods deactivate this object.
        CardReturnAnim.gameObject.SetActive(true);
        CardReturnAnim.Play("Card_Ani", 0, 0);
        heroGoAnim.Play("HeroOut", 0, 0);

        // Turning the object off and on resets it, so the light effect starts again instead of
        // continuing.
        partticlesLight.gameObject.SetActive(false);
        partticlesLight.gameObject.SetActive(true);

        twoItemAnim.Play("Gain_Ani_Tai", 0, 0);
        twoHeroAnim.Play("Card_Ani", 0, 0);
        effOpen.gameObject.SetActive(false);
        effOpen.gameObject.SetActive(true);
    }

    /// <summary>
    /// HERO出生時執行
    /// </summary>
    public void playCardAnimHero()
    {
        CardReturnAnim.Play("Card_Ani_Role", 0, 0);
    }

    /// <summary>
    /// 按下跳過動畫按鈕時執行
    /// </summary>
    public void skipAnimOneHero()
    {
        StopCoroutine("delayShowStandEff");
        partticlesLight.gameObject.SetActive(false);
        BootAnim.Play("Boat_Idle", 0, 0);
        // Jumps the card-return animator to its role state before the object is deactivated below.
        playCardAnimHero();
        CameraAnim.Play("CardAnim_CameraEnd", 0, 0);

        twoItemAnim.Play("Gain_Ani_Open", 0, 0);
        twoHeroAnim.Play("Card_Ani_Role", 0, 0);
        CardReturnAnim.gameObject.SetActive(false);

        effOpen.gameObject.SetActive(false);
    }
    /// <summary>
    /// Unlike the single-draw skip, this one leaves heroGoAnim, twoItemAnim and twoHeroAnim where
    /// they are and does not play the role state.
    /// </summary>
    public void skipAnimTenHero()
    {
        StopCoroutine("delayShowStandEff");
        partticlesLight.gameObject.SetActive(false);
        BootAnim.Play("Boat_Idle", 0, 0);
        CameraAnim.Play("CardAnim_CameraEnd", 0, 0);
        CardReturnAnim.gameObject.SetActive(false);
        effOpen.gameObject.SetActive(false);
    }
}
