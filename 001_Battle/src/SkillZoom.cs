/*
 * Drives a temporary camera size during a skill, fed by OnUpdateSkill with the skill's progress.
 * The first call while idle clones the role's SkillZoomVo and fixes the hold size. Later calls
 * tween curCameraSize toward it once progress passes timeStartZoom, tween again at timeStartHold
 * if it was not reached, and release at timeEndHold. While one role's zoom is active, other roles'
 * calls are ignored.
 */
using M;
using DG.Tweening;

public enum SkillZoomState
{
    None,
    StartZoom,
    StartHold,
    EndHold,
};

public class SkillZoomVo
{
    public int roleHash;
    public float timeStartZoom;
    public float timeStartHold;
    public float timeEndHold;
    public bool isAdd;
    public float cameraSize;

    public SkillZoomVo(int roleHash)
    {
        this.roleHash = roleHash;
        DefaultConfit();
    }

    /// <summary>
    /// Progress thresholds are 0.1, 0.4 and 0.8. isAdd makes cameraSize an offset added to the
    /// camera's end field.
    /// </summary>
    private void DefaultConfit()
    {
        timeStartZoom = 0.1f;
        timeStartHold = 0.4f;
        timeEndHold = 0.8f;
        isAdd = true;
        cameraSize = 2;
    }

    public SkillZoomVo Clone()
    {
        return new SkillZoomVo(roleHash)
        {
            timeStartZoom = this.timeStartZoom,
            timeStartHold = this.timeStartHold,
            timeEndHold = this.timeEndHold,
            isAdd = this.isAdd,
            cameraSize = this.cameraSize
        };
    }
}

public class SkillZoom : M.BaseISingleton<SkillZoom>
{
    private SkillZoomVo zoomVo;
    public float curCameraSize { get; private set; }

    private float holdCameraSize;
    
    public bool isHandling
    {
        get { return zoomVo != null; }
    }

    private SkillZoomState curState;

    public void OnUpdateSkill(float skillFrameRate, float skillTotalTime, SkillZoomVo vo)
    {
        // A call that arrives already past timeEndHold does not start a zoom.
        if ((isHandling && vo.roleHash != zoomVo.roleHash) || (!isHandling && skillFrameRate >= vo.timeEndHold))
            return;

        if (!isHandling)
            StartSkillCamera(vo);

        if (skillFrameRate >= zoomVo.timeEndHold)
        {
            if (curState == SkillZoomState.EndHold)
                return;
            curState = SkillZoomState.EndHold;

            CancelSkillCamera();
        }
        else if (skillFrameRate >= zoomVo.timeStartHold)
        {
            if (curState == SkillZoomState.StartHold)
                return;
            curState = SkillZoomState.StartHold;

            if (curCameraSize != holdCameraSize)
            {
                ITweenCameraSize(curCameraSize, holdCameraSize, skillTotalTime * 0.1f);
            }
        }
        else if (skillFrameRate >= zoomVo.timeStartZoom)
        {
            if (curState == SkillZoomState.StartZoom)
                return;
            curState = SkillZoomState.StartZoom;

            // The duration is the skill time left until the hold point, e.g. total 2 at progress
            // 0.15 gives 2 × (0.4 − 0.15) = 0.5.
            ITweenCameraSize(curCameraSize, holdCameraSize, skillTotalTime * (vo.timeStartHold - skillFrameRate));
        }
    }

    private void ITweenCameraSize(float form, float to, float time)
    {
        float val = form;

        // Tweens a local value and copies it to curCameraSize on each update. SetTarget ties the
        // tween to this gameObject, so DOTween.Kill in CancelSkillCamera stops it.
        var t = DOTween.To(() =>
        {
            return val;
        },
        (float x) =>
        {
            val = x; 
        },
        to, time).OnUpdate(() =>
        {
            curCameraSize = val;
        }).SetTarget(gameObject);
    }

    private void StartSkillCamera(SkillZoomVo vo)
    {
        zoomVo = vo.Clone();
        if (vo.isAdd)
        {
            holdCameraSize = CameraManager.I.endCameraField + vo.cameraSize;
        }
        else
        {
            holdCameraSize = vo.cameraSize;
        }
        curCameraSize = CameraManager.I.curCameraField;
    }

    /// <summary>
    /// Clears zoomVo and kills the tweens. curState stays EndHold, so the next zoom's StartZoom
    /// step still runs.
    /// </summary>
    private void CancelSkillCamera()
    {
        zoomVo = null;
        DOTween.Kill(this.gameObject);
    }

    public void CancelSkillCamera(int roleHash)
    {
        if (isHandling && zoomVo.roleHash == roleHash)
        {
            CancelSkillCamera();
        }
    }
}
