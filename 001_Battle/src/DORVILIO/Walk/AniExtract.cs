using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// 提取资源文件中所有动画
    /// </summary>
    public class AniExtract : MonoBehaviour
    {
        Animator animator;
        // Use this for initialization
        void Start()
        {
            // animator is taken from the Animator on this GameObject.
            animator = GetComponent<Animator>();
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            // Every clip name in the controller is written to the log.
            foreach (var item in clips)
            {
                Debug.Log(item.name);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
