/*
 * Plays a one-time intro from the Start coroutine: the book stays hidden while iTween scales the
 * hole to upScale on every axis, then after 2.3 seconds it appears with the bookopen Spine
 * animation and switches to book 2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BlackHoleBookBook : MonoBehaviour {

    public GameObject book;
    public GameObject hole;

    public float upScale = 0.1f;

	IEnumerator Start () {

        book.SetActive(false);
        iTween.ScaleTo(hole, iTween.Hash("scale", new Vector3(upScale, upScale, upScale), "speed", 2, "easetype", "linear"));
        yield return new WaitForSeconds(2.3f);

        book.SetActive(true);
        book.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "bookopen";
        yield return new WaitForSeconds(2f);

        book.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "book";
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
