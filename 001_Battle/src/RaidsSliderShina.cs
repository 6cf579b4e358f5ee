/*
 * Shows the player's sweep count and fills the first slider by the sweeps left after curNum. Show
 * caches the count from DataPort and ignores its arguments, so it must run before UpdateSlider.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidsSliderShina : MonoBehaviour
{
    private int raidsNum;
    [SerializeField]
    private Slider[] m_SliderArr;
    [SerializeField]
    private Text m_SliderText;

    public void Show(int currentNum, int maxNum)
    {
        raidsNum = DataPort.raids.userRaids.raidsNum;
        gameObject.SetActive(true);

        m_SliderText.text = raidsNum.ToString();
    }

    /// <summary>
    /// Example: raidsNum 10, curNum 4, maxNum 12 and maxValue 1 give 6/12 = 0.5; when curNum
    /// reaches raidsNum the slider empties.
    /// </summary>
    public void UpdateSlider(int curNum, int maxNum)
    {
        int temp = 0;
        if (raidsNum > curNum)
        {
            temp = raidsNum - curNum;
        }
        m_SliderArr[0].value = (m_SliderArr[0].maxValue * temp) / maxNum;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
