/*
 * Drives the draw-scene animators and effects for hero and equipment draws. Other components call
 * its play, skip and again methods, and each one starts named states on the boat, camera, card,
 * equipment and box animators and switches the light particles and opening effect on or off. Only
 * one stand light shows at a time. setStandLightHero stores a position flag and a zero-based
 * index, then starts a coroutine by name that waits 0.2 seconds before showing that one light. The
 * coroutine reads the shared fields only when it wakes, so a later call before then changes which
 * light appears; the hero skip and replay methods stop it.
 */
using UnityEngine;
using System.Collections;

public class CardAnimCtrl : MonoBehaviour {

    [SerializeField]
    private GameObject[] lightStands;
    [SerializeField]
    private Animator heroGoAnim;
    [SerializeField]
    private Animator CardReturnAnim;
    [SerializeField]
    private Animator CameraAnim;
    [SerializeField]
    private GameObject effOpen;
    [SerializeField]
    private Animator BootAnim;
    [SerializeField]
    private ParticleSystem partticlesLight;
    [SerializeField]
    private Animator EquipAnim;
    [SerializeField]
    private Animator BoxAnim;
    public const string STATUS_GO_START = "HeroOutStart";
    public const string STATUS_GO_LEFT = "HeroOutLeft";
    public const string STATUS_GO_MIDDLE = "HeroOutMiddle";
    private bool isMiddle = false;
    private int quilty = 1;
    // Use this for initialization
    void Start () {
        // Every stand light and the box start hidden; they appear only through setStandLightHero
        // and the box methods.
        for (int i = 0; i < lightStands.Length; i++)
        {
            lightStands[i].gameObject.SetActive(false);
        }

        BoxAnim.gameObject.SetActive(false);
    }


    public void setStandLightHero(bool isShow,bool _isMiddle =false,int _quilty =1)
    {
        isMiddle = _isMiddle;
        // The caller passes a one-based quality and the field keeps the array index, so _quilty 3
        // selects lightStands[2]; a value below 1 or above the array length makes the coroutine
        // index out of range.
        this.quilty = _quilty- 1;
        if (isShow)
        {
            // Stopping by name first means repeated calls restart the 0.2 second wait instead of
            // running several coroutines side by side.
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
    IEnumerator delayShowStandEff()
    {
        yield return  new WaitForSeconds(0.2f);
        Vector3 vect3 = lightStands[quilty].transform.localPosition;
        // Only x is rewritten: -0.47 when centred, -1.6 otherwise, while y and z keep their scene
        // values.
        lightStands[quilty].transform.localPosition = new Vector3(isMiddle? -0.47f: -1.6f, vect3.y, vect3.z);
        for (int i = 0; i < lightStands.Length; i++)
        {
            lightStands[i].gameObject.SetActive(quilty == i);
        }
    }
    public void setStandAnimHero(string _status)
    {
        // Starts the named state from time 0 on layer 0; callers pass one of the STATUS_GO
        // constants or another state of the hero animator.
        heroGoAnim.Play(_status,0,0);
    }

    public void playAgainHero()
    {
        StopCoroutine("delayShowStandEff");
        BootAnim.Play("Boat_camera",0,0);
        CameraAnim.Play("New Animation",0,0);
        CardReturnAnim.gameObject.SetActive(true);
        CardReturnAnim.Play("Card_Ani",0,0);
        heroGoAnim.Play("HeroOut",0,0);
        // Turning the particle and effect objects off and back on makes their activation run
        // again.
        partticlesLight.gameObject.SetActive(false);
        partticlesLight.gameObject.SetActive(true);
        effOpen.gameObject.SetActive(false);
        effOpen.gameObject.SetActive(true);

    }
    public void playCardAnimHero()
    {
        CardReturnAnim.Play("Card_Ani_Role", 0, 0);
    }

    public void skipAnimOneHero()
    {
        StopCoroutine("delayShowStandEff");
        partticlesLight.gameObject.SetActive(false);
        BootAnim.Play("Boat_Idle",0,0);
        playCardAnimHero();
        CameraAnim.Play("CardAnim_CameraEnd", 0, 0);
        effOpen.gameObject.SetActive(false);
    }

    public void skipAnimTenHero()
    {
        StopCoroutine("delayShowStandEff");
        partticlesLight.gameObject.SetActive(false);
        BootAnim.Play("Boat_Idle", 0, 0);
        CameraAnim.Play("CardAnim_CameraEnd", 0, 0);
        // Unlike skipAnimOneHero, the returning card is hidden here rather than moved to its role
        // state.
        CardReturnAnim.gameObject.SetActive(false);
        effOpen.gameObject.SetActive(false);
    }

    public void skipAnimEquip()
    {
        partticlesLight.gameObject.SetActive(false);
        // The equipment methods call Play with only a state name, while the hero methods pass
        // layer 0 and time 0 to start each state from its beginning.
        BootAnim.Play("Boat_Idle");
        EquipAnim.Play("Gain_Ani_Open");
        CameraAnim.Play("CardAnim_CameraEnd");
        BoxAnim.gameObject.SetActive(true);
        BoxAnim.Play("BaoXiangOpened");
        effOpen.gameObject.SetActive(false);
    }

    public void playAgainEquip()
    {
        BootAnim.Play("Boat_camera");
        CameraAnim.Play("New Animation");
        EquipAnim.Play("Gain_Ani");
        BoxAnim.gameObject.SetActive(false);
        partticlesLight.gameObject.SetActive(false);
        partticlesLight.gameObject.SetActive(true);
        effOpen.gameObject.SetActive(false);
        effOpen.gameObject.SetActive(true);
    }

    public void playShowEquipBox()
    {
        BoxAnim.gameObject.SetActive(true);
        BoxAnim.Play("BaoXiang");
    }
}
