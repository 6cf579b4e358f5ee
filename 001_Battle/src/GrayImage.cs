/*
 * Turns a UI Image gray by swapping in one shared gray material, loaded lazily from Resources, and
 * tinting the image. The component watches its public gray flag each frame. Update copies a
 * changed flag into _gray and sets change, so CallUpdate runs once per flip rather than every
 * frame. CallUpdate either records a base color and applies the gray material with a black tint,
 * or restores that recorded color and clears the material. The static SetGray overloads can also
 * be called directly on any Image or Text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 传入的是材质shader方式变灰，并且可以通过更改alpha的方式显示处“黑灰色”的效果,note 挂在要变灰的组件上 不要传入实例化的材质
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class GrayImage : MonoBehaviour
{
    public bool gray;
    private Image curImage;//挂在Image图片上

    static Material _defaultGray;//灰色材质
    public static Material defaultGray
    {
        get
        {
            // Loaded on first access and cached statically, so every gray image shares one
            // material; the load repeats if the cached object reads as null, as a destroyed Unity
            // object does.
            if (_defaultGray == null)
                _defaultGray = Resources.Load<Material>("Materials/DefaultGray");
            return _defaultGray;
        }
    }
    static Material _etc1Gray;
    public static Material etc1Gray
    {
        get
        {
            if (_etc1Gray == null)
                _etc1Gray = Resources.Load<Material>("Materials/DefaultGrayETC1");
            return _etc1Gray;
        }
    }

    bool _gray;
    /// <summary>
    /// Set to 1 by Update when gray flips and back to 0 at the end of CallUpdate.
    /// </summary>
    int change = 0;

    /// <summary>
    /// True restores plain white on ungraying; false records the image's own color before it is
    /// tinted black.
    /// </summary>
    [SerializeField]
    bool defaultWhiteColor = true;
    Color defaultColor = Color.white;

    void Awake()
    {
        curImage = gameObject.GetComponent<Image>();
    }

    public static Material GetGray(Image img)
    {
        if (img == null) return null;
        if (img.sprite == null) return null;

        return GetGray(img.sprite.texture);
    }

    public static Material GetGray(Texture2D t)
    {
        if (t == null) return null;
        // Every non-null texture maps to the same default material; the texture only decides
        // whether null comes back.
        return defaultGray;
    }

    public static void SetGray(Image img)
    {
        SetGray(img, Color.black);
    }

    public static void SetGray(Image img, Color c)
    {
        if (img == null)
        {
            return;
        }

        if (img.sprite == null)
        {
            return;
        }

        img.material = GetGray(img.sprite.texture);
        img.color = c;
    }

    public static void SetGray(Text txt, Color c)
    {
        if (txt == null) return;
        if (txt.font == null) return;
        if (txt.font.material == null)
            return;
        // If the font texture is not a Texture2D the cast yields null, GetGray returns null and
        // the text's material is set to null.
        txt.material = GetGray(txt.font.material.mainTexture as Texture2D);
        txt.color = c;
    }

    public void CallUpdate()
    {
        if (curImage == null)
        {
            return;
        }

        if (gray)
        {
            // The color must be read here, before SetGray overwrites it with black, or the
            // original tint would be lost.
            if (defaultWhiteColor == false)
            {
                //因为黑灰白底色时，底色看起来会变，因此需要保存
                defaultColor = curImage.color;
            }
            else
            {
                //底色为白色，那么黑灰的地方看到的颜色就是透明度，这里底色设置为白色
                defaultColor = Color.white;
            }
            //黑灰 底色
            SetGray(curImage, Color.black);
        }
        else
        {
            //设置为原来颜色
            curImage.color = defaultColor;
            curImage.material = null;
        }
        // Clearing the flag stops Update from calling again until gray changes.
        change = 0;
    }

    void Update()
    {
        //只在变换的时候执行
        if (_gray != gray)
        {
            _gray = gray;
            change = 1;
        }
        if (change == 1)
        {
            CallUpdate();
        }
    }

    void OnDestroy()
    {
        if (curImage == null)
        {
            return;
        }
        // Detaches the shared gray material from the Image when this component goes away.
        curImage.material = null;
    }
}
