/*
 * Binds a phone number to the account whose name and password are saved in PlayerPrefs. Each field
 * has a handler that runs a local check and then an SDK check, showing a reminder text and a
 * status sprite. The send button asks the SDK for a code and locks itself for a 60 second
 * countdown. The bind button repeats the local checks and calls SDK.BoundMobile. Index 0 of every
 * array is the phone field and index 1 the code field.
 */
using UnityEngine;

public class BoundMobile : MonoBehaviour
{
    /// <summary>
    /// Status sprites used by ViewCheck: index 2 while an SDK check runs, 0 when it passes and 1 on
    /// any rejection, so at least three are needed.
    /// </summary>
    [SerializeField]
    private Sprite[] spChecks;
    [SerializeField]
    private UnityEngine.UI.Text[] boundMobileReminders;
    [SerializeField]
    private UnityEngine.UI.InputField[] boundMobileInputs;
    [SerializeField]
    private UnityEngine.UI.Image[] boundMobileChecks;

    private void Awake()
    {
    }

    public void OnClickBoundMobile()
    {
        string username = UnityEngine.PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        string pwd = UnityEngine.PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);
        // Without a saved account and password, the bind is refused before any input is read.
        if (username == null || pwd == null || username.Equals(string.Empty) || pwd.Equals(string.Empty))
        {
            DataPort.tip.ViewSys("请先登录后再绑定帐号");
            return;
        }
        string phoneNumber = boundMobileInputs[0].text;
        string verCode = boundMobileInputs[1].text;
        // The checks here are local: phone format and a code of exactly four characters.
        if (!Func.isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys("手机号码不正确");
            return;
        }
        if (verCode.Length != 4)
        {
            DataPort.tip.ViewSys("请输入4位验证码");
            return;
        }
        SDK.Instance.BoundMobile(username, pwd, phoneNumber, verCode, () =>
        {
            // On success the password is written back to PlayerPrefs only when KeepPassword is 1.
            // Options.pwInit is set either way.
            int keepPwd = PlayerPrefs.GetInt(GamePrefs.KeepPassword.ToString(), 0);
            if (keepPwd == 1)
            {
                UnityEngine.PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), pwd);
            }
            Options.pwInit = pwd;
            DataPort.tip.ViewSys("绑定成功");
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }

    //即時檢查手機
    public void OnInputCheckBoundMobile()
    {
        // A bad format marks the field failed at once, without calling the SDK.
        if (!Func.isMobile(boundMobileInputs[0].text))
        {
            boundMobileReminders[0].text = "<color=red>" + LanguageKit.GetLabel("请输入正确手机号码") + "</color>";
            ViewCheck(boundMobileChecks[0], true, 1);
        }
        else
        {
            // The pending sprite and an empty reminder stay until CheckMobile answers.
            ViewCheck(boundMobileChecks[0], true, 2);
            boundMobileReminders[0].text = string.Empty;
            SDK.Instance.CheckMobile(boundMobileInputs[0].text, () =>
            {
                // check is ok
                boundMobileReminders[0].text = LanguageKit.GetLabel("手机可以使用");
                ViewCheck(boundMobileChecks[0], true, 0);
            }, (d) =>
            {
                // The failure payload's err text, when present, is shown in red; otherwise a fixed
                // label is shown.
                if (d.ContainsKey("err"))
                {
                    boundMobileReminders[0].text = "<color=red>" + d["err"] + "</color>";
                }
                else
                {
                    boundMobileReminders[0].text = "<color=red>" + LanguageKit.GetLabel("网络检验失败") + "</color>";
                }
                ViewCheck(boundMobileChecks[0], true, 1);
            });
        }
    }

    //檢查驗證碼
    public void OnInputCheckBoundMobileToken()
    {
        // Any length other than four fails locally. A four-character code is sent to CheckToken2
        // together with the current phone text.
        if (boundMobileInputs[1].text.Length != 4)
        {
            boundMobileReminders[1].text = "<color=red>" + LanguageKit.GetLabel("请输入4位验证码") + "</color>";
            ViewCheck(boundMobileChecks[1], true, 1);
        }
        else
        {
            ViewCheck(boundMobileChecks[1], true, 2);
            boundMobileReminders[1].text = string.Empty;
            SDK.Instance.CheckToken2(boundMobileInputs[0].text, boundMobileInputs[1].text, () =>
            {
                // check is ok
                boundMobileReminders[1].text = LanguageKit.GetLabel("验证码正确");
                ViewCheck(boundMobileChecks[1], true, 0);
            }, (d) =>
            {
                if (d.ContainsKey("err"))
                {
                    boundMobileReminders[1].text = "<color=red>" + d["err"] + "</color>";
                }
                else
                {
                    boundMobileReminders[1].text = "<color=red>" + LanguageKit.GetLabel("网络检验失败") + "</color>";
                }
                ViewCheck(boundMobileChecks[1], true, 1);
            });
        }
    }

    //發送驗證碼
    public void OnClickSendVarificationCodeBoundMobile(UnityEngine.UI.Text txtBtnTitle)
    {
        string strMobile = boundMobileInputs[0].text;
        // Input shorter than 11 characters is refused before the format check.
        if (strMobile.Length < 11)
        {
            DataPort.tip.ViewSys("请输入正确手机号码");
            return;
        }
        else if (!Func.isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys("请输入正确手机号码");
            return;
        }
        SDK.Instance.SendCode2(strMobile, () =>
        {
            // The button is the parent of the passed text. It is locked only after the SDK
            // confirms the send, so a failure leaves it usable and opens a dialog.
            txtBtnTitle.transform.parent.GetComponent<UnityEngine.UI.Button>().interactable = false;
            StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
            DataPort.tip.ViewSys("验证码发送成功,请查询手机");
        }, (err) =>
        {
            DataPort.tip.ViewDialog(SDK.Code2Msg(err));
        });
    }

    /// <summary>
    /// With active false, the image is only hidden and status is ignored.
    /// </summary>
    private void ViewCheck(UnityEngine.UI.Image img, bool active, int status)
    {
        img.gameObject.SetActive(active);
        if (active)
        {
            img.sprite = spChecks[status];
            img.SetNativeSize();
        }
    }

    private System.Collections.IEnumerator RoutineCountDownCodeResend(UnityEngine.UI.Text txtBtnTitle)
    {
        // Waits one frame, then shows 60 down to 1, each for a second, before unlocking the button
        // and resetting its label.
        yield return null;
        int sec = 60;
        while (sec > 0)
        {
            txtBtnTitle.text = sec + " 秒";
            yield return new UnityEngine.WaitForSeconds(1);
            sec--;
        }
        txtBtnTitle.transform.parent.GetComponent<UnityEngine.UI.Button>().interactable = true;
        txtBtnTitle.text = "发送验证码";
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("BoundMobile");
    }
}
