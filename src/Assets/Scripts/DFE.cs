/*
 * Runs the battle as a singleton engine: StartGame resets state and spawns both bosses, then
 * Update drives a round timer, bounce-apart collision and, on the master client only, unit
 * spawning and boss health bars. Money, income and population per side are spent in CreateUnit and
 * refilled in RoundEnd. The AI picks the right side's unit after reading what the left side
 * fields. Spawned Troops call back into EntityBorn and EntityDie, which fill the team lists,
 * record the bosses and decide win or loss. The p1/p2 arrays hold {unit id, spawn enabled} for the
 * left and right side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DFE : deEngine
{
	/// <summary>
	/// Set in Awake; Troop, Player and GameCamera reach the engine through this.
	/// </summary>
	public static DFE instance;
	/// <summary>
	/// Each Troop is added to its side's list by EntityBorn and removed by Troop.die, so these
	/// lists hold only living units.
	/// </summary>
	public List<Troop> teamA;
	public List<Troop> teamB;
	public int difficulty;
	public float gameTime;
	public bool gameRunning;
	/// <summary>
	/// The id 16 troops for each side; their death ends the game.
	/// </summary>
	public Troop bossA;
	public Troop bossB;
	public bool freeVersion;

	public Grid grid = new Grid();
	public int leftMoney;
	public int leftIncome;
	public int leftPopulation;
	public int rightMoney;
	public int rightIncome;
	public int rightPopulation;

	/// <summary>
	/// Seconds left in the current round; CreateBattleField sets 5 for the first round and Update
	/// sets 30 for each later round.
	/// </summary>
	public float roundTime = 5f;
	/// <summary>
	/// Seconds between spawn attempts on the master client.
	/// </summary>
	public float cdTime = 0.12f;
	public int incomeLimit = 8000;
	public int populationLimit = 80;
	
	public int[] p1 = {0,1};
	public int[] p2 = {0,1};

	public float hpBarA = 1f;     
	public float hpBarB = 1f;     
	public string teamNameA;
	public string teamNameB;
	
	//--------------------------------------------------------
	// MonoBehaviour
	//--------------------------------------------------------
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if(!gameRunning) return;
		gameTime += Time.deltaTime;

		Collision();

		if(roundTime > 0)
		{
			// Each threshold check fires once, in the frame where the timer crosses it; e.g. going
			// from 1.02 to 0.98 plays one "timer" tick.
			float temp = roundTime - Time.deltaTime; 
			if(roundTime > 0f && temp < 0f) 
			{
				RoundEnd();
				SoundManager.PlaySFX("cheer");
			}
			if(roundTime > 1f && temp < 1f) SoundManager.PlaySFX("timer");
			if(roundTime > 2f && temp < 2f) SoundManager.PlaySFX("timer");
			if(roundTime > 3f && temp < 3f) SoundManager.PlaySFX("timer");
			if(roundTime > 4f && temp < 4f) SoundManager.PlaySFX("timer");
			roundTime = temp;
		}
		else 
		{
			// Runs in the frame after the timer went below zero, so the next round is 30 seconds.
			roundTime = 30f;
		}
		
		// Everything below changes shared game state, which only the master client owns; other
		// clients get it through NetGame.
		if(!PhotonNetwork.isMasterClient) return;
		
		if(cdTime > 0f)
		{
			cdTime -= Time.deltaTime;
		}
		else 
		{
			// Each side tries to spawn its selected unit every cdTime; CreateUnit silently skips
			// it when money or population runs short.
			if(p1[1] == 1) CreateUnit(1,p1[0]);
			if(p2[1] == 1) CreateUnit(2,p2[0]);
			cdTime = 0.12f;
		}
		
		// hp and mhp are floats on Troop, so this is a fraction from 1 down to 0 for the HUD.
		hpBarA = bossA.hp / bossA.mhp;
		hpBarB = bossB.hp / bossB.mhp;
	}
	
	//--------------------------------------------------------
	// API
	//--------------------------------------------------------
	public void StartGame(int lv)
	{
		difficulty = lv;

		var ground = GameObject.Find("Ground").GetComponent<tk2dTiledSprite>();
		// Random.Range with ints excludes the upper bound, so this picks one of terrain1 to
		// terrain4.
		ground.spriteId = ground.GetSpriteIdByName("terrain" + Random.Range(1,5));

		// Levels below 4 are single-player against the AI, run in a private offline room; level 4
		// is a networked match between two players.
		if(difficulty < 4) 
		{
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.CreateRoom("room");
		}
		else 
		{
			teamNameA = PhotonNetwork.masterClient.name;
			// Assumes the room already holds a second player.
			teamNameB = PhotonNetwork.playerList[1].name;
		}
		
		gameTime = 0f;
		CreateBattleField();
		gameRunning = true;
	}
		
	private void RoundEnd()
	{
		// RoundEnd also runs on other clients from Update, so this keeps economy changes to the
		// master.
		if(!PhotonNetwork.isMasterClient) return;
		if(difficulty != 4) AI();
		
		// Population is a per-round cap: it refills fully each round rather than being freed when
		// units die.
		leftPopulation = populationLimit;
		rightPopulation = populationLimit;
		
		leftMoney += leftIncome;
		rightMoney += rightIncome;
	}

	//--------------------------------------------------------
	// API
	//--------------------------------------------------------
	public void LeaveGame()
	{
		gameRunning = false;
		if(PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.DestroyAll();
		}			

		PhotonNetwork.LeaveRoom();

		if(PhotonNetwork.offlineMode)
		{
			HUD.instance.GotoTitle();
		}
		else 
		{
			HUD.instance.GotoLobby();
		}
	}
	
	private void CreateUnit(int flag,int id)
	{
		if(!PhotonNetwork.isMasterClient) return;
		// Rejects ids outside the Grid table; the index is the unit id.
		if(id < 0 || id >= grid.entities.Count) return;

		EntityInfo info = grid.entities[id] as EntityInfo;
		Vector3 pos;
		string side;

		if(flag == 1)
		{
			// Buying needs both enough money and enough population left; e.g. a Monk costs 100
			// money and 2 population.
			if(leftMoney - info.cost >= 0 && leftPopulation - info.population >= 0)
			{
				leftMoney -= info.cost;
				leftIncome += info.income;
				// Income is capped at incomeLimit (8000) no matter how many units are bought.
				if(leftIncome > incomeLimit) leftIncome = incomeLimit;
				leftPopulation -= info.population;
			}
			else 
				return;

			pos = new Vector3(Random.Range(-6.5f,-7.5f),Random.Range(-0.5f,0.5f),0);
			// The boss always spawns at a fixed point instead of the random strip near the side's
			// edge.
			if(id == 16) pos = new Vector3(-7f,0f,0f);
			side = "A";
		}
		else 
		{
			if(rightMoney - info.cost >= 0  && rightPopulation - info.population >= 0)
			{
				rightMoney -= info.cost;
				rightIncome += info.income;
				if(rightIncome > incomeLimit) rightIncome = incomeLimit;
				rightPopulation -= info.population;
			}
			else 
				return;

			pos = new Vector3(Random.Range(6.5f,7.5f),Random.Range(-0.5f,0.5f),0);
			if(id == 16) pos = new Vector3(7f,0f,0f);
			side = "B";
		}

		// The prefab name is the side letter plus the unit's ss number, e.g. "Prefabs/A17" for the
		// left boss.
		PhotonNetwork.InstantiateSceneObject("Prefabs/"+side+info.ss, pos, Quaternion.identity, 0,null);
	}
	
	//--------------------------------------------------------
	// Creation
	//--------------------------------------------------------
	public void EntityBorn(Troop troop)
	{
		// Called from Troop.OnEnable; troop.id must already index a Grid entry.
		EntityInfo info = grid.entities[troop.id] as EntityInfo;

		troop.game = this;
		troop.transData.x = troop.transform.position.x;
		troop.transData.y = troop.transform.position.y;
		// Table stats are scaled into engine units: e.g. a Newbie's 2.25 speed becomes 0.9 per
		// second, its 0.83 weapon speed becomes 16.6, which Troop.attack truncates to a 16-frame
		// cooldown, and its range 1 becomes 0.3.
		troop.moveSpeed = info.moveSpeed * 0.4f;
		troop.weaponSpeed = info.weaponSpeed * 20f;
		troop.damage1 = info.damage1;
		troop.damage2 = info.damage2;
		troop.armor = info.armor;
		troop.armorTypeID = info.armorTypeID;
		troop.hp = info.hp;
		troop.mhp = info.hp;
		troop.wss = info.wss;

		troop.fireRangeX = info.range * 0.3f;
		
		// The side is read from the object's name, which starts with the prefab's side letter.
		if(troop.name.StartsWith("A"))
		{
			troop.flagList = teamA;
			troop.targetList = teamB;
			
			if(troop.id == 16)
			{
				bossA = troop;
			}
		}
		else 
		{
			troop.flagList = teamB;
			troop.targetList = teamA;

			if(troop.id == 16)
			{
				bossB = troop;
			}
		}
		
		troop.flagList.Add(troop);
	}
	
	public void EntityDie(Troop troop)
	{
		// GameCamera.isLeft tells which side this client plays, so the same boss death is a win on
		// one client and a loss on the other.
		if(troop == bossA)
		{
			if(GameCamera.instance.isLeft == 1) Lose();
			else Win();
		}
			
		if(troop == bossB)
		{
			if(GameCamera.instance.isLeft == 1) Win();
			else Lose();
		}
	}
	
	private void Win()
	{
		HUD.instance.ShowGameEnd(true);
		gameRunning = false;
		// Only offline games report a score, with the survival time in whole seconds and the
		// level.
		if(PhotonNetwork.offlineMode) GameCenter.ReportScore((int)gameTime,difficulty);
	}
		
	private void Lose()
	{
		HUD.instance.ShowGameEnd(false);
		gameRunning = false;
	}

	//--------------------------------------------------------
	// General Battle Control
	//--------------------------------------------------------
	private void CreateBattleField()
	{
		// Restores the default {unit 0, enabled} selection for both sides before a new battle.
		p1[0] = 0;
		p1[1] = 1;
		p2[0] = 0;
		p2[1] = 1;
		roundTime = 5f;

		teamA = new List<Troop>();
		teamB = new List<Troop>();

		// Non-master clients only reset their lists; economy and spawning come from the master.
		if(!PhotonNetwork.isMasterClient) return;

		leftMoney = 0;
		leftIncome = 500;
		leftPopulation = populationLimit;

		rightMoney = 0;
		rightIncome = 500;
		rightPopulation = populationLimit;

		// The easiest level gives the player 600 income instead of 500.
		if(difficulty == 0) leftIncome = 600;

		// The bosses are spawned first, so each ends up at index 0 of its team list, which
		// Collision relies on to skip them.
		CreateUnit(1,16);
		CreateUnit(2,16);

		if(difficulty == 3) 
		{
			// bossB must already be set here by EntityBorn, through the spawned Troop's OnEnable.
			bossB.hp = 4500;
			bossB.mhp = 4500;
			rightIncome = 650;
		}
	}
	
	public void Control(int i)
	{
		p1[0] = i;
		p1[1] = 1;
	}
	
	private void AI()
	{
		// factor is the chance of choosing a counter to the player's units; level 0 never counters
		// and levels 2 and 3 always do.
		float factor = 0;
		switch(difficulty)
		{
			case 0 :
				factor = 0f;
				break;
			case 1 : 
				factor = 0.5f;
				break;
			case 2 : 
				factor = 1f;
				break;
			case 3 : 
				factor = 1f;
				break;
		}
	
		int id = 0;
		int lords = 0;
		
		if(factor > Random.value)
		{
			int i = teamA.Count;
			Hashtable table = new Hashtable();
	
			Troop troop;
			int key = -1;
			int max = 0;
			// Counts the left team's units by id and keeps the most common one in key, and also
			// counts DreadLords and HighLords.
			while(i-- > 0)
			{ 
				troop = teamA[i];
				
				if(!table.ContainsKey(troop.id)) table[troop.id] = 1;
				else table[troop.id] = (int)(table[troop.id])+1;
				if( ((int)table[troop.id]) > max ) 
				{
					max = (int)table[troop.id];
					key = troop.id;
				}
				if(troop.id == 14 || troop.id == 15) lords++;
			}
	
			// Each branch maps the player's most common unit id to a random pick from a small list
			// of answers.
			if(key == 0)
			{
				if(rightIncome < 300) id = 0;
				else id = 3;
			}
			else if(key == 1)
			{
				int[] randomTable = new int[]{1,3,5};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 2)
			{
				int[] randomTable = new int[]{4,6,7,8};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 3)
			{
				int[] randomTable = new int[]{4,7};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 4)
			{
				int[] randomTable = new int[]{1,6,8};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 5)
			{
				int[] randomTable = new int[]{3,10};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 6)
			{
				int[] randomTable = new int[]{5,6,12};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 7)
			{
				int[] randomTable = new int[]{4,8,9};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 8)
			{
				int[] randomTable = new int[]{5,6,12};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 9)
			{
				int[] randomTable = new int[]{6,8,9,11};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 10)
			{
				int[] randomTable = new int[]{11,13,14};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 11)
			{
				int[] randomTable = new int[]{8,9};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 12)
			{
				int[] randomTable = new int[]{9,10,12,13};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 13)
			{
				int[] randomTable = new int[]{8,9,11};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 14)
			{
				int[] randomTable = new int[]{9,10,11};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else if(key == 15)
			{
				int[] randomTable = new int[]{9,10,11};
				id = randomTable[(int)(Random.value*randomTable.Length)];
			}
			else
			{
				// Reached when key is -1 (no left units) or 16 (only the boss remains), giving any
				// unit 0 to 15 once right income exceeds 1000.
				if(rightIncome > 1000) id = (int)(Random.value*16);
				else id = 0;
			}
		}
		else 
		{
			// Without a counter, the pick is a random unit from the first 14, or from the first 8
			// while income is low.
			if(rightIncome > 450) id = (int)(Random.value*14);
			else id = (int)(Random.value*8);
		}

		// A large bank or more than two enemy lords forces a HighLord, the strongest buyable unit.
		if(rightMoney > 15030 || lords > 2) id = 15;		
		// Only the id changes; the Update spawn loop buys it when money allows.
		p2[0] = id;
	}
	
	
	private void Collision()
	{
		// The local p1 hides the field p1 inside this method.
		Troop p0,p1;
		float dx,dy,dd;
		float h = 0.19f;
		float h2 = h * h;
		float m;

		ArrayList list = new ArrayList();
		// GetRange(1, ...) leaves out index 0 of each team, which is the boss, so bosses are never
		// pushed.
		if(teamA.Count > 0) list.AddRange(teamA.GetRange(1,teamA.Count-1));
		if(teamB.Count > 0) list.AddRange(teamB.GetRange(1,teamB.Count-1));
		
		int i = list.Count;
		int j = list.Count;
		// Every pair is visited twice, once in each order, so each overlap is resolved twice per
		// frame.
		while(i-- > 0)  
		{
			p0 = list[i] as Troop;
			j = list.Count;
			while(j-- > 0)  
			{
				p1 = list[j] as Troop;
				if(p0 != p1)
				{
					dx = p0.transData.x - p1.transData.x;
					dy = p0.transData.y - p1.transData.y;
					dd = dx*dx + dy*dy;
					if(dd < h2)
					{
						dd = Mathf.Sqrt(dd);
						// Overlap is split in half; e.g. h 0.19 and distance 0.09 give m 0.05,
						// applied along the line between the two units.
						m = (h - dd) * 0.5f;
						dx = dx / dd * m;
						dy = dy / dd * m;

						// A unit with t 0 is free to move; if the other is busy (t above 0), the
						// free one takes the whole push, otherwise each takes half.
						if(p0.t == 0)
						{
							if(p1.t == 0)
							{
								p0.transData.x += dx * 0.5f;
								p0.transData.y += dy * 0.5f;
							}
							else 
							{
								p0.transData.x += dx;
								p0.transData.y += dy;
							}
						}
						if(p1.t == 0)
						{
							if(p0.t == 0)
							{
								p1.transData.x -= dx * 0.5f;
								p1.transData.y -= dy * 0.5f;
							}
							else 
							{
								p1.transData.x -= dx;
								p1.transData.y -= dy;
							}
						}
					}
				}
			}
		}
	}
}
