using UnityEngine;

public class Attack : deEntity
{
	public float speed = 8f;
	private Troop target;
	private int damage;

	public void InitAttack(Troop from, Troop target)
	{
		this.target = target;
		transData.scaleX = from.transData.scaleX;
		damage = target.armorTypeID == 0 ? from.damage1 : from.damage2;
	}

	public override void update()
	{
		if(!target)
		{
			game = null;
			return;
		}
		float dx = target.transData.x - transData.x;
		float dy = target.transData.y - transData.y;
		float dd = Mathf.Sqrt(dx * dx + dy * dy);
		float step = speed * Time.deltaTime;
		if(dd <= step)
		{
			target.hit(transData.scaleX, damage);
			game = null;
		}
		else
		{
			transData.x += dx / dd * step;
			transData.y += dy / dd * step;
		}
	}
}
