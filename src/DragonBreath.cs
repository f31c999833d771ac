/*
 * Animates a pooled dragon that flies in, breathes for three seconds, flies back out and then
 * despawns itself. The caller sets direction, up and x and then calls StartDragon, which restarts
 * a single coroutine. That coroutine uses those values to pick a horizontal path at y 0 or a
 * vertical drop beside x, and to pick which of the two shooters fires. OnDisable stops both
 * shooters, resets the transform to its spawn defaults and cancels the coroutine. Separately,
 * Update slides the dragon toward the closest enemy while follow is set.
 */
using UnityEngine;
using System.Collections;

public class DragonBreath : MonoBehaviour
{
    [SerializeField]
    public SpawnObject spawnObject;

    public ProjectileShooter projectileShooter;
    public ProjectileShooter projectileShooter2;

    public tk2dSprite sprite;

    public Direction direction;
    public bool up;

    IEnumerator corutine;

    /// <summary>
    /// Horizontal path ends: a Left dragon moves from -3 to leftEnd, which keeps its default 0
    /// because nothing here assigns it, and a Right dragon moves from 13 to 10.
    /// </summary>
    float leftStart = -3.0f;
    float leftEnd;

    float rightStart = 13.0f;
    float rightEnd = 10.0f;

    /// <summary>
    /// Seconds per flight leg; the vertical path halves it, so 1.0 gives 0.5 s.
    /// </summary>
    public float moveTime = 1.0f;
    /// <summary>
    /// Horizontal base of the vertical path; the dragon sits 3.585 to the left of it for Left and
    /// 3.585 to the right otherwise.
    /// </summary>
    public float x;

    public PassiveSkillShooterStateEffect stateEffect;

    public string breathSound;
    /// <summary>
    /// While true, Update moves the dragon toward the closest enemy.
    /// </summary>
    public bool follow = false;

