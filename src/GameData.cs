/*
 * Holds one run's saved progress: day, city, weapon choices, coin, survival stats, bombs, sound
 * setting and two five-slot arrays. The constructor sets every field, while ResetData restarts
 * progress only.
 */
using UnityEngine;

public class GameData
{
	public int	state;

	public int	currentDay;
	public int 	currentCity;

	public int 	indexMainWeaponType;
	public int 	indexSubWeaponType;

	public int	coin;

	public int	health;
	public int	bullet;
	public int	armor;
	public int	hunger;
	public int	bomb;
	
	public int	sound;

	public int[] cityItems = new int[5];
	public int[] statLevel = new int[5];

	public GameData()
	{
		state = 0;
		currentDay = 1;
		currentCity = 1;
		indexMainWeaponType = 1;
		indexSubWeaponType = 0;
		coin = 0;
		health = 0;
		bullet = 0;
		armor = 0;
		hunger = 0;
		bomb = 3;
		sound = 1;
		for(int i=0 ; i<5 ; i++)
		{
			cityItems[i] = 0;
			statLevel[i] = 0;
		}
	}
	/// <summary>
	/// Leaves health, bullet, armor, hunger and sound at their current values, so a restart keeps
	/// the sound setting.
	/// </summary>
	public void ResetData()
	{
		state = 0;
		currentDay = 1;
		currentCity = 1;
		indexMainWeaponType = 1;
		indexSubWeaponType = 0;
		coin = 0;
		bomb = 3;
		for(int i=0 ; i<5 ; i++)
		{
			cityItems[i] = 0;
			statLevel[i] = 0;
		}
	}
}
