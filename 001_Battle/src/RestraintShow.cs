/*
 * Shows one banner for a counter relation between two roles. init chooses the background sprites
 * by side, loads both head icons, and places the banner off-screen on the left, lowered by y. It
 * then slides the banner in. After arriving, the banner waits three seconds, fades out in 0.1
 * alpha steps and destroys itself. ScrollDown moves an existing banner down 80 units to make room
 * for a new one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class RestraintShow : MonoBehaviour
{
    [SerializeField] private Image KeHead;
    [SerializeField] private Image keBg;

    [SerializeField] private Image ToKeHead;
    [SerializeField] private Image tokeBg;

    [SerializeField] private Image Bg;

    [SerializeField] private Image KeShow;


    [SerializeField] private Sprite[] imageArray;
    [SerializeField] private CanvasGroup cgroup;
    private RectTransform rect;

    /// <param name="type">1 我方克敌方；2 敌方克我方</param>
    public void init(int type = 1, string ke = "", string toke = "", float y = 0)
    {
        // Type 1 uses sprites 0, 2, 4 and 6; any other type uses 1, 3, 6 and 5, so imageArray
        // needs at least seven entries.
        if (type == 1)
        {
            Bg.sprite = imageArray[0];
            KeShow.sprite = imageArray[2];
            keBg.sprite = imageArray[4];
            tokeBg.sprite = imageArray[6];
            tokeBg.SetNativeSize();
            keBg.SetNativeSize();
        }
        else
        {
            Bg.sprite = imageArray[1];
            KeShow.sprite = imageArray[3];
            keBg.sprite = imageArray[6];
            tokeBg.sprite = imageArray[5];
            tokeBg.SetNativeSize();
            keBg.SetNativeSize();
        }

        KeHead.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", ke);
        ToKeHead.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", toke);

        if (!rect)
        {
            rect = GetComponent<RectTransform>();
        }


        // For example, y = 80 places the banner at (-500, 100); the caller passes 80 per banner
        // already shown.
        rect.anchoredPosition = new Vector2(-500, 180 - y);
        // The banner slides to local x -240 over 1.5 s after a 1.2 s delay; Complete then starts
        // the fade.
        rect.DOLocalMoveX(-240, 1.5f).SetEase(Ease.InExpo).SetDelay(1.2f).OnComplete(Complete);
    }


    private void Complete()
    {
        // The fade begins 3 s after arrival; ten steps of 0.1 every 0.1 s bring alpha to zero
        // about one second later.
        InvokeRepeating("KeepEnd", 3f, 0.1f);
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
