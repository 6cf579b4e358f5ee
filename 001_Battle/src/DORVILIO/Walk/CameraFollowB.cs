using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Holds a target reference but does nothing with it.
    /// </summary>
    public class CameraFollowB : MonoBehaviour
    {
        public GameObject target;

        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }
    }
}
