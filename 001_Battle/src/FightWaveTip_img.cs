/*
 * Shows a sprite prompt at its native size and widens the parent by 350 so it fits, so a 200-wide
 * sprite gives a 550-wide parent. flagEnd turns true three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightWaveTip_img : FightWaveTipBase
{
    [SerializeField]
    Image img;
    private const float TIMEHOLD = 3f;
    private const float WIDTH = 350f;
    public void View(Sprite info)
    {
        flagEnd = false;
        img.sprite = info;
        img.SetNativeSize();
        RectTransform root = img.transform.parent.rectTransform();
        Vector2 size = root.sizeDelta;
        size.x = img.rectTransform.sizeDelta.x + WIDTH;
        root.sizeDelta = size;
        Invoke("Disappear", TIMEHOLD);
    }
    void Disappear()
    {
        flagEnd = true;
    }
}
