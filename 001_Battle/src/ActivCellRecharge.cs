/*
 * Shows one achievement row with the same title, capped progress bar and prize list as the
 * achievement cell. It keeps a single enter button and only toggles whether that button can be
 * clicked. setData must come first, because Start does nothing and updataUI reads dataUser
 * directly. A click claims the prizes through Achieve.getAwards by record id and shows any
 * addWards in the reply.
 */
using LitJson;
using UnityEngine;

public class ActivCellRecharge : MonoBehaviour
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
    private LanguageLabel txt_btn;
    [SerializeField]
    private GameObject completeImg;

    private int day;
    private bool isWeek;
    private User_achieve dataUser;
    
    void Start()
    {
        
    }

    public void setData(User_achieve _dataUser)
    {
        dataUser = _dataUser;
        updataUI();
    }
    
    private void updataUI()
    {
        txt_title.text = dataUser.baseData.nameRep;
        float percent = (float)dataUser.progress / (float)dataUser.baseData.goal;
        slide.fillAmount = percent > 1 ? 1 : percent;
        viewAward.setData(dataUser.baseData.prizes, ',', true, true, true);

        // Only status 1 makes the button clickable. Status 0 keeps the key 5 text, and any other
        // status switches to key 15.
        if (dataUser.status == 0)
        {
            txt_btn.text = Language.Get(5, null, '#');
            btnEnter.interactable = false;
        }
        else if (dataUser.status == 1)
        {
            txt_btn.text = Language.Get(5, null, '#');
            btnEnter.interactable = true;
        }
        else
        {
            txt_btn.text = Language.Get(15, null, '#');
            btnEnter.interactable = false;
        }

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
