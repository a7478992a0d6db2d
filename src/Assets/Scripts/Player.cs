/*
 * Represents one networked player. Each frame it copies its selected unit id into DFE's selection
 * for its side, and Photon serialization sends id, selected and isLeft to the other clients.
 * ShowEmoji plays a sticker animation on every client.
 */
using UnityEngine;

public class Player : Photon.MonoBehaviour {

	public int id;
	public int isLeft;
	public int selected = 1;
	private float width;

	void Start()
	{
		width = GameObject.Find("msgPos").GetComponent<Transform>().localPosition.x;
	}

	void Update()
	{
		if(isLeft == 1)  
		{
			// Writing every frame means the synced id sets what the master spawns for this side.
			DFE.instance.p1[0] = id;
		}
		else
		{
			DFE.instance.p2[0] = id;
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting)
		{
			stream.SendNext(id);
			stream.SendNext(selected);
			stream.SendNext(isLeft);
		}
		else
		{
			id = (int)stream.ReceiveNext();
			selected = (int)stream.ReceiveNext();
			isLeft = (int)stream.ReceiveNext();
		}
	}
	
	[RPC]
	public void ShowEmoji(int id)
	{
		// The owner sends the RPC to the others, who run this same method without sending again,
		// so each client shows it once.
		if(photonView.isMine) photonView.RPC("ShowEmoji",PhotonTargets.Others,id);
		Vector3 pos = new Vector3(isLeft == 1 ? width : -width,Random.Range(-125,125),0);
		EmojiMsg msg = GameObjectPool.Instantiate<EmojiMsg>("msg", null, pos);
		msg.transform.localScale = Vector3.zero;
		msg.sprite.spriteName = "stamp" + id;
		msg.transform.localPosition = pos;

		// A negative x scale mirrors the sticker for the left player, who shows it on the
		// positive-x side.
		TweenScale.Begin(msg.gameObject,0.3f,new Vector3(isLeft == 1 ? 1 : -1,1f,1f));
		TweenPosition.Begin(msg.gameObject,3f,new Vector3(0,msg.transform.localPosition.y,0));
		TweenAlpha a = TweenAlpha.Begin(msg.bg.gameObject,0.3f,0);
		a.delay = 1f;		
		// The object goes back to the pool when the background fade ends, one second delay plus
		// 0.3 seconds.
		a.AddOnFinished(delegate() { GameObjectPool.Recycle(msg.gameObject); });
		TweenAlpha b = TweenAlpha.Begin(msg.sprite.gameObject,0.3f,0);
		b.delay = 1f;
	}
}
