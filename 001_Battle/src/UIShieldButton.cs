/*
 * Tracks up to three stacked shield charges on a button. Each SetBttonBuff call adds a charge and
 * re-applies a buff to every self-side role, and Update drains one charge every 15 seconds. once
 * counts active charges, the text shows max minus once, and the mask fill shows the remaining time
 * of the current period. Start hides the button until Setinit shows it and stores the mask colour
 * that later alpha changes build on.
 */
using Battle;
using Battle.Buff;
using UnityEngine;
using UnityEngine.UI;

public class UIShieldButton : MonoBehaviour {
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Image mask;
    [SerializeField]
    private Text test;
    private int once = 0; //无敌剩余次数
    private float ctime = 0f;//开始计时
    private float cd = 0f;//cd剩余
    private bool IsUpdate = false;
    private Color color;
    int max = 3;
    float cdmax = 15f;

    public void Start() {
        bg.enabled = false;
        this.gameObject.SetActive(false);
    }
    public void Setinit() {
        bg.enabled = true;
        this.gameObject.SetActive(true);
        test.text = max + "";

        float fillAmount = 1f * cd / cdmax;
        if (mask.fillAmount != fillAmount) {
            mask.fillAmount = fillAmount;
        }
        color = mask.color;
    }
    protected virtual void ViewCd() {  
        float fillAmount = 1f * cd / cdmax;
        if (mask.fillAmount != fillAmount) {
            mask.fillAmount = fillAmount;
        }
        if(fillAmount <=0 && once <= 0) {
            IsUpdate = false;
        }
    }
    void ShowTxt() {
        test.text = (max - once) + "";
    }

    public void Update() {
        // While the fight is paused with a period running, the countdown and the fill stay as they
        // are this frame.
        if (FightPause.runTime < 0 && cd > 0) {
            return;
        }
        if (!IsUpdate) {
            return;
        }
        // This is the time since ctime by Time.fixedTime. For example, 6 s after the timer
        // started, cd = 15 - 6 = 9 and the fill is 0.6.
        cd = cdmax - (Time.fixedTime - ctime);
        if (cd <= 0f) { 
            once--;
            cd = 0f;
            ShowTxt();
            if(once <= 0) {
                IsUpdate = false;
            } else {
                cd = cdmax;
                ctime = Time.fixedTime;
                mask.color = new Color(color.r, color.g, color.b, 0.3f);
            }
            
        }
        ViewCd();
    }


    public void SetBttonBuff() {
        if(once < max) {
            // Only the first charge starts the timer; later ones stack without restarting it.
            // Presses at 0 s and 5 s give once = 2, so the first charge expires at 15 s and the
            // second at 30 s.
            if (once == 0) {
                cd = cdmax;
                ctime = Time.fixedTime;
            }
            once++;
            if (max - once > 0) {
                // Alpha is 0.3 while more charges can be added and 0.65 once the cap is reached.
                mask.color = new Color(color.r, color.g, color.b, 0.3f);
            } else {
                mask.color = new Color(color.r, color.g, color.b, 0.65f);
            }
            ShowTxt();
            if (max - once > 0) {
                IsUpdate = true;
            }
            ViewCd();


            foreach (RoleBase tr in GameInfo.SelfSideStageObjects.RoleList) {
                tr.m_buffController.RemoveBuffID(BaseBuff.BuffType.Invincible); //移除无敌buff
                User_skill_buff data = new User_skill_buff(1, 72001101);
                tr.m_buffController.AddBuff(tr.Data.eid, tr, data);
            }
        }
    }
}
