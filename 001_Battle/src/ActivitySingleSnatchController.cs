/*
 * Shows one plan in its own window: UpdateUI fills the title and a single snatch panel from Data.
 * The title backing widens with the name length, and the panel is destroyed along with the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivitySingleSnatchController : UIViewController<Base_plan>
{
    [SerializeField] private Transform content;
    [SerializeField] private GameObject pref;
    [SerializeField] private ActivityPlanPanelSnatch snatch;
    [SerializeField] private Text txt_title;
    [SerializeField] private RectTransform titleBg;
    private void Start()
    {
    }

    private void Update()
    {
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    /// <summary>
    /// A pref copy is instantiated only while snatch is unassigned; later calls refill that same
    /// panel.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (snatch == null)
        {
            snatch = Instantiate(pref).GetComponent<ActivityPlanPanelSnatch>();
        }
        // Passing false for worldPositionStays keeps the prefab's local layout under content
        // instead of its old world position.
        snatch.transform.SetParent(content, false);
        snatch.setData(Data);
        txt_title.text = Data.name;
        // The width is 48 per character plus 40. For example, a 5-character name gives 5*48+40 =
        // 280.
        titleBg.SetWdith(Data.name.Length * 48 + 40);
    }
    public void OnClickClose()
    {
        MainController.CloseUI("ActivitySingleSnatch");
    }

    private void OnDestroy()
    {
        if (snatch != null)
        {
            Destroy(snatch.gameObject);
        }
    }
}
