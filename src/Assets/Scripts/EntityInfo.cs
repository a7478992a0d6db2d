/*
 * Holds one row of unit stats. Grid builds a table of these, CreateUnit reads cost, population and
 * income, and EntityBorn copies and scales the combat values onto a Troop. ss selects the prefab
 * number and wss names the projectile prefab, with null meaning melee.
 */
using UnityEngine;

public class EntityInfo
{
	public string name;
	public int id;
	public int cost;
	public int population;
	public int income;
	public int hp;
	public int armorTypeID;
	public int armor;
	public float moveSpeed;
	public int damage1;
	public int damage2;
	public float range;
	public float weaponSpeed;
	public int ss;
	public string wss;
	
	public EntityInfo(string name,int id,int cost,int population,int income,int hp,int armorTypeID
	,int armor,float moveSpeed,int damage1,int damage2,float range,float weaponSpeed,int ss,string wss)
	{
		this.name = name;
		this.id = id;
		this.cost = cost;
		this.population = population;
		this.income = income;
		this.hp = hp;
		this.armorTypeID = armorTypeID;
		this.armor = armor;
		this.moveSpeed = moveSpeed;
		this.damage1 = damage1; 
		this.damage2 = damage2;
		this.range = range;
		this.weaponSpeed = weaponSpeed;
		this.ss = ss;
		this.wss = wss;
	}
}
