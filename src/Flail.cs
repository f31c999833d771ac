/*
 * Keeps a pooled flail's chain links and head laid out around its owner each frame. StartFlail
 * binds the flail to a character and a state once. Over the timer the link spacing grows, and the
 * whole line turns by rotationSpeed. Links and head lie on a single ray at the current angle. The
 * flail despawns itself when its owner dies or is deactivated, and OnDisable unsubscribes, parks
 * the flail and clears the owner so it can be started again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flail : MonoBehaviour
{
    [SerializeField]
    CharacterBehavior characterBehavior;
    [SerializeField]
    GameObject head;
    [SerializeField]
    List<GameObject> chain;
    [SerializeField]
    Projectile projectile;
    [SerializeField]
    SpawnObject spawnObject;
    [SerializeField]
    Collider2D headCollider;



    /// <summary>
    /// 도리깨 체인이 회전하는 각도
    /// </summary>
    public float angle;
    /// <summary>
    /// 도리깨 체인이 회전하는 속도
    /// </summary>
    public float rotationSpeed;
    /// <summary>
    /// 현재 체인의 길이
    /// </summary>
    public int currentChainLength;
    /// <summary>
    /// 현재 체인의 거리
    /// </summary>
    public float currentDistance;

    /// <summary>
    /// 활성화 됐을 때 사슬이 펼쳐지기 위한 타이머
    /// </summary>
    [SerializeField]
    Timer timer;

    /// <summary>
    /// 도리깨 액션을 위한 능력치들
    /// </summary>
    [SerializeField]
    int chainLength = 4;
    [SerializeField]
    float distance = 0.2f;
    [SerializeField]
    float headDistance = 0.1f;
    [SerializeField]
    bool isActive;

    public void StartFlail(CharacterBehavior characterBehavior, CharacterState state)
    {
        // An already bound flail ignores a new start; the owner is cleared only in OnDisable, so
        // the flail must be disabled before it is reused.
        if (this.characterBehavior != null)
        {
            return;
        }
        characterBehavior.OnDead += HandleOnDead;
        // The head collider takes the owner's tag.
        headCollider.tag = characterBehavior.tag;
        this.characterBehavior = characterBehavior;
        projectile.shooter = characterBehavior.transform;
        projectile.state = state;

        // The chain starts fully counted but with zero spacing, and the timer then spreads it out.
        currentChainLength = chainLength;
        currentDistance = 0f;
        timer.StartTimer();

        characterBehavior.transform.position = characterBehavior.transform.position;
        SetActive();
    }

    void HandleOnDead()
    {
        spawnObject.Despawn();
    }

    void OnDisable()
    {
        if (characterBehavior != null)
        {
            characterBehavior.OnDead -= HandleOnDead;
        }
        // Parks the flail at -10,-10,-10 and collapses the links back to the centre.
        transform.position = new Vector3(-10.0f, -10.0f, -10.0f);
        ResetPosition();
        timer.Finish();
        characterBehavior = null;
        isActive = false;
    }

    /// <summary>
    /// 체인을 활성화 시킨다.
    /// </summary>
    void SetActive()
    {
        // Links at or beyond currentChainLength are hidden; with chainLength 4 and six links,
        // indices 4 and 5 are turned off.
        for (int i = 0; i < chain.Count; i++)
        {
            if (i >= currentChainLength)
            {
                chain[i].SetActive(false);
            }
            else
            {
                chain[i].SetActive(true);
                chain[i].transform.localPosition = Vector3.zero;
            }
        }
        head.transform.localPosition = Vector3.zero;
        isActive = true;
    }

    /// <summary>
    /// 체인의 초기값 초기화
    /// </summary>
    void ResetPosition()
    {
        currentDistance = 0f;
        angle = 0f;

        for (int i = 0; i < chain.Count; i++)
        {
            chain[i].transform.localPosition = Vector3.zero;
        }

        head.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
    }

    void Update()
    {
        if (characterBehavior == null)
        {
            return;
        }

        if (!isActive)
        {
            return;
        }

        // An owner that is dead or inactive despawns the flail at once.
        if (characterBehavior.isDead || !characterBehavior.gameObject.activeSelf)
        {
            spawnObject.Despawn();
            return;
        }

        // While the timer runs, the spacing eases from 0 to distance with InSine; after that it
        // holds at distance.
        timer.UpdateTimer();
        if (!timer.isFinished)
        {
            currentDistance = Easer.Ease(EaserEase.InSine, 0.0f, distance, timer.t);
        }
        else
        {
            currentDistance = distance;
        }

        //위치 보정
        Vector3 d = characterBehavior.transform.position;
        // Follows the owner every frame, offset by 0.1 along z.
        d.z += 0.1f;
        transform.position = d;

        //각도 보정
        if (rotationSpeed != 0f)
        {
            // The angle is in degrees and grows by rotationSpeed per second; zero keeps it fixed.
            angle += rotationSpeed * Time.deltaTime;
        }

        float angleTmp = angle * Mathf.Deg2Rad;
        for (int i = 0; i < chain.Count; i++)
        {
            if (i >= currentChainLength)
            {
                chain[i].SetActive(false);
            }
            else
            {
                chain[i].SetActive(true);
                Vector3 nextPosition = Vector3.zero;
                // Link i sits at i times the spacing along the angle, so link 0 stays on the
                // owner; a spacing of 0.2 at 90 degrees puts link 3 at about (0, 0.6).
                nextPosition.x = currentDistance * i * Mathf.Cos(angleTmp);
                nextPosition.y = currentDistance * i * Mathf.Sin(angleTmp);
                chain[i].transform.localPosition = nextPosition;
            }
        }

        Vector3 headDistancePosition = Vector3.zero;
        // The head sits past the last link: with a spacing of 0.2, four links and headDistance
        // 0.1, it is 0.9 from the centre, with a small z offset of -0.01.
        headDistancePosition.x = (currentDistance * currentChainLength + headDistance) * Mathf.Cos(angleTmp);
        headDistancePosition.y = (currentDistance * currentChainLength + headDistance) * Mathf.Sin(angleTmp);
        headDistancePosition.z = -0.01f;

        head.transform.localPosition = headDistancePosition;
    }
}
