/*
 * A MonoBehaviour whose Start and Update methods have empty bodies, so it adds no behaviour.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class RabbitBox : MonoBehaviour
    {
        void Start()
        {
            
        }

        void Update()
        {
        }
    }
}
