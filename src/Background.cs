/*
 * Keeps active only the child whose index is level / 20, capped at 4, and deactivates every other
 * child on Start; for example, level 45 keeps child 2.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	public Background()
	{
	}

	private void Start()
	{
		int level = DataAssistant.main.levelProfile.level;
		int num = (int)((float)level / 20);
		num = Mathf.Min(num, 4);
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (num != i)
			{
				base.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
	}
}
