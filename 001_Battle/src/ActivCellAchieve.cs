/*
 * Shows one achievement row: a title, a progress bar filled to progress over goal and capped at
 * full, the prize list, and a button whose state follows the status code. setData stores the
 * record and redraws. Start calls Func.SetGrey on the disabled button and then redraws again, so
 * data given before or after Start is shown either way. A click sends the record id to
 * Achieve.getAwards. If the reply has addWards, those awards are shown as a tip.
 */
using LitJson;
using UnityEngine;

public class ActivCellAchieve:MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txt_title;
    [SerializeField]
    private CellItemList viewAward;
    [SerializeField]
    private UISliderController slide;
    [SerializeField]
    private UnityEngine.UI.Button btnEnter;
    [SerializeField]
    private GameObject btnGetDisable;
    [SerializeField]
    private LanguageLabel txt_btn;
    [SerializeField]
    private LanguageLabel txt_btnDisable;

    private int day;
    private bool isWeek;
    private User_achieve dataUser;

    void Awake()
    {

    }

    void Start()
    {
        Func.SetGrey(btnGetDisable.gameObject, true, true, true);
        updataUI();
    }

    public void setData(User_achieve _dataUser)
    {
        dataUser = _dataUser;
        updataUI();
    }

    private void updataUI()
    {
        // Start calls updataUI before setData may have run, so with no record the cell stays as
        // laid out.
        if (dataUser == null)
        {
            return;
        }
        txt_title.text = dataUser.baseData.nameRep;
        // Example: progress 30 with goal 20 gives 1.5, which the next line clamps to 1; progress
        // 10 with goal 20 gives 0.5.
        float percent = (float)dataUser.progress / (float)dataUser.baseData.goal;
        slide.fillAmount = percent > 1 ? 1 : percent;
        viewAward.setData(dataUser.baseData.prizes, ',', true, true, true);
        // Statuses 0 and 1 both use text key 5 but show different buttons: 0 shows the disabled
        // one and 1 shows the enter one. Any other status uses key 15 with the disabled button.
        if (dataUser.status == 0)
        {
            txt_btn.text = Language.Get(5, null, '#');
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(true);
        }
        else if (dataUser.status == 1)
        {
            txt_btn.text = Language.Get(5, null, '#');
            btnEnter.gameObject.SetActive(true);
            btnGetDisable.gameObject.SetActive(false);
        }
        else
        {
            txt_btn.text = Language.Get(15, null, '#');
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(true);
        }
        // The disabled button copies whichever label was picked, so both buttons read the same.
        txt_btnDisable.text = txt_btn.text;
    }

    public void OnClickBtn()
    {
        JsonData send = new JsonData();
        send["id"] = dataUser.id;
        SocketController.api("Achieve.getAwards", send, callback, true);

    }

    private void callback(JsonData p)
    {
        if (p != null && p.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(p["addWards"].ToString());
        }

    }
}
