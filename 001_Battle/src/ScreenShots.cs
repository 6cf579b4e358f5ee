/*
 * Offers three ways to capture the screen through a singleton created on first use.
 * CaptureScreenshot2 is a coroutine that waits for end of frame and reads a screen rect into
 * screenShot. CaptureByCamera renders one camera into a temporary RenderTexture and reads from
 * that. CaptureScreenshot passes the job to ScreenCapture. The first two keep the image in
 * screenShot, encode it to bytes and build a file name under persistentDataPath.
 */
using UnityEngine;
using System.Collections;


public class ScreenShots:MonoBehaviour {

    static ScreenShots _instance = null;
    public Texture2D screenShot;

    public static ScreenShots Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>("ScreenShots");
                // Only this getter sets _instance, so the Resources prefab named ScreenShots must
                // carry this component.
                _instance = GameObject.Instantiate<GameObject>(prefab).GetComponent<ScreenShots>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Start it with StartCoroutine so that the WaitForEndOfFrame yield takes effect before
    /// ReadPixels.
    /// </summary>
    public IEnumerator CaptureScreenshot2(Rect rect)
    {
        //等待渲染线程结束
        yield return new WaitForEndOfFrame();
        //初始化Texture2D
        screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        //读取屏幕像素信息并存储为纹理数据
        screenShot.ReadPixels(rect, 0, 0);
        //应用
        screenShot.Apply();
        //将图片信息编码为字节信息  
        byte[] bytes = screenShot.EncodeToJPG();
        string filename = Application.persistentDataPath + "/ScreenshotDefend.jpg";
    }

    /// <summary>
    /// The render texture is sized from mRect's width and height but is read at mRect's position,
    /// so only a rect starting at 0,0 covers the whole rendered image.
    /// </summary>
    public void CaptureByCamera(Camera mCamera, Rect mRect)
    {
        //初始化RenderTexture
        RenderTexture renderT = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
        //设置相关相机的targetTexture为rt, 并手动渲染相关相机
        mCamera.targetTexture = renderT;
        // The camera renders once right now into renderT, and not onto the screen.
        mCamera.Render();
        //激活RenderTexture，将远相机画面传进去
        RenderTexture.active = renderT;
        //初始化Texture2D
        screenShot = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24,false);
        //读取屏幕像素信息并存储为纹理数据
        screenShot.ReadPixels(mRect, 0, 0);
        //应用
        screenShot.Apply();

        //重置相关参数，以使用camera继续在屏幕上显示
        mCamera.targetTexture = null;
        //ps: 如果这里不设置为null的话，会发现Game窗口会是黑屏，只有Scene窗口正常显示内容。
        //原因是RenderTexture.active这个静态变量在你Game窗口的时候还是在使用renderT.所以会黑屏。详细情况看官方API中的注链接
        RenderTexture.active = null; //可隐藏
        //如果不在前面将camera.targetTexture设置为null， 在这个地方执行Destroy的话，会发现unity控制台会输出
        //“RenderTexture.Release is not alloewd to be called when RenderTexture.active is the target RenderTexture” 
        //参考（http://forum.unity3d.com/threads/renderdoc-and-deleting-render-texture-bug-editor-will-crash.364550/）
        GameObject.Destroy(renderT);
        //最后将这些纹理数据编码为png图片字节
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/ScreenshotDefend.png";
    }

    public void CaptureScreenshot()
    {
        ScreenCapture.CaptureScreenshot("ScreenshotDefend.jpg");
    }


}
