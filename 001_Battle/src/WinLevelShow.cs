/*
 * Pops up a level-progress bar for a role after a win. The bar fills over a 1.5 s ease, and if it
 * ends full, a level-up effect spawns and the level number drops into place. When SetData receives
 * a higher new level, the animation runs in two steps: it fills to the top, and then NextLv
 * restarts from zero toward the leftover experience. For example cLv 3, nLv 4, cexp 80, totexp
 * 100, nextexp 20, nexttotExp 150 goes from 0.8 to 1.0, changes the label from 3 to 4, then fills
 * from 0 to about 0.13.
 */
using DG.Tweening;
using M;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class WinLevelShow : MonoBehaviour
{
    private RoleBase   br;
    private float      currentExp;
    private float      nextExp;
    private float      totExp;
    private float      nexttotExp;
    [SerializeField]
    private GameObject tr;
    [SerializeField]
    private Image      lp;
    [SerializeField]
    private TextMeshProUGUI text;
    private bool       IsShow;

    private float      maxhight;
    private int        lv = 0;
    private Camera     uiCamera;
    private bool       IsNext;
    private float      NextCurrentExp;
    public void SetData(RoleBase _rb,float _cexp,float _nextexp,float _totexp=0,float _nexttotExp=0,int cLv=0,int nLv=0)
    {
        br                      = _rb;

        // On a level gain, the first target is the old level's total, so the bar ends full.
        // _nextexp is kept as the start of the second step.
        if(cLv<nLv)
        {
            totExp = nextExp              = _totexp;
            NextCurrentExp      = _nextexp;
            IsNext              = true;
        }
        else
        {
            nextExp                 = _nextexp;
            totExp                  = _totexp;
        }
        currentExp              = _cexp;
        nexttotExp              = _nexttotExp;
        lp.fillAmount           = _cexp / totExp;
        // Progress starts 1.5 s later, and the coroutine is started by name for that delay.
        StartCoroutine("LevelProgress");
        // The popup is moved under the object tagged FightUI, so that tag must exist.
        transform.SetParent(GameObject.FindWithTag("FightUI").transform);
        transform.localScale    = new Vector2(1f,1f);
        // The new level waits here and shows only after the level-up effect.
        lv                      =nLv;
        text.text               = cLv+"";

    }

    IEnumerator LevelProgress()
    {
        yield return new WaitForSeconds(1.5f);
        ActExp();
    }

    void ActExp()
    {
        float ht      = currentExp;
        // InOutBack overshoots its target during the ease, and the bar's fill follows that
        // overshoot.
        DOTween.To(()=>ht,x=>ht=x,nextExp, 1.5f).SetEase(Ease.InOutBack).OnUpdate(()=> {
            lp.fillAmount = ht / totExp;
            
        }).OnComplete(ValueTocomplet);
    }
 

    private void it_update(float alpha)
    {
        lp.fillAmount           = alpha / totExp;
    }

    /// <summary>
    /// The level-up effect and label animation run only when the last fill reached full, meaning
    /// the target was at least the total.
    /// </summary>
    void ValueTocomplet()
    {
        if (lp.fillAmount >=1)
        {
                
            // The effect spawns at the role's world x and y, two units further along z than the
            // popup.
            Instantiate(this.tr, new Vector3( br.transform.position.x, br.transform.position.y, transform.position.z+2 ), Quaternion.identity);
            ActLevel();
        }
    }

    /// <summary>
    /// Runs the second fill step once. Clearing IsNext keeps a later full bar from starting another
    /// step.
    /// </summary>
    private void NextLv()
    {
        if(IsNext)
        {
            currentExp          = 0;
            nextExp             = NextCurrentExp;
            totExp              = nexttotExp;
            ActExp();
            IsNext              = false;
        }
    }

    /// <summary>
    /// The label starts one unit higher at 1.5 scale and eases back to its original position and
    /// scale over 1.5 s.
    /// </summary>
    private void ActLevel()
    {
        maxhight                        = text.transform.position.y + 1;
        Vector3 pos                     = text.transform.position;
        text.transform.SetPositionY(maxhight);
        text.transform.DOMove(pos,1.5f).SetEase(Ease.InOutBack);
        StartCoroutine("Valueupdate");
        Vector3 sizescale               = text.transform.localScale;
        text.transform.localScale       = new Vector3(1.5f,1.5f,1.5f);
        text.transform.DOScale(sizescale,1.5f).SetEase(Ease.InOutBack);
    }

    /// <summary>
    /// The number changes 0.3 s into the drop, and the leftover experience fill starts 0.1 s after
    /// that.
    /// </summary>
    IEnumerator Valueupdate()
    {
        yield return new WaitForSeconds(0.3f);
        text.text                       = lv+"";
        yield return new WaitForSeconds(0.1f);
        NextLv();
    }

   
}
