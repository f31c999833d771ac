/*
 * Steps a battle through its phases: StartWave starts the pack for the first entry of data.waves,
 * and Update drives that pack until it finishes. It then waits for all enemies to die before
 * NextPhase starts the next entry, or finishes after the last.
 */
using UnityEngine;

[System.Serializable]
public class BattleWave {

	public BattleData battleData;

	public float timer;
	public int battleID;
	private int phase = 0;
	public BattleData.Data data;
	public BattlePack pack;

	public bool isFinished {
		get {
			bool packFinished = true;
			// Reports finished only when the flag is set and the current pack has finished too.
			return _isFinished && pack.isFinished == packFinished;
		}
		set {
			_isFinished = value;
		}
	}
	[SerializeField]
	private bool _isFinished= false;

	public int level = 1;

	public BattleWave()
	{
		isFinished = true;
	}

	public void Initialize(int id, int level)
	{
		LoadData(id);
		if(this.data.level == 0)
			this.level = level;
		else
			this.level = this.data.level;
	}

	void LoadData(int id)
	{
		this.battleID = id;
		this.data = this.battleData.GetData(id);
	}

	public void StartWave()
	{
		this._isFinished = false;
		this.timer = 0;
		this.phase = 0;
		BattleManager.instance.factory.waveLevel = 0;
		this.pack.StartSpawn(this.data.waves[this.phase], this.level, this);
	}

	public void NextPhase()
	{
		// Example: with three entries, phases 0, 1 and 2 run, and the call at phase 2 finishes.
		if(this.phase + 1 >= this.data.waves.Length)
		{
			Finish();
			return;
		}
		this.phase++;
		this.pack.StartSpawn(this.data.waves[this.phase], this.level, this);
	}

	public void Finish()
	{
		this.isFinished = true;
	}

	public void Update()
	{
		if(this.isFinished)
			return;

		timer += Time.deltaTime;

		if(!this.pack.isFinished)
		{
			this.pack.Update();
			return;
		}

		if(BattleManager.instance.isEnemyAllDead)
		{
			NextPhase();
		}

	}

}
