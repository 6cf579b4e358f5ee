/*
 * One day button of the seven-day window. SetStatus enables or locks the button and picks its
 * status art, and a press on a locked button shows a notice. When the toggle turns on, the button
 * asks the controller to load its day.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivityCrazyDayBtn : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private int index;
    [SerializeField] private Image imgCover;
    [SerializeField] private Toggle toggle;
    [SerializeField] private Image imgStatus;
    [SerializeField] private Sprite[] sprStatus;
    [SerializeField] private TextMeshProUGUI txt_status;

    public ActivityCrazyController activityCrazyController;

    public void SetStatus(bool type)
    {
        toggle.interactable = type;
        imgCover.gameObject.SetActive(!type);
        // An ended activity takes precedence: after sevenActEndTime every button shows sprite 2,
        // open or not.
        if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime)
        {
            imgStatus.sprite = sprStatus[2];
            txt_status.text = Language.Get(55050);
        }
        else if (type)
        {
            imgStatus.sprite = sprStatus[1];
            txt_status.text = Language.Get(352);
        }
        else
        {
            imgStatus.sprite = sprStatus[0];
            txt_status.text = Language.Get(353);
        }
        imgStatus.SetNativeSize();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!toggle.interactable)
        {
            DataPort.tip.ViewSys(Language.Get(168));
        }
    }

    public void OnChangeDay(bool type)
    {
        if (type)
        {
            // index is the day number matched against each entry's days value.
            activityCrazyController.SelectDay(index);
        }
    }

    public void SetToggle()
    {
        toggle.isOn = true;
    }
}
