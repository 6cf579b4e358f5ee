/*
 * Forwards calls such as animation events to the hero or equipment effect component set in the
 * inspector, and plays the draw sounds through CardAnimManager.
 */
using UnityEngine;

public class CardAnimEvent : MonoBehaviour {

    [SerializeField]
    private CardAnimHeroEff cev;

    [SerializeField]
    private CardAnimEquipEff cevEquip;
	// Use this for initialization
	void Start () {
	
	}

    public void birthHeroEvent()
    {
        cev.birthHero();
    }
    public void showCardEvent()
    {
        cev.showCard();
        cev.heroGo();
    }

    public void showQualityEff()
    {
        cev.showQualityEff();
    }

    public void hideBtnEvent()
    {
        cev.hideBtn();
    }

    public void heroIdleEvent()
    {
        cev.heroIdle();
    }

    public void EquipBoxShow()
    {
        cevEquip.playShowEquipBox();
    }

    public void EquipOpenBoxFirst()
    {
        cevEquip.openBoxFirst();
    }

    public void sound_KnowDoor()
    {
        CardAnimManager.instance.playSound("ChouCardKnockDoor", false);
    }

    public void sound_CardShow()
    {
        // Stops whatever is on the card bus first, so the show sound does not overlap earlier draw
        // sounds.
        DarkTonic.MasterAudio.MasterAudio.StopBus("card");
        CardAnimManager.instance.playSound("ChouCardShow", false);
    }

}
