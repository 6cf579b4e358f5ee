/*
 * Keeps a layout designed at 720x1280 at its own aspect ratio on any screen, by letterboxing or
 * pillarboxing the camera viewport and choosing which axis the canvas scaler matches. The static
 * ratios are computed once from `Screen` when the class is first touched. Awake then applies them
 * to a Camera and a CanvasScaler on the same GameObject, when each flag is set and each component
 * exists.
 */
using UnityEngine;

public class CameraResolution : MonoBehaviour
{
    public static float DevelopWidth = 720;
    public static float DevelopHeigh = 1280;
    public static float DevelopRate = DevelopHeigh / DevelopWidth;
    public static int curScreenHeight = Screen.height; //当前屏幕分辨率高
    public static int curScreenWidth = Screen.width; //当前屏幕分辨率宽
    public static float ScreenRate = (float)Screen.height / Screen.width;
    /// <summary>
    /// Worked example for a 1080x2340 screen: the 720-wide design scales to 720/1080*2340 = 1560
    /// units tall, so the height rate is 1280/1560 ≈ 0.82.
    /// </summary>
    public static float cameraRectHeightRate = DevelopHeigh / (DevelopWidth / Screen.width * Screen.height);
    public static float cameraRectWidthRate = DevelopWidth / (DevelopHeigh / Screen.height * Screen.width);

    [SerializeField]
    bool isCamera = true;

    [SerializeField]
    bool isCanvas = true;

    // Use this for initialization
    void Awake()
    {
        if (isCamera)
        {
            Camera camera = this.gameObject.GetComponent<Camera>();
            if (camera != null)
            {
                FitCamera(camera);
            }
        }

        if (isCanvas)
        {
            UnityEngine.UI.CanvasScaler canvasScaler = this.gameObject.GetComponent<UnityEngine.UI.CanvasScaler>();
            if (canvasScaler != null)
            {
                FitCanvas(canvasScaler);
            }
        }

    }
    public void FitCamera(Camera camera)
    {
        // A screen taller than the design (for example 2340/1080 ≈ 2.17 ≥ 1.78) keeps full width
        // and centres a band of cameraRectHeightRate height, here with y ≈ (1-0.82)/2 ≈ 0.09; a
        // wider screen gets a centred vertical band instead.
        if (DevelopRate <= ScreenRate)
        {
            camera.rect = new Rect(0, (1 - cameraRectHeightRate) / 2, 1, cameraRectHeightRate);
        }
        else
        {
            camera.rect = new Rect((1 - cameraRectWidthRate) / 2, 0, cameraRectWidthRate, 1);
        }
    }
    public void FitCanvas(UnityEngine.UI.CanvasScaler canvas)
    {
        
        // The same ratio test as FitCamera: 0 matches the canvas to width on taller screens, and 1
        // matches it to height on wider ones.
        if (DevelopRate <= ScreenRate)
        {
            canvas.matchWidthOrHeight = 0;
        }
        else
        {
            canvas.matchWidthOrHeight = 1;
        }
    }
}
