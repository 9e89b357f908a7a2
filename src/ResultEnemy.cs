/*
 * On every enable, lists the results for spider, frog and penguine, showing only the kinds whose
 * level age is above 0. Each shown kind takes the next slot in positions, in that fixed order. Its
 * label shows the field total minus the session counter, over the field total. For example,
 * spiderNumber 5 with a session spider count of 2 gives "3/5".
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultEnemy : MonoBehaviour
{
    /// <summary>
    /// Needs one slot for each enabled kind, up to three.
    /// </summary>
    public Transform[] positions;
    public GameObject spiderObject;
    public GameObject frogObject;
    public GameObject penguineObject;


    /// <summary>
    /// Slot index for the next enabled kind. It is reset to 0 at the end of OnEnable, so the next
    /// enable starts again at the first slot.
    /// </summary>
    int count = 0;
    void Initialize()
    {
        spiderObject.SetActive(false);
        frogObject.SetActive(false);
        penguineObject.SetActive(false);
    }
    void OnEnable()
    {
        Initialize();
        if (DataAssistant.main.levelProfile.spiderAge > 0)
        {
            spiderObject.SetActive(true);
            spiderObject.transform.position = positions[count].position;
            int spiderNumber = FieldAssistant.main.field.spiderNumber;
            int count_ = spiderNumber - SessionAssistant.main.spider;
            spiderObject.GetComponentInChildren<Text>().text = string.Format("{0}/{1}", count_, spiderNumber);
            count++;
        }
        
        if (DataAssistant.main.levelProfile.frogAge > 0)
        {
            frogObject.SetActive(true);
            frogObject.transform.position = positions[count].position;
            int frogNumber = FieldAssistant.main.field.frogNumber;
            int count_ = frogNumber - SessionAssistant.main.frog;
            frogObject.GetComponentInChildren<Text>().text = string.Format("{0}/{1}", count_, frogNumber);
            count++;
        }
        if (DataAssistant.main.levelProfile.penguineAge > 0)
        {
            penguineObject.SetActive(true);
            penguineObject.transform.position = positions[count].position;
            int penguineNumber = FieldAssistant.main.field.penguineNumber;
            int count_ = penguineNumber - SessionAssistant.main.penguine;
            // Unlike the other two kinds, the penguine label is found by the child name "Text".
            penguineObject.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}/{1}", count_, penguineNumber);
            count++;
        }
        count = 0;


    }

    void Update()
    {

    }


}
