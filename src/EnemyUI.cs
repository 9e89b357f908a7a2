/*
 * Shows an icon for each enemy kind whose age in the current level profile is above zero, and
 * packs the shown icons in order into the slots of positions.
 */
using UnityEngine;

public class EnemyUI : MonoBehaviour
{
	public Transform[] positions;
	public GameObject _spider;
	public GameObject _frog;
	public GameObject _penguine;

	private int count=0;
	
	void Awake()
	{
		_spider.SetActive(false);
		_frog.SetActive(false);
		_penguine.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		// count is the next free slot, so icons never leave gaps. With only frog and penguine
		// active, frog takes positions[0] and penguine takes positions[1].
		if (DataAssistant.main.levelProfile.spiderAge>0)
		{
			_spider.SetActive(true);
            _spider.transform.position = positions[count].position;
            count++;
		}
		if (DataAssistant.main.levelProfile.frogAge>0)
		{
			_frog.SetActive(true);
            _frog.transform.position = positions[count].position;
            count++;
        }
		if (DataAssistant.main.levelProfile.penguineAge>0)
		{
			_penguine.SetActive(true);
            _penguine.transform.position = positions[count].position;
            count++;
        }

    }
}
