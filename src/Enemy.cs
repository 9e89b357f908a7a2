/*
 * Base component for enemy chips that survive several hits. The age value is shown on a child
 * TextMeshPro and counts down once per crush. Awake gives the chip id -2 and powerId -1.
 * DestroyEnemyFunction starts the crush coroutine only when no crush is in progress, and isCrush
 * stays set for about two seconds after a surviving hit, or permanently once age reaches zero. At
 * zero the enemy scores, plays its death animation and holds the shared matching count while any
 * enemy-target presentation runs. It then leaves its slot and is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public static int Number = 0;
    public Chip chip;
    public int age = 5;
    protected bool isCrush = false;
    protected int birth;
    protected bool mMatching;

    /// <summary>
    /// Same counting rule as the other matching properties: only real changes move
    /// SessionAssistant.main.matching, and OnDestroy clears the flag.
    /// </summary>
    protected bool matching
    {
        get
        {
            return mMatching;
        }
        set
        {
            if (value == mMatching)
            {
                return;
            }
            mMatching = value;
            if (mMatching)
            {
                SessionAssistant.main.matching += 1;
            }
            else
            {
                SessionAssistant.main.matching -= 1;
            }
        }
    }

    public virtual void Awake()
    {
        chip = GetComponent<Chip>();
        chip.chipType = "Enemy";
        chip.id = -2;
        chip.powerId = -1;
        birth = SessionAssistant.main.eventCount;
    }

    private void Start()
    {
        GetComponentInChildren<TMPro.TextMeshPro>().text = age.ToString();
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        matching = false;
    }

    public void EnemyActive()
    {
        this.Active();
    }

    public virtual void Active()
    {
    }

    public void PlayAnimation(string name, int flipX = 1, int flipY = 1)
    {
        // flipX and flipY become the ticker's scale, so passing -1 mirrors it; PlayIdleAnimation
        // resets the scale to one.
        chip.ticker.transform.localScale = new Vector3(flipX, flipY, 1);
        chip.PlayAnimation(name, false);
    }

    public void PlayIdleAnimation()
    {
        chip.ticker.transform.localScale = Vector3.one;
        chip.PlayAnimation("idle", true);
    }

    public void DestroyEnemyFunction()
    {
        // Drops any hit that arrives while a previous crush is still being handled.
        if (isCrush == false)
        {
            isCrush = true;
            StartCoroutine("IDestroyEnemyFunction");
        }
    }

    IEnumerator Recover()
    {
        yield return new WaitForSeconds(1);
        isCrush = false;
    }

    IEnumerator IDestroyEnemyFunction()
    {
        PlayAnimation("crush", 1, 1);
        age--;
        if (this is Frog)
        {
            AudioAssistant.Shot("frogCrush");
        }
        else if (this is Spider)
        {
            AudioAssistant.Shot("spiderCrush");
        }
        // The label is only updated for an age of zero or more; a negative age, such as one from a
        // starting age of 0, is not shown.
        if (age >= 0)
        {
            GetComponentInChildren<TMPro.TextMeshPro>().text = age.ToString();

        }
        Debug.Log("Receiver destroy Enemy" + age.ToString());

        // Only exactly zero kills the enemy. With the default age of 5, the fifth crush reaches
        // it, and a negative age goes down the recover branch.
        if (age == 0)
        {
            if (this is Spider)
            {
                FieldAchievement.main.UpdateDestroyedSpider();
            }
            Vector3 pos = chip.transform.position + new Vector3(0.5f, 0, 0);
            chip.parentSlot.slot.SetScore(1000, 1);
            PlayAnimation("death", 1, 1);

            matching = true;
            yield return new WaitForSeconds(0.1f);
            // The extra 0.5 s applies only when the level target is enemies, giving the
            // presentation time while matching is still held.
            if (DataAssistant.main.levelProfile.target == FieldTarget.Enemy)
            {
                FieldAssistant.main.PresentDetailMatch(chip.ticker.gameObject, FieldTarget.Enemy, 0.7f);
                yield return new WaitForSeconds(0.5f);
            }
            matching = false;
            chip.ParentRemove();

            while (GetComponent<Animation>().isPlaying == true)
            {
                yield return 0;
            }
            Destroy(gameObject);
        }
        else
        {
            // Recover clears isCrush one second after this wait, so a surviving enemy ignores hits
            // for about two seconds in total.
            yield return new WaitForSeconds(1);
            StartCoroutine(Recover());
            PlayIdleAnimation();
        }
    }
}
