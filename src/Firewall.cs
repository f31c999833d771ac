using UnityEngine;

/// <summary>
/// Fires `column` fire walls from the edge of the field each time the delay runs out, for as long
/// as the skill is toggled on.
/// </summary>
public class Firewall : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public ProjectileShooter shooter;
    public Timer delay;

    /// <summary>
    /// 총 몇개의 화염벽을 발사할 건지
    /// </summary>
    public int column;

    /// <summary>
    /// 자동으로 캐릭터의 방향을 구할지
    /// </summary>
    public bool autoDirection;

    /// <summary>
    /// 서로 반대 방향으로 발사할지
    /// </summary>
    public bool bothSides;

    /// <summary>
    /// 이미 양쪽으로 발사를 시작한 상태일 때, 다음 발사를 위 아래 번갈아 가면서 할지 여부
    /// </summary>
    public bool linkSide;

    public string sound;

    public Vector3 offset;

    /// <summary>
    /// 현재 동작중인지 여부
    /// </summary>
    public bool isActive = false;

    /// <summary>
    /// 현재 아래에 있는지 여부, 양쪽으로 발사할 경우를 대비해 여기에 있다.
    /// </summary>
    public bool isLower = true;

    /// <summary>
    /// 자동으로 방향을 정하지 않을 때 사용하는 필드
    /// </summary>
    public Direction direction = Direction.Left;
    
    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;        
    }

    void HandleOnUseSkill(CharacterBehavior arg1, Vector2 arg2)
    {
        StartFirewall();
    }

    void StartFirewall()
    {
        // Each use flips the skill on or off; turning it on always starts again on the lower row.
        isActive = !isActive;
        delay.StartTimer();
        isLower = true;
    }

    /// <summary>
    /// Walls are stacked at offset*2 steps; the upper row starts one offset higher. With offset y =
    /// 1 and 3 columns, the lower row is at 0, 2, 4 and the upper row at 1, 3, 5.
    /// </summary>
    private void ShootFirewall()
    {
        Vector3 previous = Vector3.zero;
        if(!isLower)
        {
            //이전 위치에서 fire의 좌표 만큼 더한다.
            previous = offset;
        }
        
        for (int i = 0; i < column; ++i)
        {
            Vector3 position = Vector3.zero;
            if (direction == Direction.Left)
            {
                position = BattleManager.fieldLeftSide;
                // Spawns one unit past the field edge, pointing inward: zero rotation from the
                // left, 180 degrees from the right.
                position.x -= 1.0f;
                shooter.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
            else
            {
                position = BattleManager.fieldRightSide;
                position.x += 1.0f;
                shooter.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
            }
            position.z = shooter.transform.position.z;
            position += previous;
            shooter.transform.position = position;
            shooter.Shoot();

            previous += offset * 2.0f;
        }
        // Every volley swaps the row, so repeated volleys alternate between lower and upper.
        isLower = !isLower;

        DarkTonic.MasterAudio.MasterAudio.PlaySound(sound);
    }

    void Update()
    {
        if(!isActive)
        {
            return;
        }

        delay.UpdateTimer();

        if(delay.isFinished)
        {
            delay.StartTimer();

            if (autoDirection)
            {
                direction = activeSkill.characterBehavior.motor.direction;
            }

            if (bothSides)
            {
                direction = Direction.Left;
                ShootFirewall();

                // With linkSide, the extra flip makes the right side start on the same row as the
                // left; without it, each side starts on the opposite row.
                if(linkSide)
                {
                    isLower = !isLower;
                }

                direction = Direction.Right;
                ShootFirewall();
            }
            else
            {
                ShootFirewall();
            }  
        }
    }
}