    IEnumerator StartDragonBreath()
    {
        sprite.SetSprite("battle_dragon/0");
        Timer timer = new Timer();

        Vector3 to = Vector3.zero;
        Vector3 from = Vector3.zero;

        yield return new WaitForSeconds(0.1f);
        // The timer length is set after the 0.1 s pause and is reused unchanged for the exit leg.
        timer.time = moveTime;

        if (up)
        {
            timer.time = moveTime / 2;
        }
        timer.StartTimer();

        if (up)
        {
            // Vertical entry: the dragon drops from y 7.1 to 4.8, is mirrored by scale -1 for
            // Right, and the body and the second shooter are tilted by mirrored angles.
            if (direction == Direction.Left)
            {
                transform.localScale = Vector3.one;
                from = new Vector3(x - 3.585f, 7.1f, 0.0f);
                to = new Vector3(x - 3.585f, 4.8f, 0.0f);
                projectileShooter2.transform.localEulerAngles = new Vector3(0, 0, -30.0f);
                transform.eulerAngles = new Vector3(0, 0, 300);
                projectileShooter2.inverse = false;
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
                from = new Vector3(x + 3.585f, 7.1f, 0.0f);
                to = new Vector3(x + 3.585f, 4.8f, 0.0f);
                projectileShooter2.transform.localEulerAngles = new Vector3(0, 0, 30.0f);
                transform.eulerAngles = new Vector3(0, 0, -300);
                projectileShooter2.inverse = true;
            }
            transform.localPosition = from;
        }
        else if (direction == Direction.Left)
        {
            // Horizontal entry uses the first shooter, aimed at -30 degrees for Left or -210
            // degrees, and inverted, for Right.
            from = new Vector3(leftStart, 0.0f, 0.0f);
            to = new Vector3(leftEnd, 0, 0);
            transform.localScale = Vector3.one;
            transform.localPosition = from;
            projectileShooter.inverse = false;
            projectileShooter.transform.eulerAngles = new Vector3(0, 0, -30.0f);
        }
        else
        {
            from = new Vector3(rightStart, 0.0f, 0.0f);
            to = new Vector3(rightEnd, 0, 0);
            transform.localScale = new Vector3(-1, 1, 1);
            transform.localPosition = from;
            projectileShooter.inverse = true;
            projectileShooter.transform.eulerAngles = new Vector3(0, 0, -210);
        }

        // Eases localPosition from `from` to `to` with InSine, one step per frame until the timer
        // finishes.
        while (!timer.isFinished)
        {
            timer.UpdateTimer();
            EaserEase easeType = EaserEase.InSine;
            Vector3 pos = Easer.EaseVector3(easeType, from, to, timer.t);
            transform.localPosition = pos;
            yield return null;
        }

        // After a 0.5 s pause the breathing frame shows; 0.1 s later the sound plays and the
        // shooter chosen by up fires automatically for 3 s.
        yield return new WaitForSeconds(0.5f);
        sprite.SetSprite("battle_dragon/2");

        yield return new WaitForSeconds(0.1f);
        Singleton<GameManager>.instance.PlaySound(breathSound, 1, 1);

        if (up)
        {
            projectileShooter2.autoShoot = true;
        }
        else
        {
            projectileShooter.autoShoot = true;
        }

        yield return new WaitForSeconds(3.0f);

        // Both shooters are switched off, whichever one was firing.
        projectileShooter2.autoShoot = false;
        projectileShooter.autoShoot = false;
        sprite.SetSprite("battle_dragon/0");

        yield return new WaitForSeconds(0.1f);
        // The exit leg swaps from and to, so the dragon retraces its entry path.
        timer.StartTimer();

        if (up)
        {
            if (direction == Direction.Left)
            {
                transform.localScale = Vector3.one;
                to = new Vector3(x - 3.585f, 7.1f, 0.0f);
                from = new Vector3(x - 3.585f, 4.8f, 0.0f);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
                to = new Vector3(x + 3.585f, 7.1f, 0.0f);
                from = new Vector3(x + 3.585f, 4.8f, 0.0f);
            }
            transform.localPosition = from;
        }
        else if (direction == Direction.Left)
        {
            to = new Vector3(leftStart, 0.0f, 0.0f);
            from = new Vector3(leftEnd, 0, 0);
            transform.localScale = Vector3.one;
            transform.localPosition = from;
        }
        else
        {
            to = new Vector3(rightStart, 0.0f, 0.0f);
            from = new Vector3(rightEnd, 0, 0);
            transform.localScale = new Vector3(-1, 1, 1);
            transform.localPosition = from;
        }

        while (!timer.isFinished)
        {
            timer.UpdateTimer();
            EaserEase easeType = EaserEase.InSine;
            Vector3 pos = Easer.EaseVector3(easeType, from, to, timer.t);
            transform.localPosition = pos;
            yield return null;
        }
        // The coroutine ends by despawning the dragon.
        spawnObject.Despawn();
    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Resets the transform to the same local position ActiveSkillSpecial gives it and stops
        // the coroutine, so a reused dragon starts clean.
        projectileShooter2.autoShoot = false;
        projectileShooter.autoShoot = false;
        transform.localPosition = new Vector3(-3, 0, 0);
        transform.localScale = Vector3.one;
        transform.eulerAngles = Vector3.zero;
        follow = false;
        Stop();
    }

    void Stop()
    {
        if (corutine != null)
        {
            StopCoroutine(corutine);
            corutine = null;
        }
    }

    public void StartDragon()
    {
        // Stopping first ensures only one coroutine moves the transform.
        Stop();
        corutine = StartDragonBreath();
        StartCoroutine(corutine);
    }

    void FollowEnemy()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        // Compares the enemy's x with a point 3 units ahead on the facing side and closes any gap
        // over 1 unit at 3 units per second; for example, with that point at 5 and the enemy at 8,
        // x grows by 3 times deltaTime. With no enemy, the frame is skipped.
        if (follow)
        {
            CharacterBehavior target = BattleManager.SearchClosestEnemy();
            if (target == null)
            {
                return;
            }
            Vector3 targetPosition = target.transform.position;
            Vector3 currentPosition = transform.position;
            Vector3 source = currentPosition;

            if(direction == Direction.Left)
            {
                source.x -= 3.0f;
            }
            else
            {
                source.x += 3.0f;
            }
            

            float distance = Mathf.Abs(targetPosition.x - source.x);
            if (distance > 1.0f)
            {
                if (targetPosition.x < source.x)
                {
                    currentPosition.x -= 3.0f * Time.deltaTime;
                }

                if (targetPosition.x > source.x)
                {
                    currentPosition.x += 3.0f * Time.deltaTime;
                }
            }

            transform.position = currentPosition;
        }
    }
}
