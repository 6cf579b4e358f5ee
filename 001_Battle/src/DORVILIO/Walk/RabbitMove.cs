using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Plays the appear animation each time the object is enabled and faces left or right at
    /// random. It deactivates itself once the current state on layer 0 has played through once, so
    /// enabling it again repeats the cycle.
    /// </summary>
    public class RabbitMove : MonoBehaviour
    {
        public Animator animator;
        public string anin_run;
        public string anin_idle;
        public string anin_appear;

        void Start()
        {
            ani_appear();
        }

        void Update()
        {
            // normalizedTime reaches 1 at the end of the state's first full play.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                this.gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            ani_appear();
            // Random.value is between 0 and 1, so each facing is chosen about half the time. x is
            // set to plus or minus y, so the sprite keeps its size and only flips.
            if (Random.value - 0.5f < 0)
            {
                var vec = transform.localScale;
                vec.x = vec.y * -1;
                transform.localScale = vec;
            }
            else
            {
                var vec = transform.localScale;
                vec.x = vec.y;
                transform.localScale = vec;
            }
        }

        void ani_run()
        {
            animator.PlayInFixedTime(anin_run);
        }

        void ani_idle()
        {
            animator.PlayInFixedTime(anin_idle);
        }

        public void ani_appear()
        {
            animator.PlayInFixedTime(anin_appear);
        }
    }
}
