/*
 * A generic singleton base turns one finger's EasyTouch touches into a virtual stick that drives a
 * PowerController. A touch start that is not over the ignored UI, while no finger is tracked,
 * records the touch position as the stick centre, starts the controller and claims that finger's
 * index. Later held-touch events from the same finger show the stick and compute a direction
 * clamped to stickMaxRadius, while Update moves the controller to the raw finger position each
 * frame the stick is shown. A touch up from the claimed finger, or disabling the component, ends
 * the controller and clears the finger id, pressing flag and direction.
 */
using UnityEngine;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using System.Collections.Generic;

namespace Brarovik.Punicon {
    public class VirtualStick<T> : M.BaseISingleton<T> where T : VirtualStick<T> {
        /// <summary>
        /// Marks that no finger owns the stick; IsPowerControlling and IsPowerControllFinger both
        /// compare powerControllFingerId against it.
        /// </summary>
        protected const int EMPTY_FINGER_ID = -1;
        public PowerController PowerController => powerController;

        /// <summary>
        /// Offset from the stick centre to the clamped stick point, so its length never exceeds
        /// stickMaxRadius; it is reset to zero on touch start and touch up.
        /// </summary>
        public Vector2 stickDirection { get; protected set; }

        public Vector2 StickPosition {
            get { return miniStickTexturePosition; }
        }

        public bool IsDispVirtualStick { get; protected set; }
        public bool IsCharging { get; set; }
        public bool isPressing { get; protected set; }

        /// <summary>
        /// Measured in whatever space TouchPointToScreenPosition returns, which is raw touch
        /// coordinates unless a derived class overrides it.
        /// </summary>
        public const float stickMaxRadius = 250f;

        /// <summary>
        /// Passed to Util.IsOverDownUI so that OnTouchDown can ignore touch starts on these
        /// objects.
        /// </summary>
        public GameObject[] ignoreOverDownUI;

        [SerializeField] protected PowerController powerController;
        protected Vector2 stickTexturePosition;
        protected Vector2 miniStickTexturePosition;
        /// <summary>
        /// Unclamped latest finger position; UpdatePowerStick sends this to the controller, not the
        /// clamped point used for stickDirection.
        /// </summary>
        protected Vector2 miniStickTextureMovedPosition;
        protected int powerControllFingerId;
        /// <summary>
        /// EasyTouch's allowUIDetection as it was before Awake turned it off, restored in
        /// OnDisable.
        /// </summary>
        protected bool originalUseUnityUIDetection;

        #region UnityMethod

        protected override void Awake() {
            // Awake runs before OnEnable, so this captures the value before either method sets it
            // to false.
            originalUseUnityUIDetection = EasyTouch.instance.allowUIDetection;
            EasyTouch.instance.allowUIDetection = false;

            SetVirtualStickDisp(false);
        }

        protected virtual void Start() {
            stickDirection = Vector2.zero; ;
            powerControllFingerId = EMPTY_FINGER_ID;
        }

        protected virtual void Update() {
            UpdatePowerStick();
        }

        protected virtual void OnEnable() {
            if (EasyTouch.instance) {
                EasyTouch.instance.allowUIDetection = false;
            }
            EasyTouch.On_TouchStart += OnTouchDown;
            EasyTouch.On_TouchDown += OnTouch;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_LongTap += OnLongTap;
            EasyTouch.On_SwipeStart += OnSwipeStart;

            // Clears the stick centre and finger position so a fresh enable never reuses the last
            // press.
            miniStickTexturePosition = stickTexturePosition = Vector2.zero;
            stickDirection = Vector2.zero;
        }

        protected virtual void OnDisable() {
            if (EasyTouch.instance) {
                EasyTouch.instance.allowUIDetection = originalUseUnityUIDetection;
            }
            EasyTouch.On_TouchStart -= OnTouchDown;
            EasyTouch.On_TouchDown -= OnTouch;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_LongTap -= OnLongTap;
            EasyTouch.On_SwipeStart -= OnSwipeStart;

            // Ends the controller and clears the finger state even if no press was in progress, so
            // disabling mid-drag leaves nothing active.
            OnTouchUp();
        }
        #endregion

        #region EasyTouch

        protected virtual void OnTouchDown(HedgehogTeam.EasyTouch.Gesture gesture) {
            if (IsOverDownUI(gesture.position)) return;
            // A second finger is ignored while the first one owns the stick.
            if (IsPowerControlling()) return;
            stickDirection = Vector2.zero;
            SetVirtualJoyStickTexturePositionOnTouchDown(gesture.position);
            powerControllFingerId = gesture.fingerIndex;
        }

        protected virtual void OnTouch(HedgehogTeam.EasyTouch.Gesture gesture) {
            if (!IsPowerControllFinger(gesture.fingerIndex)) return;
            if( isPressing == false ) { return; }
            // The stick becomes visible on the first held-touch event after the start, not on the
            // start itself.
            if (IsDispVirtualStick == false) {
                SetVirtualStickDisp(true);
            }
            SetVirtualJoyStickTexturePositionOnTouch(gesture.position);
        }

        protected virtual void OnTouchUp(HedgehogTeam.EasyTouch.Gesture gesture) {
            if (!IsPowerControllFinger(gesture.fingerIndex)) return;
            OnTouchUp();
        }

