/*
 * Shows a unit's health as a filled image whose fill amount is set from a 0 to 1 ratio. It swaps
 * the bar sprite by health band, and when a pet record is given it also shows a career icon chosen
 * from a sprite array by the record's career number. SetScaleXOnly is a separate path that
 * stretches the bar on the X axis without touching fill or sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 血计数
/// </summary>
public class SlideHPTip : MonoBehaviour
{
    [SerializeField]
    private Image bloodSlider; // 血量滑动条主体
    [SerializeField]
    private Image CareerImage; // 职业图片
    [SerializeField]
    private Sprite[] CareerArray; //职业图片集
    [SerializeField]
    private Sprite[] _sprite; // 血量滑动条图片集
    //---------------------------------------------------------------------------
    // 初始化
    void Start()
    {

    }
    /// <summary>
    /// 滚动条
    /// </summary>
    /// <param name="current">当前百分比例</param>
    public void SetBlood(float current, Base_pet _base)
    {
        if (_base != null)
        {
            // career is used as a 1-based index: career 1 picks CareerArray[0], and a career of 0
            // or one above the array length throws.
            Sprite bloodSp = CareerArray[_base.career - 1];
            CareerImage.sprite = bloodSp;
            CareerImage.SetNativeSize();
        }
        bloodSlider.fillAmount = current;
        // Passes the value read back from fillAmount rather than current, so the band is chosen
        // from the value Unity has clamped to 0..1.
        SetIamgeSprite(bloodSlider.fillAmount);//图片跟随血量改变

    }
    /// <summary>
    /// 只显示X轴上的缩放
    /// </summary>
    /// <param name="current"></param>
    public void SetScaleXOnly(float current)
    {
        bloodSlider.transform.SetLocalScaleX(current);
    }
    //-----------------------------根据血量显示颜色-----------------
    private void SetIamgeSprite(float _v)
    {
        // Bands: below 0.1 uses _sprite[2], from 0.1 up to below 0.3 uses _sprite[1], and 0.3 or
        // more uses _sprite[0]. For example, 0.25 picks _sprite[1]. The array needs at least three
        // sprites.
        if (_v < 0.1f)
            bloodSlider.sprite = _sprite[2];
        else if (_v >= 0.1f && _v < 0.3f)
            bloodSlider.sprite = _sprite[1];
        else
            bloodSlider.sprite = _sprite[0];
    }
   
}
