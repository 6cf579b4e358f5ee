/*
 * Builds a mail from server JSON. Sender, uid and status always come from the JSON. Title,
 * content, prizes and timing come from the local mail template table when mid is found there, and
 * from the JSON otherwise.
 */
using LitJson;

public class User_mail
{
	public User_mail(JsonData jsondata)
	{
		// A null argument leaves every property at its default.
		if (jsondata != null) {
			this.id = (int)jsondata ["id"];
			this.mid = (int)jsondata ["mid"];
			this.sid = (string)jsondata ["sid"];
			this.sname = (string)jsondata ["sname"];
			this.savatar = (string)jsondata ["savatar"];
			this.scareer = (string)jsondata ["scareer"];
			this.uid = (int)jsondata ["uid"];
			this.status = (int)jsondata ["status"];
			// When the template exists, the JSON's own title, content and prizes are not read.
			if (DataPort.mail.base_mail.ContainsKey (this.mid) == true) {
				title = DataPort.mail.base_mail [this.mid].Title;
				content = DataPort.mail.base_mail [this.mid].Content;
				prizes = DataPort.mail.base_mail [this.mid].Prizes;
				time = DataPort.mail.base_mail [this.mid].Time;
				startlv = DataPort.mail.base_mail [this.mid].Startlv;
				endlv = DataPort.mail.base_mail [this.mid].Endlv;
				regtime_s = DataPort.mail.base_mail [this.mid].Regtime_s;
				regtime_e = DataPort.mail.base_mail [this.mid].Regtime_e;
				starttime = DataPort.mail.base_mail [this.mid].Starttime;
				endtime = DataPort.mail.base_mail [this.mid].Endtime;
				url = DataPort.mail.base_mail [this.mid].url;
			} else {
				// Without a template only these four fields are read. The JSON key expirationTime
				// fills endtime, while time, startlv, endlv, regtime_s, regtime_e and starttime
				// stay 0 and url stays null.
				this.prizes = (string)jsondata ["prizes"];
				this.endtime = (int)jsondata ["expirationTime"];
				this.content = (string)jsondata ["content"];
				this.title = (string)jsondata ["title"];
			}
		}
	}

	public int id { get;set; }
	public int mid { get;set; }
	public string sid { get;set; }
	public string sname { get;set; }
	public string savatar { get;set; }
	public string scareer { get;set; }
	public int uid { get;set; }
	public string title { get;set; }
	public string content { get;set; }
	public string prizes { get;set; }
	public int time { get;set; }
	public int startlv { get;set; }
	public int endlv { get;set; }
	public int regtime_s { get;set; }
	public int regtime_e { get;set; }
	public int starttime { get;set; }
	public int endtime { get;set; }
	public int status { get;set; }
	public string url { get;set; }
}
