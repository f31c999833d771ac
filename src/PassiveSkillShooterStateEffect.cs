/*
 * Applies or removes character states in response to events from a list of projectile shooters. A
 * hit that passes the proc roll adds the state to the enemy hit or to the owner, and a projectile
 * that expires without hitting anyone can remove it from the owner. When randomStates is filled,
 * each event picks one of them by weight, falling back to the state named by stateName. If no
 * owner is assigned, it is taken from the first shooter's owner, retried every FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillShooterStateEffect : PassiveSkill {
    public List<ProjectileShooter> shooter;
    public string stateName;
    public List<RandomState> randomStates;
    public bool missRemoveEffect;
    public bool allRemoveEffect;
    public int removeCount = 1;
    public CharacterState state;

    public float procRate = 1;
    public bool targetIsEnemy;
    public bool meleeEffect;

    /// <summary>
    /// Each read rolls again, so callers store the result. It is null when the list is empty or
    /// when CustomUtility.Choose gives a negative index.
    /// </summary>
    private CharacterState randomState
    {
        get
        {
            if (randomStates.Count <= 0)
                return null;

            float[] waights = new float[randomStates.Count];
            for(int i = 0; i < randomStates.Count; i++)
            {
                waights[i] = randomStates[i].waight;
            }
            int index = CustomUtility.Choose(waights);
            if (index < 0)
                return null;

            return randomStates[index].state;
        }
    }



    /// <summary>
    /// Reloads state by the current stateName; Start does the same once.
    /// </summary>
    public void SetState() {
		state = BattleManager.instance.stateData.GetSkillData(stateName);
    }

    /// <summary>
    /// Shooters added here are subscribed and listed together. A shooter already in the list at
    /// Start would be subscribed twice if added again.
    /// </summary>
    public void AddShooter(ProjectileShooter shooter) {
        shooter.OnDeadProjectile += HandleOnDeadProjectile;
        shooter.OnCollideEnemey += HandleOnCollideEnemey;
        this.shooter.Add(shooter);
    }
    public void RemoveShooter(ProjectileShooter shooter) {
        shooter.OnDeadProjectile -= HandleOnDeadProjectile;
        shooter.OnCollideEnemey -= HandleOnCollideEnemey;
        this.shooter.Remove(shooter);
    }
    public void AllRemoveShooter() {
        // Iterates over a copy because RemoveShooter removes from the list being walked.
        new List<ProjectileShooter>(shooter).ForEach(s => {
            RemoveShooter(s);
        });
        shooter.Clear();
    }

    void Start() {
        state = BattleManager.instance.stateData.GetSkillData(stateName);

        // Shooters assigned before Start are subscribed here; later ones go through AddShooter.
        shooter.ForEach(s => {
            s.OnDeadProjectile += HandleOnDeadProjectile;
            s.OnCollideEnemey += HandleOnCollideEnemey;
        });
        if(this.characterBehavior == null && shooter.Count > 0 && shooter[0] != null && shooter[0].shooter != null) {
            this.characterBehavior = shooter[0].shooter.GetComponent<CharacterBehavior>();
        }
    }

    void FixedUpdate() {
        if(this.characterBehavior == null && shooter.Count > 0 && shooter[0] != null && shooter[0].shooter != null) {
            this.characterBehavior = shooter[0].shooter.GetComponent<CharacterBehavior>();
        }
    }

    void OnDestroy() {
        shooter.ForEach(s => {
            if(s == null)
                return;
            s.OnDeadProjectile -= HandleOnDeadProjectile;
            s.OnCollideEnemey -= HandleOnCollideEnemey;
        });

    }

    void HandleOnCollideEnemey(Projectile projectile, CharacterBehavior collide) {
        if(isEnabled == false)
            return;

		CharacterState temp = state;
        if (randomStates.Count > 0)
        {
            temp = randomState;
            if(temp == null)
                temp = state;
        }

        //확률 계산
        float rate = procRate;
        // The chance uses state's procCoefficient even when a random state was picked. With the
        // default procRate of 1, the roll always succeeds unless the added values are negative.
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
			if (targetIsEnemy) {
				// In both branches the owner is passed as the source of the effect.
				BattleManager.AddStateEffect(collide, temp, characterBehavior, meleeEffect:meleeEffect);
			}
			else {
				BattleManager.AddStateEffect(characterBehavior, temp, characterBehavior, meleeEffect:meleeEffect);
			}
        }
    }

	void HandleOnDeadProjectile(Projectile projectile, Projectile.EventType type) {
        if (isEnabled == false)
            return;

        //확률 계산
        float rate = procRate;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            CharacterState temp = state;
            if (randomStates.Count > 0)
            {
                temp = randomState;
                if (temp == null)
                    temp = state;
            }

            // Removal happens only for a projectile that ended as away with no enemy hit while
            // missRemoveEffect is set; the roll runs first either way.
            if (type == Projectile.EventType.away && missRemoveEffect && projectile.enemyHitCount <= 0) {
                if (allRemoveEffect)
                {
                    BattleManager.RemoveAllStateEffect(characterBehavior, temp);
                }
                else
                {
                    BattleManager.RemoveStateEffect(characterBehavior, temp, removeCount);
                }
            }
		}
	}

    [System.Serializable]
    public class RandomState
    {
        public string name;
        [SerializeField]
        CharacterState _state;
        public float waight = 1;
        public CharacterState state
        {
            get
            {
                // A serialized entry with no state name loads its state from stateData by this
                // entry's name on first read and keeps it.
                if (_state.name == string.Empty)
                    _state = BattleManager.instance.stateData.GetSkillData(this.name);
                return _state;
            }
        }
    }
}
