/*
 * Slides photo cells sideways in a loop through a data list. SetData stores the vo, Reset places
 * the cells WIDTH apart with data from startPosition and sets the first wait, and Play and Stop
 * turn the countdown in Update on and off. Each time the wait runs out, Moving tweens the outgoing
 * and incoming cells one WIDTH left. When the tween ends, the outgoing cell moves to the incoming
 * cell's old spot and takes the next entry.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhotoViewController : MonoBehaviour
{
    [SerializeField] private Transform container = null;
    [SerializeField] private PhotoViewCell[] cells = null;

    private int position = -1;
    private int cellPosition;
    /// <summary>
    /// -1 means stopped; any other value lets Update count down.
    /// </summary>
    private int status = -1;
    private float waitTime;
    private float WIDTH = 120f;
    private bool isMoving;
    void Start()
    {

    }

    void Update()
    {
        if (status == -1) return;
        float deltaTime = Time.deltaTime;
        waitTime -= deltaTime;

        // isMoving blocks a new slide until the current tween's completion clears it.
        if(waitTime <= 0 && !isMoving)
        {
            isMoving = true;
            Moving();
        }
    }

    private void Moving()
    {
        var prevPosition = cellPosition;
        var nextPosition = (cellPosition + 1) >= cells.Length ? 0 : (cellPosition + 1);
        var preV = cells[nextPosition].rectTransform().position;
        var p = new Vector3(preV.x, preV.y, preV.z);
        // Alternates between 0 and 1, so two cells take turns being the outgoing one.
        cellPosition = (cellPosition + 1) % 2;
        for (int i = 0; i < cells.Length / 2; i++)
        {    
            // Duration is WIDTH / speed; for example, speed 60 moves the 120 units in 2 s.
            cells[prevPosition].rectTransform().DOLocalMoveX(WIDTH * (i * 2 - 1), 1f * WIDTH / Data.speed, false).SetEase(Ease.Linear).OnComplete(() => {
                cells[prevPosition].rectTransform().position = p;
                waitTime = Data.interval;
                // Advances position with wrap-around and loads the entry after it; for example,
                // with 3 entries and position 2, position becomes 0 and entry 1 goes into the
                // recycled cell.
                position = (position + 1) >= Data.dataList.Count ? 0 : (position + 1);
                isMoving = false;
                var index = (position + 1) >= Data.dataList.Count ? 0 : (position + 1);
                cells[prevPosition].SetData(Data.dataList[index]);
            });
            cells[nextPosition].rectTransform().DOLocalMoveX(WIDTH * (i * 2 ), 1f * WIDTH / Data.speed, false).SetEase(Ease.Linear);
        }
    }

    public void SetData(PhotoViewVo vo)
    {
        this.Data = vo;
    }

    public void SetData(string value)
    {
        
    }

    private PhotoViewVo Data { get; set; }

    public void Reset()
    {
        if(Data.dataList.Count <= 0)return;
        // A start at or beyond Count is reset to 0.
        if(Data.startPosition >= Data.dataList.Count) Data.startPosition = 0;

        position = Data.startPosition;
        cellPosition = 0;
        
        if(Data.dataList.Count > 1)
        {
            if(Data.startPosition == Data.dataList.Count - 1)
            {
            }
            else
            {
                for (int i = 0; i < cells.Length; i++) 
                {
                    cells[i].SetData(Data.dataList[Data.startPosition+i]);
                    cells[i].rectTransform().anchoredPosition = new Vector2(i * WIDTH, 0);
                }
            }
        }
        else
        {
        }

        // A non-positive interval falls back to 3 s before the first slide.
        waitTime = Data.interval > 0 ? Data.interval : 3f;
    }

    public void PositionInit()
    {
    }
    public void Pause()
    {

    }

    public void Play()
    {
        status = 1;
    }

    public void Stop()
    {
        status = -1;
    }
}
