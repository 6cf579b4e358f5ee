/*
 * Confirmation popup for exchanging a monster. setData puts the price and a quality-coloured name
 * into a localized question and shows the popup. onClickEnter checks the player's balance and
 * sends Monster.exchange; the reply shows any awards and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MonsterChangeTip : MonoBehaviour
{
    [SerializeField]
    Text txt_title;
    [SerializeField]
    Text txt_num;
    Base_monster data;
    int currTime;

    void Start()
    {

    }

    public void setData(Base_monster _data)
    {
        data = _data;
        if (data == null) return;

        txt_num.text = data.price.ToString();
        string name = "<color=#" + BaseIDSet.COLOR[data.quality] + ">【" + data.name + "】</color>？";
        txt_title.text = Language.Get(26029, new string[] { name });
        gameObject.SetActive(true);
    }

    public void onClickEnter()
    {
        if (DataPort.monsterC.userInfo.num < data.price)
        {
            DataPort.tip.ViewSys(Language.Get(26030));
        }
        else
        {
            // Sends are spaced at least 1 unit of curServerTime apart; currTime starts at 0, so
            // the first request is not held back once server time has reached 1.
            if (Singleton.Instance.curServerTime - currTime < 1)
            {
                return;
            }
            currTime = Singleton.Instance.curServerTime;
            LitJson.JsonData _data = new LitJson.JsonData();
            _data["mid"] = data.id;
            SocketController.api("Monster.exchange", _data, cb, true);
        }
    }
    void cb(LitJson.JsonData obj)
    {
        if (obj.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
        onClickClose();
    }
    public void onClickClose()
    {
        gameObject.SetActive(false);
    }

}
