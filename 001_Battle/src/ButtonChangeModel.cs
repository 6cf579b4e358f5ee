/*
 * Sizes this GUITexture button to a square one fourteenth of the screen height, then asks
 * LAppLive2DManager to switch model when pressed: on Android and iPhone by hit-testing touches in
 * Update, elsewhere through OnMouseDown.
 */
using UnityEngine;

public class ButtonChangeModel : MonoBehaviour
    {

        private void Awake()
        {
            // Integer division gives whole pixels, e.g. a 1080-pixel-high screen yields 77.
            var height = Screen.height / 14;
            var pixelInset = new Rect(0.0f, 0.0f, height, height);

            GetComponent<GUITexture>().pixelInset = pixelInset;

        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                foreach (var touch in Input.touches)
                {
                    // Each touch that begins on the button calls ChangeModel, so two such touches
                    // in one frame switch twice.
                    if (GetComponent<GUITexture>().HitTest(touch.position, MyGameController.mainCamera)
                        && touch.phase == TouchPhase.Began)
                    {
                        LAppLive2DManager.Instance.ChangeModel();
                    }
                }
            }
        }

        private void OnMouseDown()
        {
            // Mobile presses are skipped here because Update handles them.
            if (
                Application.platform != RuntimePlatform.Android &&
                Application.platform != RuntimePlatform.IPhonePlayer)
            {
                LAppLive2DManager.Instance.ChangeModel();
            }
        }
    }
