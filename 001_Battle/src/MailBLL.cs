/*
 * Keeps the current user's mail list and the base mail table, both rebuilt from server replies,
 * and wraps the Mail.* socket requests. GetMails sends Mail.MyMails, and GetMails_cb swaps in new
 * collections; CheckForMail does the same for the list alone. Read, prize, delete and one-key
 * requests only forward the reply to the caller and leave the local list unchanged. Prize claims
 * then also raise actionGetMailPrize.
 */
using DB;
using System;
using System.Collections.Generic;

/// <summary>
/// 邮件相关业务类
/// </summary>
public class MailBLL : IPort
{
    /// <summary>
    /// Raised after the caller's callback on each single or one-key prize claim; Destroy clears it.
    /// </summary>
    public Action actionGetMailPrize;
    private List<User_mail> _user_mail = new List<User_mail>();

    private Dictionary<int, Base_mail> _base_mail = new Dictionary<int, Base_mail>();

    /// <summary>
    /// 当前用户的邮件列表
    /// </summary>
    public List<User_mail> user_mail
    {
        get { return _user_mail; }
    }

    /// <summary>
    /// 邮件相关基础数据
    /// </summary>
    public Dictionary<int, Base_mail> base_mail
    {
        get { return _base_mail; }
    }

    ~MailBLL()
    {

    }

    /// <summary>
    /// 邮件列表是否有未读邮件
    /// </summary>
    /// <returns></returns>
    public bool Available()
    {
        // Status 0 counts as unread; an empty list gives false.
        for (int i = 0; i < _user_mail.Count; i++)
        {
            if (_user_mail[i].status == 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 更新数据中相关邮件的状态
    /// </summary>
    /// <param name="idArr"></param>
    /// <param name="status"></param>
    public void UpdataStatus(string[] idArr, int status)
    {
        #region
        // Ids that are not integers are skipped. Every mail whose id matches one of the parsed ids
        // gets the new status.
        int _iLenth = user_mail.Count;
        foreach (var item in idArr)
        {
            for (int i = 0; i < _iLenth; i++)
            {
                int _iid;
                if (int.TryParse(item, out _iid) && user_mail[i].id == _iid)
                {
                    user_mail[i].status = status;
                }
            }
        }
        #endregion
    }

    public void sortUserMailList()
    {
        _user_mail.Sort(soft2);
    }

    /// <summary>
    /// Orders by id descending: ids 3, 9, 5 become 9, 5, 3.
    /// </summary>
    private int soft2(User_mail x, User_mail y)
    {
        double _xx = x.id;
        double _yy = y.id;

        if (_xx > _yy)
        {
            return -1;
        }

        if (_xx < _yy)
        {
            return 1;
        }

        return 0;
    }
    /// <summary>
    /// Score made of a status weight plus the days left until endTime. Status 1 with endTime two
    /// days after the server time gives 900000 + 2 = 900002. Statuses other than 0, 1 and 2 weigh
    /// 0.
    /// </summary>
    private double softMath(int status, int endTime)
    {
        int _i = 0;
        if (status == 0)
        {
            _i = 1000000;
        }
        else if (status == 1)
        {
            _i = 900000;
        }
        else if (status == 2)
        {
            _i = 1;
        }
        return _i + (endTime - Singleton.Instance.curServerTime) / 60d / 60d / 24d;
    }

    /// <summary>
    /// 获取邮件列表
    /// </summary>
    /// <param name="_cb"></param>
    public void GetMails(Action _cb, bool isGetLine = true)
    {
        Action<LitJson.JsonData> _hcb = (j) =>
        {
            GetMails_cb(j, _cb);
        };
        // With isGetLine false, no request is sent and _cb never runs.
        if (isGetLine)
        {
            var jd = new LitJson.JsonData();
            SocketController.api("Mail.MyMails", jd, _hcb, true);
        }
    }
    /// <summary>
    /// 获取列表回调函数
    /// </summary>
    /// <param name="j"></param>
    /// <param name="_cb"></param>
    public void GetMails_cb(LitJson.JsonData j, Action _cb = null)
    {
        // Both collections are replaced rather than merged, so a reply missing "baselist" or
        // "list" leaves that collection empty. A repeated base id makes Dictionary.Add throw.
        _base_mail = new Dictionary<int, Base_mail>();
        if (j.Keys.Contains("baselist"))
            for (int i = 0; i < j["baselist"].Count; i++)
            {
                var _base = new Base_mail(j["baselist"][i]);
                _base_mail.Add(_base.Id, _base);
            }
        _user_mail = new List<User_mail>();
        if (j.Keys.Contains("list"))
            for (int i = 0; i < j["list"].Count; i++)
            {
                _user_mail.Add(new User_mail(j["list"][i]));
            }

        if (_cb != null)
        {
            _cb();
        }
    }
    /// <summary>
    /// The list of the timed Mail.MyMails poll (CheckForMailNew) replaces the mail list. The first
    /// reply repeats the login data, whose red points are already shown; later ones refresh them.
    /// </summary>
    public void CheckForMail(LitJson.JsonData list, bool isLoginData)
    {
        // Unlike GetMails_cb, this leaves base_mail untouched.
        _user_mail = new List<User_mail>();
        for (int i = 0; i < list.Count; i++)
        {
            _user_mail.Add(new User_mail(list[i]));
        }
        if (!isLoginData)
        {
            DataPort.redMessage.UpdateMessageByName("menu/mail", null);
            DataPort.redMessage.UpdateMessageByName("menu", null);
        }
    }

    /// <summary>
    /// 读取邮件
    /// </summary>
    /// <param name="id"></param>
    /// <param name="_cb"></param>
    public void ReadUserMail(int id, Action<LitJson.JsonData> _cb)
    {
        var jd = new LitJson.JsonData();
        // The id is sent as a string. The local list is not updated here.
        jd["id"] = id.ToString();
        SocketController.api("Mail.ReadMail", jd, _cb, true);
    }
    /// <summary>
    /// 领取一封邮件附件
    /// </summary>
    /// <param name="id"></param>
    /// <param name="_cb"></param>
    public void GetMailPrize(int id, Action<LitJson.JsonData> _cb)
    {
        var jd = new LitJson.JsonData();
        jd["id"] = id.ToString();

        Action<LitJson.JsonData> cb = (d) =>
        {
            // The caller's callback runs before actionGetMailPrize.
            _cb(d);
            if (actionGetMailPrize != null)
            {
                actionGetMailPrize();
            }
        };

        SocketController.api("Mail.GetPrize", jd, cb, true);
    }

    /// <summary>
    /// 删除一封邮件
    /// </summary>
    /// <param name="id"></param>
    /// <param name="_cb"></param>
    public void DelMail(int id, Action<LitJson.JsonData> _cb)
    {
        var jd = new LitJson.JsonData();
        jd["id"] = id.ToString();
        SocketController.api("Mail.Delete", jd, _cb, true);
    }

    /// <summary>
    /// 一键领取邮件附件
    /// </summary>
    /// <param name="_cb"></param>
    public void OneKeyGetMail(Action<LitJson.JsonData> _cb)
    {
        var jd = new LitJson.JsonData();
        Action<LitJson.JsonData> cb = (d) =>
        {
            _cb(d);
            if (actionGetMailPrize != null)
            {
                actionGetMailPrize();
            }

        };
        SocketController.api("Mail.OneKeyGetAll", jd, cb, true);
    }

    /// <summary>
    /// Clears only the prize listener; mail data stays in memory.
    /// </summary>
    public void Destroy()
    {
        actionGetMailPrize = null;
    }
}
