// Stand-in for the Spine runtime's Unity components (skeletal animations): they hold the animation the
// game asks for; nothing is animated or drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop;
        public string AnimationName { get; set; }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public bool startingLoop;
        public string startingAnimation;
    }
}
