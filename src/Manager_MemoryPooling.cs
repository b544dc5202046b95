/*
 * Owns object pools for player bullets, turret bullets, blood effects and one pool per enemy
 * prefab, and spawns or returns pooled objects for the rest of the game through the static
 * Instance. Awake publishes the instance and Start fills the pools. Each spawn takes an object
 * from a pool, places it, then wakes it by message or by a direct component call. Enemies are also
 * told which pool they came from, and RemoveItem_Enermy uses that index to give them back. The
 * stage spawn methods differ only in which range of enemy pools they draw from.
 */
using UnityEngine;


public class Manager_MemoryPooling : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so any instance that wakes later replaces it.
	/// </summary>
	public static Manager_MemoryPooling Instance;

	public GameObject prefabBullet;
	/// <summary>
	/// Scratch reference to the most recent bullet, shared by the three bullet spawn methods and
	/// overwritten on each spawn.
	/// </summary>
	GameObject bullet;

	public GameObject prefabBulletTurret;
	GameObject bulletTurret;

	public GameObject prefabBloodEffect;
	GameObject blood;


	public int countEnermyType;
	public GameObject[] prefabEnermys;
	
	/// <summary>
	/// Indexed the same as prefabEnermys; the index an enemy receives through SetMemoryPoolIndex is
	/// its position here.
	/// </summary>
	public MemoryPool[] poolEnermys;
	GameObject enermy;
	

	/// <summary>
	/// These pools exist from construction but stay empty until Start calls Create; before that
	/// NewItem returns null and the bullet and blood spawn methods do nothing.
	/// </summary>
	MemoryPool poolBullet = new MemoryPool();
	MemoryPool poolBulletTurret = new MemoryPool();
	MemoryPool poolBloodEffect = new MemoryPool();
	
	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// poolEnermys holds one pool per enemy prefab, so no slot stays null.
		poolEnermys = new MemoryPool[prefabEnermys.Length];
		for(int i=0; i<prefabEnermys.Length ; i++)
		{
			poolEnermys[i] = new MemoryPool();
		}
		// Starting sizes only: a pool that runs out instantiates another object, so 20 bullets is
		// not a cap.
		int count = 20;
		poolBullet.Create(prefabBullet, count);

		count = 20;
		poolBulletTurret.Create(prefabBulletTurret, count);

		count = 20;
		poolBloodEffect.Create(prefabBloodEffect, count);

		// Ten instances per enemy prefab, so six prefabs start with 60 inactive enemies.
		count = 10;
		for(int i=0; i<prefabEnermys.Length ; i++)
		{
			poolEnermys[i].Create(prefabEnermys[i], count);
		}
	}
	
	/// <summary>
	/// Position is set before the Fire message so the bullet starts from pos; RequireReceiver makes
	/// Unity log an error if no component on the bullet handles Fire.
	/// </summary>
	public void NewItem_Bullet(Vector3 pos)
	{
		bullet = poolBullet.NewItem();
		if(bullet != null)
		{
			bullet.transform.position = pos;
			bullet.transform.rotation = Quaternion.identity;
			bullet.SendMessage("Fire", SendMessageOptions.RequireReceiver);
		}
	}
	/// <summary>
	/// Uses the same bullet pool as NewItem_Bullet; only the message differs, PistolFire instead of
	/// Fire.
	/// </summary>
	public void NewItem_PistolBullet(Vector3 pos)
	{
		bullet = poolBullet.NewItem();
		if(bullet != null)
		{
			bullet.transform.position = pos;
			bullet.transform.rotation = Quaternion.identity;
			bullet.SendMessage("PistolFire", SendMessageOptions.RequireReceiver);
		}
	}
	public void RemoveItem_Bullet(GameObject _object)
	{
		poolBullet.RemoveItem(_object);
	}

	/// <summary>
	/// Links the bullet to its turret before calling Fire directly, so Fire already sees the owning
	/// turret.
	/// </summary>
	public void NewItem_BulletTurret(Vector3 pos, TurretObject objTurret)
	{
		bullet = poolBulletTurret.NewItem();
		if(bullet != null)
		{
			bullet.transform.position = pos;
			bullet.transform.rotation = Quaternion.identity;
			BulletObject_Turret bullettTurret = bullet.GetComponent<BulletObject_Turret>();
			bullettTurret.turret = objTurret;
			bullettTurret.Fire();
		}
	}
	public void RemoveItem_BulletTurret(GameObject _object)
	{
		poolBulletTurret.RemoveItem(_object);
	}


	public void NewItem_BloodEffect(Vector3 pos)
	{
		blood = poolBloodEffect.NewItem();
		if(blood != null)
		{
			blood.transform.position = pos;
			blood.transform.rotation = Quaternion.identity;
			blood.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
		}
	}
	public void RemoveItem_BloodEffect(GameObject _object)
	{
		poolBloodEffect.RemoveItem(_object);
	}

	

	/// <summary>
	/// Returns the first prefab slot whose Model_Enermy has the given monsterID, or -1 when none
	/// matches; every prefab must carry Model_Enermy for the scan to get through.
	/// </summary>
	public int GetIndex_Enermy(int _monsterID)
	{
		for(int i=0; i<prefabEnermys.Length ; i++)
		{
			if(prefabEnermys[i].GetComponent<Model_Enermy>().monsterID == _monsterID)
			{
				return i;
			}
		}
		return -1;
	}
	public void NewItem_Enermy(Vector3 pos)
	{
		// Random.Range with ints excludes the upper bound, so with 9 prefabs index is 0 to 8.
		int index = Random.Range(0, poolEnermys.Length);
		enermy = poolEnermys[index].NewItem();
		if(enermy != null)
		{
			enermy.transform.position = pos;
			// Reset runs after the move so the enemy starts fresh at its new position; the pool
			// index is sent so the enemy can later be returned to this same pool.
			enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
			enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
		}
	}
	/// <summary>
	/// The caller picks the pool; _index must lie within 0 to poolEnermys.Length - 1.
	/// </summary>
	public void NewItem_EnermyIndex(Vector3 pos, int _index)
	{
		enermy = poolEnermys[_index].NewItem();
		if(enermy != null)
		{
			enermy.transform.position = pos;
			enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
			enermy.SendMessage("SetMemoryPoolIndex",_index, SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// Relies on indexMemoryPool matching the index sent by SetMemoryPoolIndex at spawn; an index
	/// for another pool hands the object to a pool that does not hold it, and that pool ignores it.
	/// </summary>
	public void RemoveItem_Enermy( GameObject _object)
	{
		Model_Enermy model = _object.GetComponent<Model_Enermy>();
		int index = model.indexMemoryPool;
		poolEnermys[index].RemoveItem(_object);
	}
	/// <summary>
	/// Deactivates every live enemy in all pools without destroying them, so they are reused on
	/// later spawns.
	/// </summary>
	public void ClearItem_Enermy()
	{
		for(int i=0; i<poolEnermys.Length ; i++)
		{
			poolEnermys[i].ClearItem();
		}
	}





	public void NewItem_EnermyStageType01(Vector3 pos)
	{
		int enermyType = 0;
		int index = 0;

		// The upper bound is exclusive, so this stage draws only pools 0 and 1.
		index = Random.Range(enermyType, (enermyType+2));
		enermy = poolEnermys[index].NewItem();
		if(enermy != null)
		{
			enermy.transform.position = pos;
			enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
			enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
		}
	}

	public void NewItem_EnermyStageType02(Vector3 pos)
	{
		int enermyType = 0;
		int index = 0;
		float rate = 0.5f;
		
		// Random.value lies in 0 to 1, so about half the spawns take pools 0 and 1 and the rest
		// take pools 2 and 3.
		if(Random.value < rate)
		{
			index = Random.Range(enermyType, (enermyType+2));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
		else
		{
			enermyType = 2;
			index = Random.Range(enermyType, (enermyType+2));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
	}
	
	public void NewItem_EnermyStageType03(Vector3 pos)
	{
		int enermyType = 0;
		int index = 0;
		float rate = 0.5f;
		
		if(Random.value < rate)
		{
			index = Random.Range(enermyType, (enermyType+2));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
		else
		{
			enermyType = 2;
			// This half draws pools 2 to 5, so this stage needs at least six enemy prefabs.
			index = Random.Range(enermyType, (enermyType+4));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
	}

	public void NewItem_EnermyStageType04(Vector3 pos)
	{
		int enermyType = 0;
		int index = 0;
		float rate = 0.5f;
		
		if(Random.value < rate)
		{
			index = Random.Range(enermyType, (enermyType+2));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
		else
		{
			enermyType = 2;
			// Range(2, 7) picks 2 to 6; for example, Random.value 0.7 lands here, so this stage
			// needs at least seven enemy prefabs.
			index = Random.Range(enermyType, (enermyType+5));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
	}

	public void NewItem_EnermyStageType05(Vector3 pos)
	{
		int enermyType = 0;
		int index = 0;
		float rate = 0.5f;
		
		if(Random.value < rate)
		{
			index = Random.Range(enermyType, (enermyType+2));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
		else
		{
			enermyType = 2;
			// Draws pools 2 to 7, so this stage needs at least eight enemy prefabs.
			index = Random.Range(enermyType, (enermyType+6));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
	}
	public void NewItem_EnermyStageType06(Vector3 pos)
	{
		int enermyType = 0;
		int index = 0;
		float rate = 0.5f;
		
		if(Random.value < rate)
		{
			index = Random.Range(enermyType, (enermyType+2));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
		else
		{
			enermyType = 2;
			// Draws pools 2 to 8, so this stage needs at least nine enemy prefabs.
			index = Random.Range(enermyType, (enermyType+7));
			enermy = poolEnermys[index].NewItem();
			if(enermy != null)
			{
				enermy.transform.position = pos;
				enermy.SendMessage("ResetData", SendMessageOptions.RequireReceiver);
				enermy.SendMessage("SetMemoryPoolIndex",index, SendMessageOptions.RequireReceiver);
			}
		}
	}
}
