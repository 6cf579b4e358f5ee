/// <summary>
/// User_mail.status: 0 unread, 2 read with its prizes claimed (MailDetail), 3 deleted.
/// </summary>
public enum ENUM_MAIL_STATUS
{
	READ = 2,
	DELECT = 3,
}
