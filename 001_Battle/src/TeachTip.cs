/*
 * Sets up the teaching prompt for one TeachTipType. It switches the lost effect and the
 * background, places the content and sets the localized text.
 */
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;

public class TeachTip : MonoBehaviour {

    [SerializeField]
    private AudioClip audioTeach;
    [SerializeField]
    private GameObject lostEff;
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private Text txt;
    [SerializeField]
    private GameObject bg;
    public void SetData(TeachTipType type)
    {
        switch (type)
        {
            // The first-loss prompt shows the effect without a background and plays the teaching
            // sound.
            case TeachTipType.FirstLost:
                lostEff.SetActive(true);
                bg.SetActive(false);
                BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioTeach);
                content.anchoredPosition = new Vector2(0, -65.5f);
                txt.text = Language.Get(44048);
                break;
            // The auto prompt shows the background without the effect and plays no sound.
            case TeachTipType.Auto:
                lostEff.SetActive(false);
                bg.SetActive(true);
                content.anchoredPosition = new Vector2(45, 352);
                txt.text = Language.Get(44049);
                break;

        }
    }

}
