/*
 * Scrolls queued text lines through a two-cell banner. InsertData appends lines to the settings
 * list; if the list was empty, it loads the next cell and starts a wait. Update counts the wait
 * down, then Moving slides the cells left with DOTween. When a slide finishes, the line just shown
 * is removed from the front of the list. The outgoing cell then takes the next line, is parked at
 * the incoming cell's start, and the wait restarts from interval. SetData must be called before
 * anything plays, and Pause and Play gate Update through status.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Playback settings: speed in local units per second and interval as the seconds to wait between
/// slides.
/// </summary>
public class LuckyGameRunningMessagePlayVo
{
    public int startPosition;
    public float speed = 200;
    public float interval = 5;
    public List<LuckyGameRunningMessageVo> dataList = new List<LuckyGameRunningMessageVo>();
    public int[] direction = new int[2] { -1, 0 };
    public int mode = 1;
    public float tween = 0.6f;
}

public class LuckyGameRunningMessageController : MonoBehaviour
{
    [SerializeField]
    private GameObject fx_Note;
    float WIDTH = 520f;
    float LEFT_POINT = -550f;
    private LuckyGameRunningMessageVo currentVo;
    private float waitTime;
    private float MEDIUM;
    private int position;
    private bool isMoving;
    private int cellPosition;

    [SerializeField]
    LuckyGameRunningMessageCell[] cells;

    private LuckyGameRunningMessagePlayVo Data { set; get; }

    private int direction = -1;


    private int status = 1;

    // Use this for initialization
    void Start()
    {

    }

    public void SetData(LuckyGameRunningMessagePlayVo vo)
    {
        Data = vo;
    }

    // Update is called once per frame
    void Update()
    {
        // A status of 0 from Pause freezes the wait countdown and stops new slides; a tween
        // already under way still finishes.
        if (status != 1 || Data == null)
        {
            return;
        }
        float delta = Time.deltaTime;
        if (waitTime > 0)
        {
            waitTime -= delta;
        }
        else
        {
            CheckForFxNote();
            // isMoving stays true until the tween's OnComplete, so only one slide runs at a time.
            if (!isMoving && IsCanMoving())
            {
                isMoving = true;
                fx_Note.SetActive(false);
                Moving();
            }
        }
    }

    bool IsCanMoving()
    {
        if (Data == null) return false;

        return Data.dataList.Count > 0;

    }


    /// <summary>
    /// With two cells, the loop runs once (i = 0). The current cell moves to local x -520 and the
    /// next cell to 0, each over 520 / speed seconds, which is 2.6 s at speed 200. nextPosition is
    /// taken before cellPosition toggles between 0 and 1.
    /// </summary>
    void Moving()
    {
        int prevPosition = cellPosition;

        int nextPosition = cellPosition + 1 >= cells.Length ? 0 : (cellPosition + 1);

        Vector3 nextPositionData = cells[nextPosition].rectTransform().position;
        // Copy of the incoming cell's starting world position; the outgoing cell is parked there
        // so it can slide in next time.
        Vector3 cureentPositionData = new Vector3(nextPositionData.x, nextPositionData.y, nextPositionData.z);

        cellPosition = (cellPosition + 1) % 2;
        //多字幕
        for (int i = 0; i < cells.Length / 2; i++)
        {
            RectTransform currentPositionRect = cells[prevPosition].rectTransform();

            currentPositionRect.DOLocalMoveX(WIDTH * (i * 2 - 1), 1.0f * WIDTH / Data.speed, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                waitTime = Data.interval;
                isMoving = false;
                fx_Note.gameObject.SetActive(true);
                // Drops the line just shown; the next line, if there is one, is written onto the
                // parked cell.
                ShiftVo();

                TraceText();
                if (Data.dataList.Count > 0)
                {
                    int tempIndex = 0;
                    cells[prevPosition].SetData(Data.dataList[tempIndex].content);
                }
                cells[prevPosition].rectTransform().position = cureentPositionData;
                cells[prevPosition].rectTransform().DOKill(true);


            });

            RectTransform tempPosi = cells[nextPosition].rectTransform();
            tempPosi.DOLocalMoveX(WIDTH * i * 2.0f, 1.0f * WIDTH / Data.speed, false).SetEase(Ease.Linear);
        }

    }

    void CheckForFxNote()
    {
        if (fx_Note.activeSelf)
        {
            if (Data.dataList.Count == 0)
            {
                fx_Note.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reset runs only when the list was empty before, so new lines do not cut into a wait or slide
    /// already running. When Data is null, the lines are not stored.
    /// </summary>
    public void InsertData(List<LuckyGameRunningMessageVo> listVo)
    {
        if (Data != null)
        {
            int count = Data.dataList.Count;
            int previousCount = count;
            Data.dataList.AddRange(listVo);
            if (previousCount == 0)
            {
                Reset();
            }
        }
        TraceText();
    }

    /// <summary>
    /// Removes and returns the first queued line, or returns null when the queue is empty.
    /// </summary>
    LuckyGameRunningMessageVo ShiftVo()
    {
        LuckyGameRunningMessageVo vo = null;
        if (Data.dataList.Count >= 1)
        {
            vo = Data.dataList[0];
            Data.dataList.RemoveAt(0);
        }
        return vo;
    }

    bool firstReset;
    /// <summary>
    /// The first call lays the cells out 550 apart, starting at 0. The next line goes to cell 0
    /// only when cellPosition + 1 reaches the cell count, and to cell 1 otherwise. The wait falls
    /// back to 3 seconds when interval is not positive.
    /// </summary>
    public void Reset()
    {
        if (Data.dataList.Count <= 0)
        {
            return;
        }
        if (!firstReset)
        {
            InitCellsPosition();
            firstReset = true;
        }
        if (Data.dataList.Count >= 1)
        {
            int index1 = cellPosition + 1 >= cells.Length ? 0 : 1;
            cells[index1].SetData(Data.dataList[0].content);
        }

        waitTime = Data.interval > 0f ? Data.interval : 3f;
    }

    bool nonToHave;
    /// <summary>
    /// Copies the whole queue, one entry per line, into txtGet when that label is assigned.
    /// </summary>
    private void TraceText()
    {
        if (txtGet != null && Data != null)
        {
            string temp = string.Empty;

            for (int i = 0; i < Data.dataList.Count; i++)
            {
                temp = temp + Data.dataList[i].content + "\n";
            }

            txtGet.text = temp;
        }
    }

    [SerializeField]
    Text txtGet;

    void InitCellsPosition()
    {
        cellPosition = 0;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].transform.SetLocalPositionX(550 * i);
        }
    }


    public void Play()
    {
        status = 1;
    }

    public void Pause()
    {
        status = 0;
    }
}

public class LuckyGameRunningMessageVo
{
    public string content;
}
