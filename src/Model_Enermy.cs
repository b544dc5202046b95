/*
 * Runs one pooled enemy through coroutines that share a set of flags. ResetData scales its stats
 * by the current city, rolls its drops, resets those flags and starts MonsterAI, ProcessAttack and
 * ProcessSound. MonsterAI polls every 0.1 s, turns the enemy toward its target and sets
 * targetDirection and bMoveAI, which Update uses to move it; inside rangeAttack it hands control
 * to ProcessAttack through bAttack. Player and turret hits lower health and show floating text,
 * and at zero ActionDeath or ActionDeathHead starts ProcessRemoveItem, which shows the drops,
 * counts the kill and returns the object to the pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Model_Enermy : MonoBehaviour {
	/// <summary>
	/// Picks the database row "MONSTER_" + monsterID in GetDataFromDB and the attack clip in
	/// PlayAttackAnim, so it must be set before Awake runs.
	/// </summary>
	public int monsterID;
	public EnermyState state;
	
	public UnityEngine.UI.Text textDmg;
	/// <summary>
	/// SetAnimation puts this before every animation name, so "Run" plays strEnermyPrefixName +
	/// "Run".
	/// </summary>
	public string strEnermyPrefixName;
	public string strSkinPrefixName;
	/// <summary>
	/// ActionDeathHead writes to indices 0 and 1, so the array needs at least two entries.
	/// </summary>
	public ParticleSystemRenderer[] particles_Head;
	
	public Spine.Unity.SkeletonAnimation spineAnim;
	public GameObject healthBar;
	public GameObject healthBarImage;
	public GameObject deathEffect;
	public Transform hitEffectPosition;
	
	public UnityEngine.UI.Image imgHitState;
	/// <summary>
	/// Index 0 shows on a headshot that kills outright, index 1 on any other headshot and index 2
	/// on a slowing hit.
	/// </summary>
	public Sprite[] spriteHitState;
	
	public Collider2D colliderBody;
	public Collider2D colliderHead;
	public Collider2D colliderLeg;
	
	public AudioClip[] audioClipEnermy;
	public AudioClip audioClipDamageGun;
	public AudioClip audioClipDamageKnife;
	public AudioClip audioClipDamageHead;
	/// <summary>
	/// This array and audioClipDead are indexed with the integer Random.Range(0, 2), which returns
	/// 0 or 1, so each needs at least two clips.
	/// </summary>
	public AudioClip[] audioClipAttack;
	public AudioClip[] audioClipDead;
	public AudioSource audioSourceEffect;
	
	public Model_Item rewardItem;
	public Model_Item moneyItem;
	
	[System.NonSerialized] public Model_Player modelPlayer;
	
	/// <summary>
	/// While true, MonsterAI steers the enemy and Update may move it; it is false during a turn, an
	/// attack or death.
	/// </summary>
	bool bMove = true;
	/// <summary>
	/// True while a ProcessTurn pause is pending; it keeps MonsterAI out of its branch for a
	/// stopped enemy.
	/// </summary>
	bool bTurn = true;
	bool bMoveAI;
	/// <summary>
	/// When true, MonsterAI stops polling and ProcessAttack runs its attack cycle until the target
	/// leaves range.
	/// </summary>
	bool bAttack;
	
	bool bDeath;
	bool bHaveReward;
	bool bSlow;
	
	Transform myTransform;
	Transform targetTransform;
	public Vector3 targetDirection;
	Vector3 healthbarPos;
	float distance;
	
	float ratehealth = 1;
	/// <summary>
	/// Sorting order derived from height, so enemies lower on screen draw on top: y = -2.35 gives
	/// (int)23.5 = 23.
	/// </summary>
	int depth;
	int damage;
	int totalHealth;
	int dmgPistol;
	/// <summary>
	/// Each turret hit uses 10% of the spawn health: a totalHealth of 141 gives 14.
	/// </summary>
	int dmgTurret;
	float rateHeadShoot;
	float rateCriticalDamage;
	float saveSpeed;
	GameObject objDmgText;
	AudioSource audioSourceEnermy;
	[System.NonSerialized] public int indexMemoryPool;
	int level = 1;
	
	Google2u.monsterRow dbMonster;
	
	[System.NonSerialized]
	public int health = 80;
	[System.NonSerialized]
	public int attack = 10;
	public float speed = 0.5f;
	
	public int originHealth = 75;
	public int originAttack = 5;
	public float originSpeed = 0.75f;
	
	/// <summary>
	/// GetDataFromDB overwrites these base and growth values, so the Inspector values are only used
	/// if the row read fails.
	/// </summary>
	public int addHealth = 20;
	public int addAttack = 5;
	public float addSpeed = 0.01f;
	
	public float maxSpeed = 1.5f;
	/// <summary>
	/// MonsterAI switches to attacking within this distance; ProcessAttack only lands a hit within
	/// it and stops attacking beyond it.
	/// </summary>
	public float rangeAttack = 0.6f;
	
	public bool bDieHeadMotion = true;
	
	void Awake()
	{
		myTransform = transform;
		// Awake needs an object tagged "Player" that carries Model_Player.
		targetTransform = GameObject.FindWithTag("Player").transform;
		modelPlayer = targetTransform.GetComponent<Model_Player>();
		healthbarPos = healthBar.transform.localPosition;
		
		// The parent of the text is shown, flipped and moved, so the whole label group travels
		// together.
		objDmgText = textDmg.transform.parent.gameObject;
		audioSourceEnermy = myTransform.GetComponent<AudioSource>();
		
		// Stats are read once per object here; ResetData reuses them on every spawn from the pool.
		GetDataFromDB();
	}
	
	void Start()
	{
		
	}
	
	/// <summary>
	/// Loops until it is stopped. Each pass that is neither dead nor attacking waits 0.1 s and then
	/// either steers a moving enemy or checks whether a stopped one should walk again. The final
	/// yield keeps the loop from spinning within one frame while the enemy is attacking or dead.
	/// </summary>
	IEnumerator MonsterAI()
	{
		while(true)
		{
			if(!bDeath && !bAttack)
			{
				yield return new WaitForSeconds(0.1f);
				
				if(bMove)
				{
					depth = (int)(myTransform.position.y * -10);
					spineAnim.gameObject.GetComponent<MeshRenderer>().sortingOrder = depth;
					
					targetDirection = targetTransform.position - myTransform.position;
					distance = targetDirection.magnitude;
					targetDirection = targetDirection.normalized;
					
					// The root faces right with an x scale of -1. The health bar gets the opposite
					// sign so that it draws unmirrored, and its local x is negated so that it
					// stays on the same side in world space.
					if (targetDirection.x > 0)
					{
						if (myTransform.localScale.x != -1)
						{
							myTransform.localScale = new Vector3(-1, 1, 1);
							
							healthBar.transform.localScale = new Vector3(-0.06f, 0.01f, 1);

							healthbarPos = healthBar.transform.localPosition;
							healthbarPos.x *= -1;
							healthBar.transform.localPosition = healthbarPos;
							// A turn stops movement, and ProcessTurn resumes it after a random
							// 0.1–0.5 s pause. The turn is stopped before it is restarted, so only
							// one turn is ever pending.
							bMove = false;
							bTurn = true;
							StopCoroutine("ProcessTurn");
							StartCoroutine("ProcessTurn");
						}
					}
					else
					{
						if (myTransform.localScale.x != 1)
						{
							myTransform.localScale = Vector3.one;
							healthBar.transform.localScale = new Vector3(0.06f, 0.01f, 1);

							healthbarPos = healthBar.transform.localPosition;
							healthbarPos.x *= -1;
							healthBar.transform.localPosition = healthbarPos;
							bMove = false;
							bTurn = true;
							StopCoroutine("ProcessTurn");
							StartCoroutine("ProcessTurn");
						}
					}
					
					// Cleared on every tick, so Update only moves the enemy while the latest check
					// found the target out of range.
					bMoveAI = false;
					
					if(distance > rangeAttack)
					{
						bMoveAI = true;
					}
					else
					{
						// From here MonsterAI idles while bAttack is set, until ProcessAttack
						// clears it.
						state = EnermyState.Attack;
						bAttack = true;
						bMove= false;
					}
				}
				else if(!bTurn)
				{
					// Reached when the enemy is stopped and no turn is pending, for example after
					// an attack ends. It faces the target at once without the turn pause.
					targetDirection = targetTransform.position - myTransform.position;
					distance = targetDirection.magnitude;
					
					if (targetDirection.x > 0)
					{
						if (myTransform.localScale.x != -1)
						{
							myTransform.localScale = new Vector3(-1, 1, 1);
							healthBar.transform.localScale = new Vector3(-0.06f, 0.01f, 1);
							healthbarPos = healthBar.transform.localPosition;
							healthbarPos.x *= -1;
							healthBar.transform.localPosition = healthbarPos;
						}
					}
					else
					{
						if (myTransform.localScale.x != 1)
						{
							myTransform.localScale = Vector3.one;
							healthBar.transform.localScale = new Vector3(0.06f, 0.01f, 1);
							healthbarPos = healthBar.transform.localPosition;
							healthbarPos.x *= -1;
							healthBar.transform.localPosition = healthbarPos;
						}
					}
					
					// Walking only resumes beyond rangeAttack + 0.3, which is 0.9 with the default
					// 0.6. A target between 0.6 and 0.9 leaves the enemy standing.
					if(distance > rangeAttack + 0.3f && state != EnermyState.Walk)
					{
						state = EnermyState.Walk;
						bMove = true;
						SetAnimation("Run", true, 3);
					}
				}
			}
			
			yield return null;
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// GetDataFromDB
	/////////////////////////////////////////////////////////////////////////////
	public void GetDataFromDB()
	{
		// For example, monsterID 3 reads the row "MONSTER_3".
		dbMonster = Controller_Game.Instance.dbMonster.GetRow("MONSTER_" + monsterID);
		
		originHealth = dbMonster._hp;
		// Growth per level is a fraction of the base value, truncated: an _hp of 75 with an
		// _hp_add of 0.3 adds 22 per level.
		addHealth = (int)(originHealth * dbMonster._hp_add);
		originAttack = dbMonster._damage;
		addAttack = (int)(originAttack * dbMonster._damage_add);
		originSpeed = dbMonster._m_spd;
		addSpeed = originSpeed * dbMonster._m_spd_add;
		
	}
	
	public void SetMemoryPoolIndex(int _index)
	{
		indexMemoryPool = _index;
	}

	/// <summary>
	/// Runs on each spawn from the pool. It stops the named coroutines of the previous life,
	/// rerolls the drops, rebuilds the stats and flags, and restarts the coroutines last so that
	/// they see the reset state.
	/// </summary>
	public void ResetData()
	{
		StopCoroutine("MonsterAI");
		StopCoroutine("ProcessAttack");
		StopCoroutine("ProcessRemoveItem");
		StopCoroutine("ProcessSound");
		
		// SetAnimation skips a repeated name and refuses to change once "Die" or "Die_Head" is
		// current, so clearing this lets "Run" play again.
		strCurrentAnim = string.Empty;
		
		// Drops any "Aggro" target kept from the previous life.
		targetTransform = modelPlayer.transform;
		
		int city = Controller_Game.Instance.currentCity;
		float rateDropItem = Controller_Game.Instance.mgrEnermy.rateDropItem;
		
		moneyItem.SetMoneyItem();
		
		if(Random.value < rateDropItem)
		{
			bHaveReward = true;
			rewardItem.SetItem();
		}
		else
		{
			bHaveReward = false;
		}
		
		// This runs after the random roll, so the last enemy of a wave with a city item pending
		// drops the city item even if its roll gave no reward.
		if(Controller_Game.Instance.mgrEnermy.bLastEnermy && Controller_Game.Instance.mgrEnermy.bCityItem && !Controller_Game.Instance.bDropCityItem)
		{
			bHaveReward = true;
			rewardItem.SetCityItem();
		}
		
		// The headshot chance falls by 0.05 per city down to 0.05: city 0 gives 0.3, city 2 gives
		// 0.2, and city 5 or higher gives 0.05.
		rateHeadShoot = 0.3f - 0.05f * city;
		if(rateHeadShoot < 0.05f)
			rateHeadShoot = 0.05f;
		
		deathEffect.SetActive(false);
		
		rewardItem.SetEnable(false);
		moneyItem.SetEnable(false);
		
		healthBar.SetActive(false);
		
		level = Controller_Game.Instance.currentCity;
		
		// Stats grow linearly with the city: with a base of 75 and 22 per level, city 3 gives 75 +
		// 66 = 141 health.
		health = originHealth + ((level) * addHealth);
		attack = originAttack + ((level) * addAttack);
		speed = originSpeed + ((level) * addSpeed);
		
		totalHealth = health;
		// totalHealth is taken before this line, and the speed is then varied by ±5% so that a
		// group of enemies spreads out.
		speed = Random.Range(speed * 0.95f, speed * 1.05f);
		
		// The player's damage is copied at spawn, so player upgrades reach this enemy only after
		// its next ResetData.
		damage = modelPlayer.attackDamage;
		dmgPistol = modelPlayer.attackDamage_Pistol;
		
		dmgTurret = (int)(totalHealth * 0.1f);
		
		rateCriticalDamage = modelPlayer.rateCriticalDamage;
		
		ratehealth = 1f;
		bDeath = false;
		bAttack = false;
		bMove = true;
		bTurn = false;
		bSlow = false;
		
		colliderBody.enabled = true;
		colliderHead.enabled = true;
		colliderLeg.enabled = true;
		
		state = EnermyState.Walk;
		spineAnim.gameObject.SetActive(true);
		// The scale is reset because ProcessRemoveItem may have set it to -4.
		spineAnim.transform.localScale = Vector3.one * 4;
		spineAnim.transform.localPosition = Vector3.zero;
		spineAnim.skeleton.SetToSetupPose();
		SetAnimation("Run", true, 3);
		
		StartCoroutine("ProcessAttack");
		StartCoroutine("ProcessSound");
		StartCoroutine("MonsterAI");
		
	}

	
	void Update()
	{
		if(!bDeath && bMove && bMoveAI)
		{
			// targetDirection is normalized, so speed is in world units per second.
			myTransform.Translate(targetDirection * speed * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Resumes walking after a random pause. If the enemy is already dead when the turn starts, it
	/// does nothing.
	/// </summary>
	IEnumerator ProcessTurn()
	{
		if (state != EnermyState.Dead)
		{
			yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
			state = EnermyState.Walk;
			bMove = true;
			bTurn = false;
			SetAnimation("Run", true, 3);
		}
		else
		{
			yield return null;
		}
	}
	
	void PlayAttackAnim()
	{
		// Monster IDs 41 and 22 use their own animation in place of "Attack".
		if(monsterID == 41)
		{
			SetAnimation("Heal", false, 2);
		}
		else if(monsterID == 22)
		{
			SetAnimation("Default_Cough", false, 2);
		}
		else
		{
			SetAnimation("Attack", false, 2);
		}
		
		audioSourceEnermy.clip = audioClipAttack[Random.Range(0, 2)];
		audioSourceEnermy.Play();
	}
	
	/// <summary>
	/// Each cycle takes about 0.8 s: the attack clip, a hit check after 0.2 s, the "Default" loop
	/// after 0.3 s more, and after a further 0.3 s a range check that ends the attack if the target
	/// has moved away.
	/// </summary>
	IEnumerator ProcessAttack()
	{
		while(true)
		{
			if(bAttack)
			{
				// When the player is dead, the attack clip and its sound play once, as the enemy
				// goes idle.
				if(modelPlayer.state == PlayerState.Dead)
				{
					if(state != EnermyState.Idle)
					{
						state = EnermyState.Idle;
						
						PlayAttackAnim();
					}
				}
				else
				{
					PlayAttackAnim();
					
					yield return new WaitForSeconds(0.2f);
					
					float _distance = (targetTransform.position - myTransform.position).magnitude;
					// The target may be an "Aggro" object, and damage lands only when the target's
					// name matches the player's.
					if(_distance <= rangeAttack && targetTransform.name == modelPlayer.name)
					{
						modelPlayer.Damage(attack);
					}
					
					yield return new WaitForSeconds(0.3f);
					
					SetAnimation("Default", true, 3);
					
					yield return new WaitForSeconds(0.3f);
					
					_distance = (targetTransform.position - myTransform.position).magnitude;
					if(_distance > rangeAttack)
					{
						bAttack = false;
						SetAnimation("Run", true, 3);
					}
				}
			}
			
			yield return null;
		}
	}
	
	public void GetRewardItem()
	{
		// bHaveReward comes either from the drop roll or from the pending city item in ResetData.
		if(bHaveReward)
		{
			rewardItem.GetItem();
		}
	}

	public void UpdateHealthBar()
	{
		if (!healthBar.activeSelf)
		{
			healthBar.SetActive(true);
		}

		if (health < 0) { health = 0; } // Prevent negative health bars

		ratehealth = (float)health / (float)totalHealth; // Set help to a percentage that can be translated as: 0 -> 0% and totalHealth -> 100%
		healthBarImage.transform.localScale = new Vector3(ratehealth, 1f, 1f); // Adjust the Health Bar Image to display correctly
	}
	
	void ActionDeath()
	{
		// This guard makes death happen once, so further hits or an explosion during the removal
		// coroutine do nothing.
		if(bDeath)
			return;
		
		// The attack stops at once; MonsterAI, ProcessTurn and ProcessSound are stopped in
		// ProcessRemoveItem.
		StopCoroutine("ProcessAttack");
		
		audioSourceEnermy.clip = audioClipDead[Random.Range(0, 2)];
		audioSourceEnermy.Play();
		
		state = EnermyState.Dead;
		bMove = false;
		bDeath = true;
		health = 0;
		healthBar.SetActive(false);
		colliderBody.enabled = false;
		colliderHead.enabled = false;
		colliderLeg.enabled = false;
		
		// Once "Die" is current, SetAnimation ignores every later request until ResetData clears
		// it.
		SetAnimation("Die", false, 1);
		
		StartCoroutine("ProcessRemoveItem");
	}

	void ActionDeathHead()
	{
		if (bDeath)
			return;

		StopCoroutine("ProcessAttack");

		audioSourceEnermy.clip = audioClipDead[Random.Range(0, 2)];
		audioSourceEnermy.Play();

		state = EnermyState.Dead;
		bMove = false;
		bDeath = true;
		health = 0;
		healthBar.SetActive(false);
		// Turning the effect off and on again restarts it when the object is reused.
		deathEffect.SetActive(false);
		deathEffect.SetActive(true);
		
		// These particles draw one order above the body, using the last depth set by MonsterAI or
		// by a headshot the enemy survived.
		particles_Head[0].sortingOrder = depth + 1;
		particles_Head[1].sortingOrder = depth + 1;
		
		colliderBody.enabled = false;
		colliderHead.enabled = false;
		colliderLeg.enabled = false;
		
		if(bDieHeadMotion)
			SetAnimation("Die_Head", false, 1);
		else
			SetAnimation("Die", false, 1);

		StartCoroutine("ProcessRemoveItem");
	}

	/// <summary>
	/// With the pistol the flat pistol damage applies; otherwise the damage is scaled by the
	/// critical rate, so 20 at 1.5 gives 30. A roll under rateHeadShoot then kills outright, though
	/// the text still shows the dealt damage.
	/// </summary>
	public void DamageHeadShot()
	{
		int dmg = damage;
		
		if(modelPlayer.bPistolMode)
			dmg = dmgPistol;
		else
			dmg = (int)(dmg * rateCriticalDamage);
		
		health -= dmg;
		
		if (Random.value < rateHeadShoot)
		{
			textDmg.color = Color.red;
			textDmg.text = "-" + dmg;
			
			imgHitState.sprite = spriteHitState[0];
			imgHitState.SetNativeSize();
			imgHitState.gameObject.SetActive(true);

			health = 0;
		}
		else
		{
			textDmg.color = Color.red;
			textDmg.text = "-" + dmg;
			
			imgHitState.sprite = spriteHitState[1];
			imgHitState.SetNativeSize();
			imgHitState.gameObject.SetActive(true);
		}
		
		DisplayDmgText();
		UpdateHealthBar();

		if(health <= 0)
		{
			ActionDeathHead();
			healthBar.SetActive(false);
		}
		else
		{
			depth = (int)(myTransform.position.y * -10);
			audioSourceEffect.clip = audioClipDamageHead;
			audioSourceEffect.Play();
			
			Manager_MemoryPooling.Instance.NewItem_BloodEffect(hitEffectPosition.position);
		}
	}
	
	public void DamageSlow()
	{
		// The slow is not stacked. The speed before the first slow is saved and halved, with a
		// floor of 0.5, and each active SlowCo restores the saved value after 5 seconds.
		if(!bSlow)
			saveSpeed = speed;
		bSlow = true;
		
		speed = saveSpeed * 0.5f;
		if(speed < 0.5f)
			speed = 0.5f;
		
		Manager_MemoryPooling.Instance.NewItem_BloodEffect(hitEffectPosition.position);
		
		// Unlike a headshot, the slow hit does not apply the critical rate.
		int dmg = damage;
		
		if(modelPlayer.bPistolMode)
			dmg = dmgPistol;
		
		imgHitState.sprite = spriteHitState[2];
		imgHitState.SetNativeSize();
		imgHitState.gameObject.SetActive(true);
		
		textDmg.color = Color.red;
		textDmg.text = "-" + dmg;
		
		DisplayDmgText();
		
		health -= dmg;
		
		UpdateHealthBar();

		if(health <= 0)
		{
			ActionDeath();
			healthBar.SetActive(false);
		}
		else
		{
			audioSourceEffect.clip = audioClipDamageGun;
			audioSourceEffect.Play();
			
			// The restore timer is started only when the enemy survives the hit.
			StartCoroutine(SlowCo());
		}
	}
	
	IEnumerator SlowCo()
	{
		// bSlow is checked only at start. Overlapping slows each restore after 5 seconds to the
		// speed saved before the first of them.
		if(bSlow)
		{
			yield return new WaitForSeconds(5);
			bSlow = false;
			speed = saveSpeed;
		}
		else
		{
			yield return null;
		}
	}
	
	public void DamageBody()
	{
		int dmg = damage;
		if(modelPlayer.bPistolMode)
			dmg = dmgPistol;
		
		Manager_MemoryPooling.Instance.NewItem_BloodEffect(hitEffectPosition.position);
		
		textDmg.color = Color.red;
		textDmg.text = "-" + dmg;
		
		// A body hit shows no hit icon.
		imgHitState.gameObject.SetActive(false);
		
		DisplayDmgText();
		
		health -= dmg;
		
		UpdateHealthBar();

		if(health <= 0)
		{
			ActionDeath();
			healthBar.SetActive(false);
		}
		else
		{
			audioSourceEffect.clip = audioClipDamageGun;
			audioSourceEffect.Play();
		}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.tag == "Explosion")
		{
			// Subtracting health from itself sets it to 0, so an explosion always kills, with an
			// even chance of either death animation.
			health -= health;
			if(health <= 0)
			{
				if(Random.value < 0.5f)
				{
					ActionDeathHead();
				}
				else
				{
					ActionDeath();
				}
				healthBar.SetActive(false);
			}
		}
		else if(other.gameObject.tag == "Aggro")
		{
			// An "Aggro" trigger redirects the enemy toward that object until an "AggroCancel"
			// trigger points it back at the player.
			targetTransform = other.transform;
		}
		else if(other.gameObject.tag == "AggroCancel")
		{
			targetTransform = modelPlayer.transform;
		}
	}
	
	void DisplayDmgText()
	{
		// Stopping the running tween lets a rapid second hit restart the rise from the beginning.
		objDmgText.transform.DOKill();
		
		objDmgText.SetActive(true);
		
		// The label takes the root's flip again so that it reads the right way round.
		if(myTransform.localScale.x == -1)
		{
			objDmgText.transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			objDmgText.transform.localScale = Vector3.one;
		}
		
		objDmgText.transform.localPosition = new Vector3(0, 1.2f, 0);
		// The label rises from 1.2 to 1.7 over 0.2 s and is then hidden.
		objDmgText.transform.DOLocalMoveY(1.7f, 0.2f).OnComplete(DiableDmgText);
	}
	
	void DiableDmgText()
	{
		objDmgText.SetActive(false);
		objDmgText.transform.localPosition = new Vector3(0, 1.0f, 0);
	}
	
	/// <summary>
	/// With a reward, the money shows at once, the reward after 0.3 s and the body hides 1.5 s
	/// later, with the pool return after 3 s more; without one, the return comes 2.5 s after death.
	/// The root is unflipped while the Spine child is set to -4, so the body keeps facing the same
	/// way while the items and text stop being mirrored.
	/// </summary>
	IEnumerator ProcessRemoveItem()
	{
		// The AI must stop before un-flipping, or MonsterAI would flip the root back toward the
		// target. A pending turn and the idle sounds stop with it.
		StopCoroutine("MonsterAI");
		StopCoroutine("ProcessTurn");
		StopCoroutine("ProcessSound");
		if(bHaveReward)
		{
			if(myTransform.localScale.x < 0)
			{
				myTransform.localScale = Vector3.one;
				
				healthBar.transform.localScale = new Vector3(0.06f, 0.01f, 1);

				healthbarPos = healthBar.transform.localPosition;
				healthbarPos.x *= -1;
				healthBar.transform.localPosition = healthbarPos;

				spineAnim.transform.localScale = new Vector3(-4f, 4f, 4f);
			}
			
			Debug.Log("spineAnim.transform.localScale " + spineAnim.transform.localScale);
			Debug.Log("myTransform.localScale " + myTransform.localScale);
			
			objDmgText.transform.localScale = Vector3.one;
			moneyItem.transform.localScale = Vector3.one;
			moneyItem.SetEnable(true);
			yield return new WaitForSeconds(0.3f);
			rewardItem.transform.localScale = Vector3.one;
			rewardItem.SetEnable(true);
			
			Controller_Game.Instance.AddKilledMonster();
			yield return new WaitForSeconds(1.5f);
			deathEffect.SetActive(false);
			spineAnim.gameObject.SetActive(false);
			
			yield return new WaitForSeconds(3.0f);
		}
		else
		{
			if(myTransform.localScale.x < 0)
			{
				myTransform.localScale = Vector3.one;
				
				healthBar.transform.localScale = new Vector3(0.06f, 0.01f, 1);

				healthbarPos = healthBar.transform.localPosition;
				healthbarPos.x *= -1;
				healthBar.transform.localPosition = healthbarPos;

				spineAnim.transform.localScale = new Vector3(-4f, 4f, 4f);
			}
			
			Debug.Log("spineAnim.transform.localScale " + spineAnim.transform.localScale);
			Debug.Log("myTransform.localScale " + myTransform.localScale);
			
			objDmgText.transform.localScale = Vector3.one;
			moneyItem.transform.localScale = Vector3.one;
			moneyItem.SetEnable(true);
			
			Controller_Game.Instance.AddKilledMonster();
			yield return new WaitForSeconds(1.5f);
			deathEffect.SetActive(false);
			spineAnim.gameObject.SetActive(false);
			
			yield return new WaitForSeconds(1.0f);
		}

		// ResetData must run again before this object is reused.
		Manager_MemoryPooling.Instance.RemoveItem_Enermy(myTransform.gameObject);
	}
	
	/// <summary>
	/// Plays a random idle clip every 1–5 s after the previous one ends. It needs at least one
	/// clip, and it shares audioSourceEnermy with the attack and death sounds, so whichever starts
	/// last replaces the others.
	/// </summary>
	IEnumerator ProcessSound()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(1f, 5f));
			
			int _index = Random.Range(0, audioClipEnermy.Length);
			audioSourceEnermy.clip = audioClipEnermy[_index];
			audioSourceEnermy.Play();
			
			yield return new WaitForSeconds(audioSourceEnermy.clip.length);
		}
	}

	string strCurrentAnim = string.Empty;
	
	/// <summary>
	/// Plays on track 0 with _speed as its time scale. It ignores a repeated name and locks once a
	/// death animation is current.
	/// </summary>
	void SetAnimation(string _name, bool _loop, float _speed = 1)
	{
		if(_name == strCurrentAnim)
			return;
		
		if(strCurrentAnim == "Die" || strCurrentAnim == "Die_Head")
			return;
		
		var trackEntry = spineAnim.state.SetAnimation(0, strEnermyPrefixName + _name, _loop);
		trackEntry.timeScale = _speed;
		strCurrentAnim = _name;
	}
	
	/// <summary>
	/// The label and the health loss are both five times dmgTurret: a totalHealth of 141 gives 14 ×
	/// 5 = 70.
	/// </summary>
	public void DamageHeadShot_Turret()
	{
		int dmg = dmgTurret;
		// Health drops by five times dmgTurret, as the text shows.
		health -= dmg * 5;
		
		if (Random.value < rateHeadShoot)
		{
			textDmg.color = Color.red;
			textDmg.text = "-" + dmg * 5;
			
			imgHitState.sprite = spriteHitState[0];
			imgHitState.SetNativeSize();
			imgHitState.gameObject.SetActive(true);
			
			health = 0;
		}
		else
		{
			textDmg.color = Color.red;
			textDmg.text = "-" + dmg * 5;
			
			imgHitState.sprite = spriteHitState[1];
			imgHitState.SetNativeSize();
			imgHitState.gameObject.SetActive(true);
		}
		
		DisplayDmgText();
		UpdateHealthBar();

		if(health <= 0)
		{
			ActionDeathHead();
			healthBar.SetActive(false);
		}
		else
		{
			audioSourceEffect.clip = audioClipDamageHead;
			audioSourceEffect.Play();
		}
	}
	
	public void DamageSlow_Turret()
	{
		// As in DamageSlow, the speed before the first slow is saved so that SlowCo restores it
		// after 5 seconds.
		if(!bSlow)
			saveSpeed = speed;
		bSlow = true;
		speed = saveSpeed * 0.5f;
		if(speed < 0.5f)
			speed = 0.5f;
		
		Manager_MemoryPooling.Instance.NewItem_BloodEffect(hitEffectPosition.position);
		
		// The turret slow deals the flat turret damage and ignores pistol mode.
		int dmg = dmgTurret;
		
		imgHitState.sprite = spriteHitState[2];
		imgHitState.SetNativeSize();
		imgHitState.gameObject.SetActive(true);
		
		textDmg.color = Color.red;
		textDmg.text = "-" + dmg;
		
		DisplayDmgText();
		
		health -= dmg;
		
		UpdateHealthBar();

		if(health <= 0)
		{
			ActionDeath();
			healthBar.SetActive(false);
		}
		else
		{
			audioSourceEffect.clip = audioClipDamageGun;
			audioSourceEffect.Play();
			
			StartCoroutine(SlowCo());
		}
	}
	
	/// <summary>
	/// Same flow as DamageBody, but with the turret damage.
	/// </summary>
	public void DamageBody_Turret()
	{
		int dmg = dmgTurret;
		
		Manager_MemoryPooling.Instance.NewItem_BloodEffect(hitEffectPosition.position);
		
		textDmg.color = Color.red;
		textDmg.text = "-" + dmg;
		
		imgHitState.gameObject.SetActive(false);
		
		DisplayDmgText();
		
		health -= dmg;
		
		UpdateHealthBar();

		if(health <= 0)
		{
			ActionDeath();
			healthBar.SetActive(false);
		}
		else
		{
			audioSourceEffect.clip = audioClipDamageGun;
			audioSourceEffect.Play();
		}
	}
}
