/*
 * A chat bubble that sizes itself to its text. setText stores the text and the callback, then
 * measures the text width from the font's glyph advances and turns on the LayoutElement for
 * wrapping when the width passes maxW. The cell stays almost invisible for two Update frames, so
 * the UI layout can work out the text height. Delay then sets the bubble size, mirrors a
 * right-side bubble, shows it and calls the callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkPoPoCell : MonoBehaviour
{

    [SerializeField] Image image;
    [SerializeField] Text txt;
    [SerializeField] GameObject jianzui;
    [SerializeField] float maxW = 300;
    [SerializeField] string str = "AAAAAAA哈";
    public bool isLeft = true;

    /// <summary>
    /// This is the width of the pointer graphic, which TalkPoPo uses as the side inset.
    /// </summary>
    public float swidth
    {
        get { return jianzui.GetComponent<RectTransform>().sizeDelta.x; }
    }

    CanvasGroup group;
    float strWidth;
    int cont;
    System.Action<TalkPoPoCell> cb;
    bool isAutio;
    Vector2 imgSizeDataOld;

    // Awake is called before Update
    void Awake()
    {
        Vector2 v =  image.GetComponent<RectTransform>().sizeDelta;
        // The original image size is kept as the minimum bubble size for the fixed-width branch of
        // Delay.
        imgSizeDataOld = new Vector2(v.x, v.y);
        group = this.gameObject.GetComponent<CanvasGroup>();
        group.alpha = 0.01f;
    }

    // Start is called before Update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // updataUI resets cont to 0, so Delay runs on the second frame after each setText.
        if (cont < 2)
        {
            cont++;
            if (cont == 2)
            {
                Delay();
            }
        }
    }


    public void setText(string _str, System.Action<TalkPoPoCell> _cb, bool _isLeft)
    {
        this.isLeft = _isLeft;
        this.cb = _cb;
        this.str = _str;
        updataUI();
    }

    void updataUI()
    {
        txt.GetComponent<LayoutElement>().enabled = false;
        txt.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
        txt.text = str;

        Font myFont = txt.font;

        // The glyphs are requested first so that GetCharacterInfo has data for every character
        // before the advances are added up.
        myFont.RequestCharactersInTexture(str, txt.fontSize, FontStyle.Normal);
        strWidth = 0;
        CharacterInfo ch;
        for (int i = 0; i < str.Length; i++)
        {
            myFont.GetCharacterInfo(str[i], out ch, txt.fontSize);
            strWidth += ch.advance;
        }

        // Only text wider than maxW turns on the LayoutElement, which wraps the text at a fixed
        // width; shorter text keeps its natural width.
        if (strWidth > maxW)
        {
            txt.GetComponent<LayoutElement>().enabled = true;
        }
        else
        {
            txt.GetComponent<LayoutElement>().enabled = false;
        }

        cont = 0;
    }

    void Delay()
    {
        float w = 0;
        float h = 0;
        // The bubble height is the text height worked out by layout plus 37 units of padding.
        h = txt.GetComponent<RectTransform>().sizeDelta.y + 37;
        if (isAutio)
        {
            // The width is the text width capped at maxW, plus 40; for example, a strWidth of 120
            // gives 160.
            if (strWidth > maxW)
                w = maxW + 40;
            else
                w = strWidth + 40;

            image.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        }
        else
        {
            // In this branch the width stays fixed and the height only grows. The bubble gets
            // taller only when the text height plus 15 passes the original image height.
            if (h + 15 > imgSizeDataOld.y)
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(imgSizeDataOld.x, h + 15);
                this.GetComponent<RectTransform>().sizeDelta = new Vector2(imgSizeDataOld.x, h + 15);
            }
        }

        if (!isLeft)
        {
            // A negative x scale mirrors the background so that the pointer faces the other side.
            image.transform.localScale = new Vector3(-1, 1, 1);
        }
        this.group.alpha = 1;
        if (cb != null)
        {
            cb(this);
        }
        // Clearing cb means the layout callback fires once for each setText.
        cb = null;
    }
}
