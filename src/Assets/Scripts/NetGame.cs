/*
 * Keeps each client's copy of the economy, health bars and team names in line with the writer.
 * Photon calls this on the owner to write and on the others to read, so the reads must stay in the
 * same order and types as the writes.
 */
using UnityEngine;

public class NetGame : Photon.MonoBehaviour {

	public DFE gm;

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) 
	{
		if (stream.isWriting)
		{
			stream.SendNext(gm.leftMoney);
			stream.SendNext(gm.leftIncome);
			stream.SendNext(gm.leftPopulation);

			stream.SendNext(gm.rightMoney);
			stream.SendNext(gm.rightIncome);
			stream.SendNext(gm.rightPopulation);

			stream.SendNext(gm.hpBarA);
			stream.SendNext(gm.hpBarB);

			stream.SendNext(gm.teamNameA);
			stream.SendNext(gm.teamNameB);
		}
		else
		{
			gm.leftMoney = (int)stream.ReceiveNext();
			gm.leftIncome = (int)stream.ReceiveNext();
			gm.leftPopulation = (int)stream.ReceiveNext();

			gm.rightMoney = (int)stream.ReceiveNext();
			gm.rightIncome = (int)stream.ReceiveNext();
			gm.rightPopulation = (int)stream.ReceiveNext();

			gm.hpBarA = (float)stream.ReceiveNext();
			gm.hpBarB = (float)stream.ReceiveNext();

			gm.teamNameA = (string)stream.ReceiveNext();
			gm.teamNameB = (string)stream.ReceiveNext();
		}
	}
}
