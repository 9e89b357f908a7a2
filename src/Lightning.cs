using UnityEngine;

/// <summary>
/// A bolt drawn from one object to another: n segments strung between the two ends, gone after
/// 0.3 s.
/// </summary>
public class Lightning : MonoBehaviour {

	public static void CreateLightning (int n, Transform from, Transform to, Color color)
	{
		GameObject bolt = new GameObject("Lightning");
		for (int i = 1; i <= n; i++)
		{
			GameObject segment = new GameObject("Segment");
			segment.transform.SetParent(bolt.transform, false);
			segment.transform.position = Vector3.Lerp(from.position, to.position, (float)i / n);
			segment.AddComponent<SpriteRenderer>().color = color;
		}
		Destroy(bolt, 0.3f);
	}
}
