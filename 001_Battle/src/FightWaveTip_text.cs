/*
 * Shows a text prompt and sets flagEnd three seconds after each View call.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightWaveTip_text : FightWaveTipBase
{
    [SerializeField]
    Text txt;
    const float timeHold = 3f;
    public void View(string info)
    {
        flagEnd = false;
        txt.text = info;
        Invoke("Disappear", timeHold);
    }
    void Disappear()
    {
        flagEnd = true;
    }
}
