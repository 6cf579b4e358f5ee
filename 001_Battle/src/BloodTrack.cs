/*
 * Keeps a health bar pinned above a role on the UI canvas and switches its ring sprite by
 * remaining health. Start reparents the bar under the object tagged "container", picks the career
 * icon and sets its first position. LateUpdate then maps the role's position from the main camera
 * into the canvas each frame. SetBlood updates the fill; when CanDestroy is false, it hides the
 * bar by zero scale at empty health instead of removing it. SetEnabled, SetEnabled2 and Reset
 * switch the component and its visibility on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using Battle.Buff;

public class BloodTrack : MonoBehaviour
{
	[SerializeField]
	Sprite[] CareerArray; 

    [SerializeField]
    Image bloodSlider;	//血条
	[SerializeField]
	Image CareerImage;	//角色职业
    [SerializeField]
    Image bloodImage;	//血条的背景光圈
    [SerializeField]
    Sprite[] _sprite;
    Camera uiCamera;	//ui相机
    float hight;		//角色头顶的高度
    public GameObject RoleObject;
    public RoleBase _base;
    public float h = 0;
    public float dataH = 0;
    public bool IsHight = false;
    public bool FixHight = false;
    public float offSetX;  //位置的偏移量：  xy 是运动的轴
	public 	float APoint = 0;
	public	float ApramHight = 0;
	Camera mainCamera;
	RectTransform r;					// 头顶
	public bool CanDestroy = true;
	float _Scale = 0.8f;

	private BuffUIController m_buffUIController;
	/// <summary>
	/// Returns the BuffUIController on this object, adding one the first time if none exists, and
	/// caches it.
	/// </summary>
	public BuffUIController buffUIController
	{
		get
		{
			if (m_buffUIController == null)
			{
				m_buffUIController = gameObject.GetComponent<BuffUIController>();
				if(m_buffUIController == null)
				{
					m_buffUIController = gameObject.AddComponent<BuffUIController>();
				}
			}
			return m_buffUIController;
		}
	}


    private void Start()
    {
        SetParent();

        if (_base != null && _base.Data != null && _base.Data.type != null && _base.Data.type == Belong.ROLE)
        {
            // career is counted from 1 here: career 1 uses CareerArray[0].
            var n1 = CareerArray[_base.career - 1];
            CareerImage.sprite = n1;
            CareerImage.SetNativeSize();
        }

        // An unset height defaults to 2.5 units above the role; dataH keeps this starting value.
        if (h == 0)
        {
            h = 2.5f;
        }
        dataH = h;

        if (RoleObject != null)
        {
            gameObject.transform.position = new Vector3(RoleObject.transform.position.x, RoleObject.transform.position.y + h, 0);

        }
        hight = gameObject.transform.position.y;
     	ApramHight = hight;
        // Truncates the main camera's orthographic size. Only a size of 20 shrinks the bar to
        // 0.52; any other size keeps the 0.8 set by SetParent.
        SetlocalScale((int)Camera.main.orthographicSize);
        r = transform.GetComponent<RectTransform>();
        mainCamera = Camera.main;
    }

    public void SetBlood(float current, float total)
    {
        // The fill is the health ratio: for example, 30 of 120 gives 0.25, which selects
        // _sprite[1] below.
        bloodSlider.fillAmount = current / total;
        SetIamgeSprite(bloodSlider.fillAmount);
        if (bloodSlider.fillAmount <= 0)
        {
            if (!CanDestroy)
            {
                gameObject.transform.localScale = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (!CanDestroy)
            {
                // A scale x of 0 means the bar was hidden at empty health, so only then is it
                // restored to _Scale.
                if (gameObject.transform.localScale.x == 0)
                {
                    gameObject.transform.localScale = new Vector3(_Scale, _Scale, 0);
                }
            }
        }
    }

    private void SetIamgeSprite(float _v)
    {
        if (_base.Data == null)
            return;

        if (_base.Data.type == Belong.ROLE)
        {
            // Ally ring by ratio: under 0.1 uses _sprite[2], 0.1 up to 0.3 uses _sprite[1], and
            // 0.3 or more uses _sprite[0]. Other sides keep their sprite.
            if (_v < 0.1f)
            {
                bloodImage.sprite = _sprite[2];
            }
            else if (_v >= 0.1f && _v < 0.3f)
            {
                bloodImage.sprite = _sprite[1];
            }
            else
            {
                bloodImage.sprite = _sprite[0];
            }
        }
    }

    public void LateUpdate()
    {
        SetMove();
    }

    //血条动画的实时移动
    // 告诉他的位置  转换成我的位置
    public void SetMove()
    {
        if (_base == null || _base.m_transform == null || _base.gameObject == null)
        {
            return;
        }

        // This local h hides the field h. The bar's height comes from the role each frame, or sits
        // 0.5 above the role's origin when FixHight is set.
        float h = _base.getHrutHight();

        if (FixHight)
        {
            h = (RoleObject.transform.position.y + 0.5f);
        }

        Vector3 newVector3 = new Vector3(RoleObject.transform.position.x + offSetX, h, 0);
        // The world point goes to the screen through the battle camera, then back into the canvas
        // plane through uiCamera, so the bar follows the role across both cameras.
        Vector2 pp = RectTransformUtility.WorldToScreenPoint(mainCamera, newVector3);
        Vector3 endPos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(r, pp, uiCamera, out endPos);
        transform.position = endPos;
    }

    //设置身高
    public void SetHeightLift(float _Distance)
    {
        // ApramHight starts at the bar's first y in Start and only changes here.
        ApramHight += _Distance;
    }

    // 根据挂载脚本的相机的正交得到血条的大小
    public void SetlocalScale(int scale = 0)
    {
        switch (scale)
        {
            case 20:
                gameObject.transform.localScale = new Vector2(0.52f, 0.52f);
                break;
        }
    }

    // 控制ui层级到最上层
    public	void SetSiblingIndex()
    {
    	if (_base && _base.IsMainRole && gameObject)
        {
            var obj = gameObject.GetComponent<RectTransform>();
            obj.SetAsLastSibling();
        }
    }

    public	void  SetParent()
    {
    	uiCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        gameObject.transform.SetParent(GameObject.FindWithTag("container").transform);
        gameObject.transform.localScale = new Vector2(_Scale, _Scale);
    }

    public	void SetEnabled(bool isbool = false)
    {
        // Always hides the bar by zero scale, but disables the component only when isbool is
        // false, so SetEnabled(true) hides the bar while it keeps following the role.
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        if (!isbool)
        {
            enabled = false;
        }
    }

    public void  SetEnabled2(bool ib)
    {
	    if (ib)
        {
            enabled = true;
            gameObject.transform.localScale = new Vector3(_Scale, _Scale, 0);
        }
        else
        {
            enabled = false;
            gameObject.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    public void Reset()
    {
        enabled = false;
        // With _base null, SetMove returns at once and the bar stops moving.
        _base = null;
    }
}
