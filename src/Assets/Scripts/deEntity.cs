/*
 * Base class for sprite entities. transData holds the logical position, and each frame Update
 * copies it onto the Transform and sprite before calling the subclass's update. Setting game to
 * null destroys the object over the network or returns it to the pool.
 */
using UnityEngine;

public class deEntity : Photon.MonoBehaviour
{
	private Transform m_transform;
	private tk2dSpriteAnimator anim;
	private tk2dSprite sprite;
	private deEngine _game;
	public deTransData transData = new deTransData();

	//--------------------------------------------------------
	// MonoBehaviour
	//--------------------------------------------------------
	public deEngine game
	{
		get { return _game; }
		set 
		{			
			// Unity objects test false when null or destroyed, so only a live engine is stored.
			if(value)
			{			
				_game = value;
			}
			else
			{
				_game = null;
				destroyGameObject();
			}
		}
	}

	
	//--------------------------------------------------------
	// MonoBehaviour
	//--------------------------------------------------------
	void Awake()
	{
		m_transform = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
	}
	
	public void destroyGameObject()
	{
		if(gameObject.GetComponent<PhotonView>() != null)
		{
			// Networked objects can only be destroyed by the master; on other clients this does
			// nothing.
			if(PhotonNetwork.isMasterClient) PhotonNetwork.Destroy(gameObject);
		}
		else GameObjectPool.Recycle(gameObject);
	}

	public void play(string id)
	{
		if(anim) anim.Play(id);
	}

	public void step()
	{
	}
	
	void Update()
	{
		updateGameObject();
		update();
	}
	
	private void updateGameObject()
	{
		// The height z lifts the sprite on screen, and depth y*0.1 draws units with lower y nearer
		// the camera.
		m_transform.position = new Vector3(transData.x,transData.y + transData.z,transData.y * 0.1f);
		// Sprites face the other way from scaleX, so they are flipped and drawn at 1.2 size.
		sprite.scale = new Vector3(transData.scaleX * -1.2f,1.2f,1f);
	}
	
	public virtual void update()
	{

	}
}

/// <summary>
/// Logical position; z is height above the ground, used for the death arc.
/// </summary>
public class deTransData
{
	public float x;
	public float y;
	public float z;
	public float scaleX = 1f;
	public float scaleY = 1f;
	public float scaleZ = 1f;
}
