using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one group of role heads with a label. All strings except the last are head icon names, and
/// the last is the label. Slot 0 slides in from x 650 on the right, and slot 1 slides in from the
/// left and sits 150 units lower. On arrival the group starts fading and slides out past the
/// opposite edge, then destroys itself when alpha reaches zero.
/// </summary>
public class RoleGropShow : MonoBehaviour
{
    [SerializeField] private Image[] imageArray;
    [SerializeField] private Image[] parentArray;
    [SerializeField] private Text textName;
    [SerializeField] private CanvasGroup cgroup;
    private RectTransform rect;
    private int index;

    public void init(string[] ke, int y = 0)
    {
        // parentArray and imageArray need at least ke.Length - 1 entries; slots beyond that keep
        // the prefab's state.
        for (int i = 0; i < ke.Length - 1; i++)
        {
            parentArray[i].gameObject.SetActive(true);
            imageArray[i].sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", ke[i]);
        }

        textName.text = ke[ke.Length - 1];
        // index remembers the slot so Complete can choose which side the group leaves by.
        index = y;
        rect = GetComponent<RectTransform>();
        if (y == 0)
        {
            // y is 0 on this branch, so the vertical offset is zero; only slot 1 is lowered by
            // 150.
            rect.anchoredPosition = new Vector2(650, rect.anchoredPosition.y - 150 * y);
            rect.DOLocalMoveX(0f, 0.5f).SetEase(Ease.InExpo).OnComplete(Complete);
        }
        else
        {
            rect.anchoredPosition = new Vector2(-650f, rect.anchoredPosition.y - 150 * y);
            rect.DOLocalMoveX(0f, 0.5f).SetEase(Ease.InExpo).OnComplete(Complete);
        }
    }

    private void Complete()
    {
        // The fade starts 1 s after arrival and removes 0.1 alpha every 0.1 s, while the exit
        // slide starts after 0.8 s.
        InvokeRepeating("KeepEnd", 1f, 0.1f);
        if (index == 0)
        {
            rect.DOLocalMoveX(-700f, 0.5f).SetEase(Ease.InExpo).SetDelay(0.8f).OnComplete(Complete);
        }
        else
        {
            rect.DOLocalMoveX(700f, 0.5f).SetEase(Ease.InExpo).SetDelay(0.8f).OnComplete(Complete);
        }
    }

    private void KeepEnd()
    {
        cgroup.alpha -= 0.1f;
        if (cgroup.alpha <= 0)
        {
            CancelInvoke("KeepEnd");
            Destroy(gameObject);
        }
    }

    public void ScrollDown()
    {

        rect.DOLocalMoveY(rect.anchoredPosition.y - 80f, 1f).SetEase(Ease.InExpo);
    }


    private void Reset()
    {
        cgroup.alpha = 1f;
        if (!rect)
        {
            rect.anchoredPosition = new Vector3(0f, rect.anchoredPosition.y);
        }
    }
}
