/*
 * Drives one fighting unit frame by frame. update runs the AI while alive, counts down the busy
 * timer t, moves, plays a short death arc and fires the delayed attack. The AI picks the nearest
 * enemy from targetList and attacks when inside a box range, else walks toward it. Damage is
 * applied only on the master client, and die spreads to the others through a buffered RPC.
 */
using UnityEngine;
using System.Collections.Generic;

public class Troop : deEntity
{
	public float moveSpeed = 0.008f;
	public float weaponSpeed = 1f;
	public int damage1 = 5;
	public int damage2 = 4;
	public int armor = 3;
	public int armorTypeID = 1;
	public float hp = 20;
	public float mhp = 20;
	public float fireRangeX = 1.28f;
	public float fireRangeY = 0.2f;
	public string wss;
	
	public float vx;
	public float vy;
	public float vz;
	/// <summary>
	/// Busy frames left after an attack or death; while above 0 the unit does not move.
	/// </summary>
	public int t;
	public int id;
	/// <summary>
	/// Frames until the hit is spawned; the projectile comes out when it reaches 1, nine frames
	/// after the attack starts.
	/// </summary>
	public int delayAttack;
	public List<Troop> flagList;
	public List<Troop> targetList;
	public Troop target;

	private int deadTime;
	private bool walking;

	//--------------------------------------------------------
	// MonoBehaviour Hook
	//--------------------------------------------------------
	public override void update()
	{
		// Dead units skip the AI but keep running the counters below so the death arc and delayed
		// shot still finish.
		if(hp > 0) ai();

		if(t > 0)
		{
			t--;
			walking = false;
		}
		else
		{
			transData.x += vx;
			transData.y += vy;
			if(!walking) 
			{
				walking = true;
				play("run");
			}
		}
		
		if(deadTime > 0)
		{
			deadTime--;
			// Small gravity on the height z; the unit flies up and back, then lands at 0.
			vz += -0.003f;
			transData.x += vx;
			
			transData.z += vz;
			if(transData.z < 0f) transData.z = 0f;
			
			if(deadTime == 1) 
			{
				// Setting game to null destroys the object through deEntity.game.
				game = null;
			}
		}
		
		if(delayAttack > 0)
		{
			delayAttack--;
			if(delayAttack == 1 && target != null)
			{
				string wssName;
				if(wss != null) wssName = "Prefabs/"+wss;
				else wssName = "Prefabs/melee";
				// The shot is spawned off-screen and then placed at the troop's position.
				GameObject go = GameObjectPool.Instantiate(wssName,DFE.instance.transform, new Vector3(1000,1000));
				Attack bullet = go.GetComponent<Attack>();
				bullet.InitAttack(this,target);				
				bullet.transData.x = transData.x;
				bullet.transData.y = transData.y;
				bullet.game = game;
			}
		}
	}

	//--------------------------------------------------------
	// AI
	//--------------------------------------------------------
	private void ai()
	{
		findTarget();
		if(target != null)
		{
			float dirX,dirY;
			float x0 = transData.x;
			float y0 = transData.y;
			float x1 = target.transData.x;
			float y1 = target.transData.y;
			float dx = x1 - x0;
			float dy = y1 - y0;
			
			// In range when both axis gaps fit the box; e.g. range 0.3 and the 0.2 default
			// fireRangeY means close horizontally and nearly on the same row.
			if(dx*dx <= fireRangeX*fireRangeX && dy*dy <= fireRangeY*fireRangeY)
			{
				attack();
			}
			else
			{
				float dd = Mathf.Sqrt(dx*dx+dy*dy);
				dirX = dx/dd;
				dirY = dy/dd;
				move(dirX,dirY);
			}
		}
		else
		{
			vx = 0;
			vy = 0;
		}
	}
	
	private void findTarget()
	{
		// An empty target list leaves target null, which makes ai stop the unit.
		target = null;
		float min = float.PositiveInfinity;
		float dx = 0;
		float dy = 0;
		float val = 1f;

		Troop node;
		int i = targetList.Count;
		while(i-- > 0)  
		{
			node = targetList[i];
			dx = node.transData.x - transData.x;
			dy = node.transData.y - transData.y;
			val = dx*dx + dy*dy;
			if(val < min)
			{
				min = val;
				target = node;
			}
		}
	}
		
	private void attack()
	{
		// Allows the next attack when only one busy frame is left.
		if(t > 1) return;
		t = (int)weaponSpeed;
		play("attack");
		delayAttack = 10;
		transData.scaleX = target.transData.x - transData.x > 0 ? 1 : -1;
		if(wss == null) 
		{
			float r = Random.value;
			if(r > 0.9f) SoundManager.PlaySFX("cha");
			if(r < 0.1f) SoundManager.PlaySFX("da");
		}
			
	}

	private void move(float dx,float dy)
	{
		if(t > 0) return;
		
		// Velocity per frame is the unit direction times speed per second times the frame time.
		vx = dx * moveSpeed * Time.deltaTime;
		vy = dy * moveSpeed * Time.deltaTime;
		if(dx * transData.scaleX < 0f) transData.scaleX *= -1f;
	}
	
	public void hit(float dir,int damage)
	{
		if(!PhotonNetwork.isMasterClient) return;

		if(hp > 0)
		{
			// Damage is reduced by armor; a hit below armor adds hp.
			hp -= damage - armor;
			if(hp <= 0)
			{
				hp = 0;	
				transData.scaleX = -dir;
				die();
			}
		}
	}

	[RPC]
	public void die()
	{
		// OthersBuffered also replays the death for clients that join later.
		if(PhotonNetwork.isMasterClient)  photonView.RPC("die",PhotonTargets.OthersBuffered);
		t = 100;
		deadTime = 20;
		play("dead");
		vx = -transData.scaleX *0.01f;
		vz = 0.025f;

		// Removing from its own team list stops enemies from targeting it and removes it from
		// collision.
		flagList.Remove(this);

		SoundManager.PlaySFX("die");

		DFE.instance.EntityDie(this);
	}

	private void OnEnable()
	{
		// Registers the unit with DFE each time the object is enabled.
		DFE.instance.EntityBorn(this);
	}
}