        /// <summary>
        /// Shared reset used by both the finger-up handler and OnDisable; it passes descType true,
        /// whereas OnTouchUpArrowAction passes false.
        /// </summary>
        protected virtual void OnTouchUp() {
            powerController.EndController( descType: true );
            IsDispVirtualStick = false;
            stickDirection = Vector2.zero;
            isPressing = false;
            powerControllFingerId = EMPTY_FINGER_ID;
        }

        protected virtual void OnShortTap(Vector2 pos) {
        }

        protected virtual void OnLongTap(HedgehogTeam.EasyTouch.Gesture gesture) {
        }

        protected virtual void OnSwipeStart(HedgehogTeam.EasyTouch.Gesture gesture) {
            if (IsOverUI(gesture.position)) return;
            if (EasyTouch.GetTouchCount() > 1) return;
        }
        #endregion

        #region PowerController

        protected bool IsPowerControlling() {
            return powerControllFingerId != EMPTY_FINGER_ID;
        }

        protected bool IsPowerControllFinger(int fingerId) {
            return powerControllFingerId == fingerId;
        }

        public void SetVirtualStickDisp(bool flag) {
            IsDispVirtualStick = flag;
            powerController.SetVisible(flag);
        }

        /// <summary>
        /// Identity by default; an override changes the space for both the centre and moved
        /// positions, and the radius clamp applies in that space.
        /// </summary>
        virtual protected Vector2 TouchPointToScreenPosition(Vector2 touchPos) {
            return touchPos;
        }

        protected void SetVirtualJoyStickTexturePositionOnTouchDown(Vector2 pos) {
            miniStickTexturePosition = stickTexturePosition = TouchPointToScreenPosition(pos);
            powerController.StartController(new Vector3(stickTexturePosition.x, stickTexturePosition.y, 0));
            isPressing = true;
        }

        protected void SetVirtualJoyStickTexturePositionOnTouch(Vector2 pos) {
            miniStickTextureMovedPosition = TouchPointToScreenPosition(pos);
            // Example: centre (100,100), finger at (400,500) gives distance 500, at least 250, so
            // the offset (300,400) normalizes to (0.6,0.8) and scales to (150,200); stickDirection
            // becomes (150,200). With the finger at (200,100), distance 100 and stickDirection is
            // (100,0).
            float distance = Vector3.Distance(miniStickTexturePosition, miniStickTextureMovedPosition);
            Vector3 moveTexPos = Vector3.zero;
            if (distance < stickMaxRadius) {
                moveTexPos = new Vector3(miniStickTextureMovedPosition.x, miniStickTextureMovedPosition.y, 0f);
            } else {
                Vector2 fixPos = (miniStickTextureMovedPosition - miniStickTexturePosition).normalized * stickMaxRadius;
                moveTexPos = new Vector3(miniStickTexturePosition.x + fixPos.x, miniStickTexturePosition.y + fixPos.y, 0f);
            }
            stickDirection = new Vector2(moveTexPos.x - miniStickTexturePosition.x, moveTexPos.y - miniStickTexturePosition.y);
        }

        /// <summary>
        /// Runs each frame from Update and does nothing until OnTouch has made the stick visible.
        /// </summary>
        public void UpdatePowerStick() {
            if (!IsDispVirtualStick) return;
            powerController.MoveController(new Vector3(miniStickTextureMovedPosition.x, miniStickTextureMovedPosition.y, 0));
        }

        #endregion

        virtual public void OnTouchUpArrowAction() {
            powerController.EndController( descType: false );
        }

        virtual public void HideMoveCircleForced() {
            powerController.SetVisible(false);
        }

        virtual public void StartPuniconAnime() {
        }

        virtual public void UpdatePuniconChargeSprite() {
        }

        virtual public void SetPunicon( int slotNo , bool flag, bool active ) {
        }

        virtual public void SetPuniconSweep( int slotNo , bool flag ) {
        }

        virtual public void SetPuniconSpriteColor( int slotNo, Color color ) {
        }
        
        /// <summary>
        /// Reads the controller's own distance rather than the length of stickDirection.
        /// </summary>
        public virtual float GetStickDistance() {
            return powerController.GetStickDistance();
        }

        protected bool IsOverUI(Vector2 position) {
            var currentSystem = UnityEngine.EventSystems.EventSystem.current;
            if (currentSystem != null) {
                var eventData = new UnityEngine.EventSystems.PointerEventData(currentSystem);
                eventData.position = position;

                List<UnityEngine.EventSystems.RaycastResult> raycastResults = new List<UnityEngine.EventSystems.RaycastResult>();
                currentSystem.RaycastAll(eventData, raycastResults);

                // Counts only hits under this object's root transform whose parent is not the
                // controller's m_RotateObj; hits elsewhere in the scene return false.
                if (raycastResults.Count > 0 && raycastResults.Exists(x => x.gameObject.transform.parent.gameObject != powerController.m_RotateObj && x.gameObject.transform.root == transform)) {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Called by OnTouchDown; it delegates the check, along with the ignore list, to the shared
        /// utility.
        /// </summary>
        public bool IsOverDownUI(Vector2 position) {
            return M.Common.Util.IsOverDownUI(position, ignoreOverDownUI);
        }
    }
}
