/*
 * Drives one row of a mail list: title, the first prize cell, read or greyed state, and a
 * countdown to the mail's end time, with a click that opens the shared detail panel. SetContent is
 * the entry point. Its first call stores the detail panel, fills the title and prize, and
 * registers the click. Later calls run the callback from SetCloseCallBack and only refresh the
 * read state, order and timer. Update redraws the countdown about once a second until the end time
 * passes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Mail.Script
{
	public class MailItem : MonoBehaviour
	{

		[SerializeField]
		TextMeshProUGUI       txt_Time;
		[SerializeField]
		Text       txt_Poster;
		[SerializeField]
		TextMeshProUGUI       txt_Title;
		[SerializeField]
		GameObject trans_Prize;
		[SerializeField]
		GameObject iconNoPrize;
		[SerializeField]
		Button     btn_readMail;
		[SerializeField]
		GameObject img_finish;
		[SerializeField]
		GameObject moveTarget;
		[SerializeField]
		Image      img_font;
		
		private CommonCell     cell;
		private bool           isFirst = true;
		private bool           isUpdateTime = true;
		private User_mail      userMail;
		private MailDetail     m_mailDetail;
		private System.Action  callBack;
		private RectTransform  rect;
		private iTween         tween;
		private Vector2        endVector2;
		private float          t;
		
		public User_mail UserMail
		{
			get { return userMail;}
			set { userMail = value; }
		}

		private void Awake()
		{
			txt_Time.text=txt_Title.text=txt_Poster.text = string.Empty;
		}      
		
		public void SetCloseCallBack(System.Action _cb)
		{
			callBack = _cb;
		}
		
		public void SetContent(User_mail _userMail, MailDetail _m_mailDetail, bool setIndex = false)
		{
			trans_Prize.transform.parent.gameObject.SetActive(_userMail.prizes != string.Empty);
			iconNoPrize.gameObject.SetActive(_userMail.prizes == string.Empty);
			// A deleted mail closes the detail panel stored by an earlier call and destroys this
			// row before any field is touched.
			if (_userMail.status == (int) ENUM_MAIL_STATUS.DELECT)
			{
				m_mailDetail.DisplayDetailPanel(false);
				DestroyThis();
				return;
			}
			userMail = _userMail;
			// The isFirst guard means the click listener is added only once, and the title, prize
			// and expiry text are set only once.
			if (isFirst)
			{
				isFirst = false;
				m_mailDetail = _m_mailDetail;
				
				// A 15-character title shows its first 12 characters followed by "...".
				if (userMail.title.Length > 12)
				{
					txt_Title.text = userMail.title.Substring(0, 12) + "...";
				}
				else
				{
					txt_Title.text = userMail.title.ToString();
				}
				
				// Only the first comma-separated prize is shown, so "a,b" shows "a". An empty
				// prize string yields no entries and no cell.
				string[] prizes = userMail.prizes.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
				if (prizes.Length > 0)
				{
					if (cell == null)
					{
						
						cell = CommonCell.Create(trans_Prize.transform, prizes[0]);
					}
					else
					{
						cell.Data = new CommonCellData(prizes[0]);
					}
				}

				btn_readMail.onClick.AddListener(DisplayDetail);
				// An already expired mail shows fixed localized text, and isUpdateTime stops both
				// SetContent and Update from rewriting it.
				if (userMail.endtime < Singleton.Instance.curServerTime)
				{
					txt_Time.text = Language.Get(35004);
					isUpdateTime = false;
				}
			}
			else
			{
				if (callBack != null)
				{
					callBack();
				}
			}
			
			// A read mail shows the finished mark only if it had prizes, and greys both the prize
			// cell and the font image.
			if (userMail.status == (int) ENUM_MAIL_STATUS.READ)
			{
				img_finish.gameObject.SetActive(userMail.prizes != string.Empty);
				if (cell)
				{
					cell.setGrey(true);
				}
				Func.SetGrey(img_font.gameObject, true);
			}
			else
			{
				img_finish.gameObject.SetActive(false);
				if (cell)
				{
					cell.setGrey(false);
				}
				Func.SetGrey(img_font.gameObject, false);
			}

			if (setIndex)
			{
				// Moves the row to the index of the matching id in the global mail list. With no
				// break, the last match wins.
				for (int i = 0; i < DataPort.mail.user_mail.Count; i++)
				{
					if (DataPort.mail.user_mail[i].id == _userMail.id)
					{
						transform.SetSiblingIndex(i);
					}
				}
			}
			
			if (isUpdateTime)
			{
				setTxtInfo();
			}
		}
		
		/// <summary>
		/// On its first call, caches moveTarget's RectTransform and its starting anchored position,
		/// then drops any tween reference.
		/// </summary>
		public void show()
		{
			if (rect == null)
			{
				rect = moveTarget.GetComponent<RectTransform>();
				endVector2 = rect.anchoredPosition;
			}
			
			if (tween != null)
			{
				tween = null;
			}
		}

		//显示细节
		public void DisplayDetail()
		{
			m_mailDetail.DisplayDetailPanel(true, this);
		}

		private void Update()
		{
			if (!isUpdateTime) return;
			// t accumulates frame time and resets after passing 1 second, so the text refreshes
			// roughly once a second. Once the end time is reached, updates stop and the last text
			// stays.
			if (userMail != null && userMail.endtime > Singleton.Instance.curServerTime)
			{
				t += Time.deltaTime;
				if (t > 1)
				{
					t = 0;
					setTxtInfo();
				}
			}
		}

		private void setTxtInfo()
		{
			// The remaining seconds are converted through a string to int, then formatted as
			// "xx:xx:xx".
			int timeCD = int.Parse((userMail.endtime - Singleton.Instance.curServerTime).ToString());
			txt_Time.text = Func.dateFormat("xx:xx:xx", timeCD, true, false);
		}
		
		//消失
		public void DestroyThis()
		{
			Destroy(gameObject);
		}
		
		/// <summary>
		/// Releases the prize cell so it is cleared along with the row.
		/// </summary>
		private void OnDestroy()
		{
			if(cell) cell.Clear();
			cell = null;
		}

	}
}
