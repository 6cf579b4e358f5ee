/*
 * Draws a health bar split into stacked bars, each worth valueMax / numBarMax, with a colour per
 * bar, a count label and white flashes that shrink away on damage. Init sets the totals and draws
 * a full bar; each Reset recomputes count, sprites and width from the new value. HitRecover and
 * SubInfo drive two extra bars through tweenBar, and the static flags are shared by every
 * instance.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ValueBar : MonoBehaviour 
{
   [SerializeField]
   private Image barCur;
   [SerializeField]
   private Image barBack;
   [SerializeField]
   private RectTransform barWhite;
   [SerializeField]
   public Sprite[] colors;

   [SerializeField]
   private TextMeshProUGUI txtNum;

   [SerializeField]
   private Transform tfFornt;

   [SerializeField]
   private Transform tfBack;

   private RectTransform rtBarCur;

   private List<WhiteVo> listPoolWhite = new List<WhiteVo>();

   /// <summary>
   /// Value held by one bar, e.g. 1000 max over 4 bars gives 250.
   /// </summary>
   private float valueEach
   {
      get { return valueMax / numBarMax; }
   }


   private const float TIME_TWEEN = 0.8f;

   [SerializeField]
   private Image barHitRecover;
   private RectTransform rtBarHitRecover;
   private float maxWidthHitRecover;
   private float lastWidthHitReCover;
   private float valueHitRecover;
   private float valueMaxHitRecover;

   /// <summary>
   /// Set by the first HitRecover call while it is zero; later calls measure against it instead of
   /// their own max until Awake clears it.
   /// </summary>
   public static float valueMaxHitRecoverInit = 0;

   /// <summary>
   /// True while a slow recovery tween runs; HitRecover ignores calls until any tweenBar completion
   /// clears it.
   /// </summary>
   public static bool isRecovering;



   [SerializeField]
   private GameObject SubInfoObject;
   [SerializeField]
   private Image barSubInfo;
   private RectTransform rtBarSubInfo;
   private float maxWidthSubInfo;
   private float lastWidthSubInfo;
   private float valueSubInfo;
   private float valueMaxSubInfo;
   [SerializeField]
   private TextMeshProUGUI textNumSubInfo;
   [SerializeField]
   private TextMeshProUGUI textNameSubInfo;

   private int last2Id;
    private int numBarCur;
    private int numBarMax;
    private float maxWidth;
    private float valueCur;
    private float valueMax;
    private int minTest;
    private int maxTest;
    private int BD1;
   private void Awake()
   {
      isRecovering = false;
      valueMaxHitRecoverInit = 0f;

      rtBarCur = barCur.transform.rectTransform();
      maxWidth = rtBarCur.sizeDelta.x;

      rtBarHitRecover = barHitRecover.transform.rectTransform();
      maxWidthHitRecover = rtBarHitRecover.sizeDelta.x;
      lastWidthHitReCover = maxWidthHitRecover;

      rtBarSubInfo = barSubInfo.transform.rectTransform();
      maxWidthSubInfo = rtBarSubInfo.sizeDelta.x;
      lastWidthSubInfo = maxWidthSubInfo;
   }

   /// <summary>
   /// Picks the second-last bar's colour. By default it is that bar's positional colour, but if
   /// that equals the last colour, which the final bar uses, a random colour other than the last
   /// and the third-last bar's is chosen. E.g. 4 colours, 5 bars: (5-2)%4 = 3, so it picks 0 or 1.
   /// </summary>
   private void InitLast2Id()
   {
      //所有最后两条血，有同色的概念。
      last2Id = numBarMax - 2;
      last2Id = last2Id % colors.Length;
      if (last2Id == colors.Length - 1)
      {
         int id2 = last2Id - 1;
         if (id2 == -1) id2 = colors.Length - 1;

         List<int> _2nd = new List<int>();
         for (int i = 0, _i = colors.Length; i < _i; i++)
         {
            if (i != id2 && i != colors.Length - 1) _2nd.Add(i);
         }

         if (_2nd.Count > 0) last2Id = _2nd[UnityEngine.Random.Range(0, _2nd.Count)];
      }
   }

   public void Init(float _valueMax,int _numBarMax)
   {
      
      valueMax = _valueMax;
      numBarMax = numBarCur = _numBarMax;
      
      BD1 = _numBarMax;
      
      Reset(valueMax, false);
      InitLast2Id();

      isRecovering = false;
   }
   /// <summary>
   /// Counts bars still holding value, the partly filled one included; with 250 per bar, 600 gives
   /// 3, 500 gives 2, 0 gives 1.
   /// </summary>
   private void SetCurNum()
   {
      if (valueCur != valueMax)
      {
         numBarCur = (int) (valueCur / valueEach);
      }
      else numBarCur = numBarMax;

      numBarCur = valueCur == valueMax || (valueCur % valueEach == 0 && valueCur != 0) ? numBarCur : numBarCur + 1;

   }
   /// <summary>
   /// The back image shows the colour of the bar below. The last three bars use fixed choices so
   /// the final bar always has the last colour and no back; above that, colours follow position
   /// modulo the palette.
   /// </summary>
   private void SetBarImg()
   {
      int idForeGround = 0, idBackGround = 0;

      if (numBarCur == 3)
      {
         idForeGround = (numBarMax - numBarCur) % colors.Length;
         idBackGround = last2Id;
      }
      else if (numBarCur == 2)
      {
         idForeGround = last2Id;
         idBackGround = colors.Length - 1;
      }
      else if (numBarCur == 1)
      {
         idForeGround = colors.Length - 1;
         idBackGround = -1;
      }
      else
      {
         idForeGround = (numBarMax - numBarCur) % colors.Length;
         idBackGround = idForeGround + 1 >= colors.Length ? 0 : idForeGround + 1;
      }

      SetBarImg(barCur, idForeGround);
      SetBarImg(barBack, idBackGround);
   }
   private void SetBarImg(Image img, int id)
   {
      img.gameObject.SetActive(id != -1);

      if (id != -1) img.sprite = colors[id];
   }
   /// <summary>
   /// Fraction of one bar left on top: 600 at 250 per bar leaves 100, so 0.4 of maxWidth; an exact
   /// multiple or the max fills it, and 0 empties it.
   /// </summary>
   private void SetBarValue()
   {
      float wPercent = (valueCur % valueEach) / valueEach;
      if ((valueCur % valueEach == 0 && valueCur != 0) || valueCur == valueMax)
         wPercent = 1;

      rtBarCur.sizeDelta = new Vector2(wPercent * maxWidth, rtBarCur.sizeDelta.y);
      
   }
   
   /// <summary>
   /// Tweens the hit-recover bar to value over the latched max, clamped to 0..1. A call with value
   /// equal to mx while the stored value is not above zero starts a 2 second tween and blocks later
   /// calls; otherwise the 0.8 second tween runs. E.g. max 200 and value 50 give a quarter width.
   /// </summary>
   public void HitRecover(float value, float mx)
   {
      if (isRecovering) return;

      if (valueHitRecover <= 0 && value == mx) 
         isRecovering = true;
      valueMaxHitRecover = mx;
      if (valueMaxHitRecoverInit == 0) valueMaxHitRecoverInit = mx;
      else valueMaxHitRecover = valueMaxHitRecoverInit;
      valueHitRecover = value;
      float percent = valueHitRecover / valueMaxHitRecover;
      if (percent < 0) percent = 0;
      if (percent > 1) percent = 1;
      if (isRecovering){
         tweenBar(rtBarHitRecover, barHitRecover, lastWidthHitReCover, percent * maxWidthHitRecover, 2);
      }      
      else
         tweenBar(rtBarHitRecover, barHitRecover, lastWidthHitReCover, percent * maxWidthHitRecover, TIME_TWEEN);
      lastWidthHitReCover = percent * maxWidthHitRecover;
   }
   
   /// <summary>
   /// A zero value or max hides the sub-info bar, which also keeps the division below away from
   /// zero.
   /// </summary>
   public void SubInfo(float value, float mx, string name)
   {
      if (mx == 0 || value == 0)
      {
         SubInfoObject.SetActive(false);
         return;
      }

      SubInfoObject.SetActive(true);
      textNumSubInfo.text = string.Empty + value;
      valueMaxSubInfo = mx;
      valueSubInfo  = value;
      float percent = valueSubInfo / valueMaxSubInfo;
      if (percent < 0) percent = 0;
      if (percent > 1) percent = 1;
      tweenBar(rtBarSubInfo, barSubInfo, lastWidthSubInfo, percent * maxWidthSubInfo, TIME_TWEEN, true);
      lastWidthSubInfo = percent * maxWidthSubInfo;
   }

   /// <summary>
   /// Tweens width from widthStart to widthEnd over dl seconds while raising alpha from 0.7 to 1;
   /// completion clears the shared isRecovering flag whichever bar was tweened.
   /// </summary>
   void tweenBar(RectTransform rf, Image img, float widthStart,float widthEnd, float dl = 0.8f,bool setAsLastSibling = false)
   {
      if (setAsLastSibling) rf.SetAsLastSibling();
      rf.gameObject.SetActive(true);
      float wSum = widthStart;
      DOTween.To(() => wSum, (x) => wSum = x, widthEnd, dl).
         OnUpdate(()=> { rf.sizeDelta = new Vector2(wSum, rf.sizeDelta.y); })
         .OnComplete(() => { isRecovering = false; });
      float wA = 0.7f;
      DOTween.To(() => wA, (x) => wA = x, 1f, dl).
         OnUpdate(() => {  var _c = img.color; _c.a = wA ;img.color = _c; }); 
   }



   /// <summary>
   /// Shows a pooled white overlay on the back or front layer that shrinks from widthStart to
   /// widthEnd while fading out, then returns it to the pool.
   /// </summary>
   private void AddWhite(float widthStart,float widthEnd, bool back)
   {
      WhiteVo wVo = getWhite;

      wVo.rt.SetParent(back?tfBack:tfFornt,false);
      wVo.rt.SetAsLastSibling();
      wVo.rt.gameObject.SetActive(true);

      wVo.rt.sizeDelta = new Vector2(rtBarCur.sizeDelta.x, rtBarCur.sizeDelta.y);
      
      float wSum = widthStart;
      DOTween.To(() => wSum, (x) => wSum = x, widthEnd, TIME_TWEEN).
         OnUpdate(()=> { wVo.rt.sizeDelta = new Vector2(wSum, wVo.rt.sizeDelta.y); })
         .OnComplete(() => { listPoolWhite.Add(wVo); });

      float wA = 1f;
      DOTween.To(() => wA, (x) => wA = x, 0f, TIME_TWEEN).
         OnUpdate(() => { var _c =wVo.img.color; _c.a = wA; wVo.img.color = _c; }); 
   }
   
   
   
   private float widthCurBar;
   private class WhiteVo
   {
      public RectTransform rt;
      public Image img;
      public WhiteVo(RectTransform rtf)
      {
         rt = rtf;
         img = rt.gameObject.GetComponent<Image>();
      }
   }

   private WhiteVo getWhite
   {
      get
      {
         WhiteVo wVo;
         if (listPoolWhite.Count > 0)
         {
            wVo = listPoolWhite[0];
            listPoolWhite.RemoveAt(0);
         }
         else
         {
            wVo = new WhiteVo(Instantiate(barWhite));
         }

         return wVo;
      }
   }
   public void Reset(float value, bool white)
   {
      var numBarCurOld = numBarCur;

      valueCur = Mathf.Max(0, value);
      widthCurBar = rtBarCur.sizeDelta.x;
      SetCurNum();
      SetBarImg();
      SetBarValue();

      if (white)
      {
         float wStart = 0f;
         float wEnd = 0f;
         // When the count changed, a back flash runs from full width to the new width and a front
         // flash drains the old bar to zero; otherwise one flash covers the lost part.
         if (numBarCurOld != numBarCur)
            wStart = maxWidth;
         else wStart = widthCurBar;
         wEnd = rtBarCur.sizeDelta.x;

         AddWhite(wStart,wEnd, true);
         if (numBarCurOld != numBarCur)
            AddWhite(widthCurBar, 0,false);
      }

      if (txtNum != null)
      {
         if (numBarCur > 1)
            txtNum.text = "X" + numBarCur;
         else
            txtNum.text = string.Empty;

         // Only checked when a label exists: once the count falls GameInfo.BloodSubNum or more
         // below BD1, the flag is raised and BD1 moves down, e.g. BD1 10 with 3 fires at 7.
         if (BD1 - numBarCur >= GameInfo.BloodSubNum)
         {
            BD1 = numBarCur;
            GameInfo.IsBloodSub = true;
         }
      }
   }
}
