/*
 * Moves and zooms the battle camera. A drag that misses the UI pans it freely for two seconds;
 * after that it follows the most forward unit of this client's side. Pinch and scroll set a target
 * pixels-per-meter that the tk2d camera eases toward.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public static GameCamera instance;
	public Camera uiCamera;
	public float freeTime;
	/// <summary>
	/// 1 when this client plays the left side; DFE.EntityDie reads it to tell win from loss.
	/// </summary>
	public int isLeft;
	
	private DFE gm;
	private tk2dCamera tk2dCam;
	private Vector3 targetPosition;
	/// <summary>
	/// Target zoom in pixels per meter, kept between 100 and 300.
	/// </summary>
	private float ppm = 280;
	private Vector3 hit_position = Vector3.zero;	
	private Vector3 current_position = Vector3.zero;
	private Vector3 camera_position = Vector3.zero;
	
	void Start()
	{
		instance = this;
		gm = DFE.instance;
		tk2dCam = GetComponent<tk2dCamera>();
		
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
	}
	
	void On_PinchIn(Gesture ges)
	{
		ppm -= ges.deltaPinch*2;
		ppm = Mathf.Clamp(ppm,100f,300f);
	}
	
	void On_PinchOut(Gesture ges)
	{
		ppm += ges.deltaPinch*2;
		ppm = Mathf.Clamp(ppm,100f,300f);
	}
		
	void Update()
	{		
		if(!gm.gameRunning) return;
		
		if(Input.GetMouseButtonDown(0)) 
		{
			hit_position = Input.mousePosition;
			camera_position = transform.position;
		}
		
		if(Input.GetMouseButton(0)) 
		{
			current_position = Input.mousePosition;
			
			// Drag pans only when the pointer is not over a collider seen by the UI camera, so
			// pressing buttons does not move the view.
			Ray ray = uiCamera.ScreenPointToRay(current_position);
			RaycastHit info;
			bool hit = Physics.Raycast (ray, out info, 1000f);
			if(!hit) LeftMouseDrag();
		}

		DoFollow();

		if(Input.GetAxis("Mouse ScrollWheel") < 0) 
		{
			ppm -= 10f;
		}
		if(Input.GetAxis("Mouse ScrollWheel") > 0)
		{
			ppm += 10f;
		}
		ppm = Mathf.Clamp(ppm,100f,300f);
		// Closes 10% of the gap each frame, e.g. from 200 toward 300 it goes to 210, then 219.
		tk2dCam.CameraSettings.orthographicPixelsPerMeter += (ppm - tk2dCam.CameraSettings.orthographicPixelsPerMeter) * 0.1f;                  
	}
	
	private void LeftMouseDrag()
	{
		Vector3 offset = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
		// The drag is inverted so the map follows the finger, and scaled by 1.5 for faster
		// panning.
		offset = offset*-1f * 1.5f;
		targetPosition = camera_position + offset;
		targetPosition.z = 0f;
		freeTime = 2f;
	}
	
	private void DoFollow()
	{
		Troop tar = null;
		float v = 0.04f;
		if(freeTime > 0f) {
			freeTime -= Time.deltaTime;
			v = 0.1f;
		} else {
			// The left side follows its teamA unit with the largest x, the right side its teamB
			// unit with the smallest x, which is the unit furthest toward the enemy.
			if(isLeft == 1) 
			{
				float px = float.NegativeInfinity; 
				float x;
				foreach(Troop troop in gm.teamA)
				{
					x = troop.transData.x;
					if(x > px)
					{
						px = x;
						tar = troop;
					}
				}
			}
			else
			{
				float px = float.PositiveInfinity;
				float x;
				foreach(Troop troop in gm.teamB)
				{
					x = troop.transData.x;
					if(x < px)
					{
						px = x;
						tar = troop;
					}
				}
			}
		}
		
		// With no units to follow, the camera stays on the last target.
		if(tar != null) 
		{
			targetPosition = tar.transform.position;
			targetPosition.z = 0f;
		}
		
		targetPosition.x = Mathf.Clamp(targetPosition.x,-7.5f,7.5f);
		targetPosition.y = Mathf.Clamp(targetPosition.y,-4f,4f);
		
		// Moves 4% of the way per frame while following and 10% while free, keeping the camera 5
		// units in front of the sprites.
		transform.position += (targetPosition + new Vector3(0f,0f,-5f) - transform.position) * v;
	}
}
