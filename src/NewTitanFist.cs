/*
 * Animates a fist that drops and rises at one x position, repeat times, and then despawns.
 * StartTitanFist stops any running sequence, takes x from the owning character and starts Titan.
 * Each round eases from start to end over inTime, firing the effect, the groundPound shooter and
 * the rock shooter once it is past halfway. It then waits outWait, eases back over outTime and
 * waits inWait. SetNearPosition and SetFarPosition take x from the closest or farthest enemy
 * instead, and fall back to the character's x when there is no enemy.
 */
using UnityEngine;
using System.Collections;

public class NewTitanFist : MonoBehaviour {

	public CharacterBehavior characterBehavior;
	public Projectile projectile;

	[SerializeField]
	SpawnObject spawnObject;
	[SerializeField]
	tk2dSprite sprite;

	/// <summary>
	/// The running sequence is kept here so Stop can cancel it on restart or on disable.
	/// </summary>
	IEnumerator corutine;

	public float inTime = 0.3f;
	public float outTime = 0.2f;

	public float inWait = 0.3f;
	public float outWait = 0.3f;

	public int repeat = 3;

	public float start;
	public float end;

    public ActiveSkillEffect skillEffect;

    public ProjectileShooter groundPound;
    public ProjectileShooter rock;

    /// <summary>
    /// x is set once per start and is reused by every round and by Shoot.
    /// </summary>
    float x;

	IEnumerator Titan() {
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		Timer timer = new Timer();

	    // Example with the defaults: each round takes 0.3 + 0.3 + 0.2 + 0.3 = 1.1 s, so three
	    // rounds last about 3.3 s before Despawn.
	    for (int i = 0; i < repeat; i++) {
			timer.time = inTime;
			timer.StartTimer();
			
			from = new Vector3(x, start, 1);
			to = new Vector3(x, end, 1);
			
			bool effect = false;
			while(!timer.isFinished) {
				timer.UpdateTimer();
				var t = timer.t;

			    // The effect flag makes the shots fire once per round, on the first frame where t
			    // passes 0.5.
			    if (t > 0.5f && !effect)
			    {
			        effect = true;
			        skillEffect.StartEffect();
                    Shoot();
                }

				var easeType = EaserEase.InOutBack;
				var pos = Easer.EaseVector3(easeType, from, to, t);
				
				transform.localPosition = pos;
				yield return null;
			}

			yield return new WaitForSeconds(outWait);

			timer.time = outTime;
			timer.StartTimer();

			from = new Vector3(x, end, 1);
			to = new Vector3(x, start, 1);

			while(!timer.isFinished) {
				timer.UpdateTimer();
				var t = timer.t;

				var easeType = EaserEase.InOutBack;
				var pos = Easer.EaseVector3(easeType, from, to, t);
				
				transform.localPosition = pos;

				yield return null;
			}

			yield return new WaitForSeconds(inWait);
		}

		spawnObject.Despawn();
	}

	void OnDisable() {
		Stop();
	}

	void OnEnable() {
		// The local position resets to x 0 at the start height; a later StartTitanFist moves it to
		// the chosen x.
		Vector3 pos = new Vector3(0, start, 1);
		transform.localPosition = pos;
	}

	void Stop() {
		if(corutine != null) {
			StopCoroutine(corutine);
			corutine = null;
		}
	}

    void SetPosition()
    {
        x = characterBehavior.transform.position.x;
        Vector3 pos = new Vector3(x, start, 1);
        transform.localPosition = pos;
    }

    /// <summary>
    /// The rock shooter is moved to local (x, 0) before firing, so rocks start below the fist.
    /// groundPound fires from wherever it currently sits.
    /// </summary>
    void Shoot()
    {
        groundPound.Shoot();
        rock.transform.localPosition = new Vector3(x, 0);
        rock.Shoot();
    }

    void SetNearPosition()
    {
        var target = Singleton<BattleManager>.instance.SearchClosestEnemy(characterBehavior.transform.position);
        if (target == null)
        {
            SetPosition();
            return;
        }

        x = target.transform.position.x;
        Vector3 pos = new Vector3(x, start, 1);
        transform.localPosition = pos;
    }

    void SetFarPosition()
    {
        var target = Singleton<BattleManager>.instance.SearchFarthestEnemy(characterBehavior.transform.position);
        if (target == null)
        {
            SetPosition();
            return;
        }

        x = target.transform.position.x;
        Vector3 pos = new Vector3(x, start, 1);
        transform.localPosition = pos;
    }

    /// <summary>
    /// Stopping first means a second call restarts the sequence instead of running two coroutines
    /// that move the same transform.
    /// </summary>
    public void StartTitanFist() {
		Stop();

        SetPosition();

		corutine = Titan();
		StartCoroutine(corutine);
	}

}
