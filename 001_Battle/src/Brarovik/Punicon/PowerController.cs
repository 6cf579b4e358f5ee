using UnityEngine;

namespace Brarovik.Punicon {
    /// <summary>
    /// The drawn power stick of VirtualStick: m_RotateObj appears where the touch began and turns
    /// toward the finger; the stick distance is the finger's distance from there. Both ends (the
    /// finger lifted, descType true, or an arrow action, false) put it back to rest.
    /// </summary>
    public class PowerController : MonoBehaviour {
        public GameObject m_RotateObj;

        private Vector3 startPosition;
        private float stickDistance;

        public void SetVisible(bool flag) {
            m_RotateObj.SetActive(flag);
        }

        public void StartController(Vector3 position) {
            startPosition = position;
            stickDistance = 0f;
            m_RotateObj.transform.position = position;
        }

        public void MoveController(Vector3 position) {
            Vector3 offset = position - startPosition;
            stickDistance = offset.magnitude;
            m_RotateObj.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg);
        }

        public void EndController(bool descType) {
            stickDistance = 0f;
            m_RotateObj.transform.localRotation = Quaternion.identity;
        }

        public float GetStickDistance() {
            return stickDistance;
        }
    }
}
