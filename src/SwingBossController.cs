/*
 * Fires volleys of projectiles at three heights, leaving one height clear each time. Update counts
 * firingTimer down; at zero it picks a safe level different from the last one and fires all the
 * others. Each fired level spins its pole arms and spawns a bullet halfway through. Keys Q, W and
 * E fire levels 2, 1 and 0 directly.
 */
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine;

public class SwingBossController : MonoBehaviour
{
    public GameObject[] leftPoleArms;
    public GameObject[] rightPoleArms;
    public GameObject swingBossBulletPrefab;
    public float firingInteral = 1.5f;
    private float[] levels = { 2.5f, 6.5f, 10.5f };
    /// <summary>
    /// Starts at 0, so the first volley never leaves level 0 as the safe one.
    /// </summary>
    private int previouslyFiredLevel = 0;
    private float firingTimer = 1f;
    public bool firing = true;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            FireLevel(2);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            FireLevel(1);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            FireLevel(0);
        }

        if (firing)
        {
            if (firingTimer <= 0)
            {
                int level = Random.Range(0, levels.Length);
                // Rerolls until the safe level differs from the previous one, so the gap moves
                // every volley.
                while (level == previouslyFiredLevel)
                {
                    level = Random.Range(0, levels.Length);
                }
                FireOtherLevels(level);
                previouslyFiredLevel = level;
                firingTimer = firingInteral;
            }
            else
            {
                firingTimer -= Time.deltaTime;
            }
        }
    }

    public void FireLevel(int level)
    {
        Sequence seq = DOTween.Sequence();
        seq.Insert(0, leftPoleArms[level].transform.DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
        seq.Insert(0, rightPoleArms[level].transform.DOLocalRotate(new Vector3(0, 0, -360), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
        // 0.75 s is the midpoint of the 1.5 s spin, in which the two arms each turn a full circle
        // in opposite directions.
        seq.InsertCallback(0.75f, () => { FireProjectile(level); });
        seq.Play();
    }

    public void FireOtherLevels(int safeLevel)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (i != safeLevel)
            {
                FireLevel(i);
            }
        }
    }

    public void FireProjectile(int level)
    {
        // The bullet appears 4 units lower in z than the boss, at the chosen level's height, e.g.
        // 6.5 for level 1.
        Instantiate(swingBossBulletPrefab, new Vector3(transform.position.x, levels[level], transform.position.z - 4), Quaternion.identity);
        AudioPlayer.Instance.playDisruptorGunSound();
    }
}
