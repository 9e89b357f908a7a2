/*
 * Flies a Spine-animated bird along waypoints under parent. Tween switches to the looping fly
 * animation, collects the waypoints, and has iTween move the object along them over three seconds
 * with sine easing.
 */
using Spine.Unity;
using UnityEngine;

public class BirdFlyFollowPath : MonoBehaviour
{
    private Transform[] path;
    public Transform parent;
    private SkeletonAnimation skeletonAnimation;

    public BirdFlyFollowPath()
    {
    }

    private void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    public void Tween()
    {
        skeletonAnimation.AnimationName = "fly";
        skeletonAnimation.loop = true;
        SetPath();
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "path", path, "time", 3f, "easetype", "easeInOutSine", "oncomplete", "complete" }));
    }

    private void SetPath()
    {
        int childCount = parent.childCount;
        path = new Transform[childCount];
        for (int i = 0; i < childCount; i++)
        {
            // Waypoints are looked up by the names 1..childCount, so the name order, not the
            // sibling order, sets the route.
            path[i] = parent.Find((i + 1).ToString());
        }
    }

    private void Update()
    {
    }
}
