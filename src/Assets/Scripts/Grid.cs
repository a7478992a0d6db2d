/*
 * Builds the unit table once per Grid; each entry's position matches its id, and CreateUnit,
 * EntityBorn and Troop look rows up by id, so the order must not change.
 */
using UnityEngine;
using System.Collections;

public class Grid
{
	public ArrayList entities = new ArrayList();
	
	public Grid()
	{
		// Arguments: name, id, cost, population, income, hp, armor type, armor, move speed,
		// damage1, damage2, range, weapon speed, prefab number, projectile name.
		entities.Add(new EntityInfo("Newbie",0,20,1,4,45,0,0,2.25f,5,5,1f,0.83f,6,null));//0 
		entities.Add(new EntityInfo("Veteran",1,30,1,5,65,0,0,2.25f,6,10,1f,0.86f,16,null));//1 
		entities.Add(new EntityInfo("Zombie",2,35,1,6,125,1,1,2.25f,16,16,1f,2f,7,null));//2

		entities.Add(new EntityInfo("Samurai",3,30,1,6,96,1,1,2.25f,17,5,1f,1.2f,13,null));//3 
		entities.Add(new EntityInfo("SwordMan",4,40,1,7,100,1,1,2.25f,10,20,1f,1.3f,1,null));//4 
		entities.Add(new EntityInfo("Ninja", 5,45,1,8,100,0,0,3.2f,22,10,1.5f,1.3f,12,null));//5 
		entities.Add(new EntityInfo("Novice",6,45,1,8,75,0,0,2.25f,11,12,5.5f,2.4f,8,"thunderball"));//6
		
		entities.Add(new EntityInfo("HeavySword",7,45,1,8,160,1,1,2.5f,12,15,1f,1.44f,2,null));//7 
		entities.Add(new EntityInfo("Monk",8,100,2,15,225,0,1,2.69f,18,38,1f,1.5f,15,null));//8 
		entities.Add(new EntityInfo("Vampire",9,125,2,19,140,1,1,2.25f,11,42,5f,2.4f,11,"storm"));//9
		
		entities.Add(new EntityInfo("Cavalry",10,150,2,21,240,1,1,4f,30,30,1f,1f,9,null));//10 
		entities.Add(new EntityInfo("Immortal",11,180,2,27,350,1,1,2.25f,20,50,1f,1.45f,10,null));//11 
		entities.Add(new EntityInfo("Mage",12,220,2,33,210,1,0,2.25f,50,25,5f,2.4f,5,"fireball"));//12
		
		entities.Add(new EntityInfo("IronKnight",13,295,2,41,450,1,3,2.95f,15,36,1f,1.08f,4,null));//13 
		entities.Add(new EntityInfo("DreadLord",14,800,4,100,800,1,2,2.25f,80,80,1.4f,1.18f,14,null));//14 
		entities.Add(new EntityInfo("HighLord", 15,1500,7,160,1200,1,4,2.81f,155,155,1.5f,1.59f,3,null));//15 
		
		// The boss costs nothing and has move speed 0, so it stays where it spawned.
		entities.Add(new EntityInfo("Boss",16,0,0,0,3500,1,1,0f,100,100,5.5f,1.5f,17,"thunderball"));//16
	}
	
	public static void init()
	{

	}
}
