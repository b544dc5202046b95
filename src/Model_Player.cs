/*
 * Holds the player's stats and drives its animation, Spine gun skin, firing, movement bounds and
 * hunger. GetDataFromDB reads the base health, armor, hunger timing and pistol values from
 * Controller_Game's tables. ResetData then loads the selected main weapon's row and derives the
 * per-level upgrade steps, and ApplyStatLevel turns statLevel into totals. GetDataFromDB must run
 * before ResetData, because ResetData copies originHealth, originArmor and
 * originAttackDamage_Pistol, which GetDataFromDB sets. ClickFire and Fire are gated by
 * bFirstAttack and bIsFire, which FireEnd and a tween callback release, and countBullet decides
 * between the main gun and the pistol.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Model_Player : MonoBehaviour
{
    public Controller_Player controller;
    /// <summary>
    /// Damage and ClickFire read this field. The Damage state lasts for the 0.2 s of ProcessDamage,
    /// and Damage returns early once the state is Dead.
    /// </summary>
    [System.NonSerialized]public PlayerState state;

    // Player State
    [System.NonSerialized] public int originHealth = 100;
    [System.NonSerialized] public int originHunger = 100;
    [System.NonSerialized] public int originArmor = 100;
    [System.NonSerialized] public int originBullet = 100;
    [System.NonSerialized] public int originAttackDamage = 10;
    [System.NonSerialized] public float originReloadTime = 0.4f;

    [System.NonSerialized] public int totalHealth = 100;
    [System.NonSerialized] public int health = 100;
    [System.NonSerialized] public int totalHunger = 100;
    [System.NonSerialized] public int hunger = 100;
    [System.NonSerialized] public int totalArmor = 100;
    [System.NonSerialized] public int armor = 100;
    [System.NonSerialized] public int totalcountBullet = 100;
    [System.NonSerialized] public int countBullet = 100;
    [System.NonSerialized] public int totalcountBomb = 3;
    [System.NonSerialized] public int countBomb = 3;
    [System.NonSerialized] public int attackDamage = 10;
    [System.NonSerialized] public int attackDamage_Pistol = 10;
    [System.NonSerialized] public float rateCriticalDamage = 0.2f;
    [System.NonSerialized] public float ammoReloadTime = 0.4f;
    [System.NonSerialized] public float timeBulletRange = 1;
    [System.NonSerialized] public float speedBullet = 1;
    [System.NonSerialized] public float speedBullet_Pistol = 1;

    [System.NonSerialized] public int indexMainWeapon = 1;
    [System.NonSerialized] public int indexSubWeapon = 1;
    /// <summary>
    /// Upgrade levels. ApplyStatLevel reads index 0 for health, 1 for magazine, 2 for both weapons'
    /// damage and 4 for armor, and ResetData sets every entry to 0.
    /// </summary>
    [System.NonSerialized] public int[] statLevel = new int[5];

    /// <summary>
    /// Length of the main weapon's delay-bar tween in Fire, which is also how long bIsFire blocks
    /// the next shot. ResetData replaces this default with the weapon row's _fire_delay.
    /// </summary>
    private float reloadTime = 0.25f;

    [System.NonSerialized] public float speedMove = 4;
    [System.NonSerialized] public float speedMove_Pistol = 5;

    /// <summary>
    /// Per-pellet damage multiplier for main weapon 2, which fires 8 pellets per shot. With
    /// originAttackDamage 40, each pellet deals (int)(40 * 0.125) = 5.
    /// </summary>
    [System.NonSerialized] public float rateShotGun = 0.125f;

    [System.NonSerialized]
    public float reloadTime_Pistol;
    [System.NonSerialized]
    public int originAttackDamage_Pistol;
    [System.NonSerialized]
    public float timeBulletRange_Pistol;


    [System.NonSerialized]
    public int addHealth;
    [System.NonSerialized]
    public int addDamage;
    [System.NonSerialized]
    public int addDamage_Pistol;
    [System.NonSerialized]
    public int addArmor;
    [System.NonSerialized]
    public int addMagazine;

    // Model Sprite, Spine
    public Spine.Unity.SkeletonAnimator playerData;
    public Spine.Unity.SkeletonRenderer playerMat;
    public SpriteRenderer sprite;
    public Animator animator;
    public Animator animatorGunLight;

    // Sound
    public AudioClip[] ammoFireSounds;
    public AudioClip[] moveSound;
    public AudioClip[] damageSounds;
    public AudioClip[] knifeSounds;
    public AudioClip[] itemSounds;
    public AudioClip deadSound;
   

    public GameObject objStateBar;
    public GameObject prefabBullet;
    public GameObject fireImpact;
    public Transform firePosition;
    public GameObject objKnife;

    public SpriteRenderer rendererWeaponDelayBarBG;
    public SpriteRenderer rendererWeaponDelayBar;

    public AudioSource audioSourceMove;
    public AudioSource audioSourceGun;

    [System.NonSerialized] public bool bPistolMode;
    [System.NonSerialized] public bool bKnifeMode;

    

    /// <summary>
    /// Spine skin name of the selected main weapon: "Gun0" plus indexMainWeapon, so weapon 3 gives
    /// "Gun03". "Gun00" is used for the pistol.
    /// </summary>
    string strGunSkinName;
    bool ammoFire;
    bool ammoFireRight;
    bool ammoFireLeft;
    public bool moveRun;
    bool moveRunRight;
    bool moveRunLeft;
    /// <summary>
    /// Fire sets this flag, and only the delay-bar tween's OnComplete clears it, so shots are
    /// spaced by the bar's fill time.
    /// </summary>
    bool bIsFire;
    [System.NonSerialized] public bool bJump;

    int indexMove;
    int depth;
    Transform myTransform;
    Vector3 tempPos;
    AudioSource myAudioSource;
    MeshRenderer myMeshRenderer;
    bool isSubWeaponUse;

    int hungerValue;
    /// <summary>
    /// Seconds between hunger ticks and the hunger lost per tick, both taken from the
    /// HUNGRY_DECREASE row. Jump also subtracts removeHunger once per roll.
    /// </summary>
    float timeCheckHunger;
    int removeHunger;

    Google2u.systemRow dbSystem_Hp;
    Google2u.systemRow dbSystem_Armor;
    Google2u.systemRow dbSystem_Hungry;
    Google2u.systemRow dbSystem_HungryDecrese;
    Google2u.systemRow dbSystem_HungryHp;
    Google2u.systemRow dbSystem_HungrySpeed;
    Google2u.weaponRow dbWeapon;
    Google2u.weaponRow dbWeaponPistol;
    Google2u.systemRow dbSystem;



    /// <summary>
    /// Caches the transform, the AudioSource shared by damage, death and item sounds, and the Spine
    /// mesh renderer whose sortingOrder Update sets.
    /// </summary>
    void Awake( ){
        myTransform = transform;
        myAudioSource = GetComponent<AudioSource>();
        myMeshRenderer = playerData.gameObject.GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// The hunger loop starts here and runs for the object's lifetime. It reads timeCheckHunger and
    /// removeHunger on every pass, so values that GetDataFromDB loads later take effect from the
    /// next wait.
    /// </summary>
    void Start( ){
        StartCoroutine("CheckHunger");
    }

    /// <summary>
    /// Loads the values that do not depend on the main weapon. The pistol row is always "WEAPON_0"
    /// + "0", that is "WEAPON_00". Each upgrade step is a truncated fraction of the base value:
    /// originHealth 100 with a _param5 of 0.15 gives addHealth 15.
    /// </summary>
    public void GetDataFromDB(){

        dbSystem_Hp = Controller_Game.Instance.dbSystem.GetRow("HP");
        dbSystem_Armor = Controller_Game.Instance.dbSystem.GetRow("ARMOR");
        dbSystem_Hungry = Controller_Game.Instance.dbSystem.GetRow("HUNGRY");
        dbSystem_HungryDecrese = Controller_Game.Instance.dbSystem.GetRow("HUNGRY_DECREASE");
        dbSystem_HungryHp = Controller_Game.Instance.dbSystem.GetRow("HUNGRY_HP");
        dbSystem_HungrySpeed = Controller_Game.Instance.dbSystem.GetRow("HUNGRY_SPEED");

        originHealth = dbSystem_Hp._param1;
        originHunger = dbSystem_Hungry._param1;
        originArmor = dbSystem_Armor._param1;

        timeCheckHunger = dbSystem_HungryDecrese._param5;
        removeHunger = dbSystem_HungryDecrese._param1;

        indexMainWeapon = Singleton<MgrApp>.Instance.indexMainWeaponType;
        indexSubWeapon = Singleton<MgrApp>.Instance.indexSubWeaponType;

        Debug.Log("indexMainWeapon " + indexMainWeapon);
        Debug.Log("indexSubWeapon " + indexSubWeapon);

        dbWeaponPistol = Controller_Game.Instance.dbWeapon.GetRow("WEAPON_0" + (0).ToString());
        reloadTime_Pistol = dbWeaponPistol._fire_delay;
        originAttackDamage_Pistol = dbWeaponPistol._damage;
        timeBulletRange_Pistol = dbWeaponPistol._range;
        speedMove_Pistol = dbWeaponPistol._m_spd;
        speedBullet_Pistol = dbWeaponPistol._b_spd;

        dbSystem = Controller_Game.Instance.dbSystem.GetRow("UPGRADE_HP");
        addHealth = (int)(originHealth * dbSystem._param5);

        dbSystem = Controller_Game.Instance.dbSystem.GetRow("UPGRADE_ARMOR");
        addArmor = (int)(originArmor * dbSystem._param5);
    }

    /// <summary>
    /// Reapplies base damage, reload time and a full magazine for the current weapon indices
    /// without reading the weapon row again, then refreshes the controller and the gun skin. A full
    /// magazine means whatever totalcountBullet ResetData or ApplyStatLevel last set.
    /// </summary>
    public void SetWeaponData( ){

        Debug.Log("SetWeaponData " + indexMainWeapon);

        if( indexMainWeapon == 2){
            attackDamage = (int)(originAttackDamage * rateShotGun);
        }
        else{
            attackDamage = originAttackDamage;
        }
        attackDamage_Pistol = originAttackDamage_Pistol;

        ammoReloadTime = originReloadTime;

        controller.SetSubWeaponButton(indexSubWeapon);
        countBullet = totalcountBullet;
        strGunSkinName = "Gun0" + (indexMainWeapon).ToString();
        controller.ResetData();
        CheckGun();
    }

    /// <summary>
    /// Restores every stat to its base value for a new run. strGunSkinName and the weapon values
    /// must be set before CheckGun runs. addDamage depends on this weapon row's _damage, so it is
    /// computed here.
    /// </summary>
    public void ResetData( ){

        Debug.Log("Model ResetData");
        totalHealth = originHealth;
        health = totalHealth;
        totalHunger = originHunger;
        hunger = totalHunger;
        totalArmor = originArmor;
        armor = totalArmor;
        countBomb = totalcountBomb;
        attackDamage_Pistol = originAttackDamage_Pistol;
        ammoReloadTime = originReloadTime;

        indexMainWeapon = Singleton<MgrApp>.Instance.indexMainWeaponType;
        indexSubWeapon = Singleton<MgrApp>.Instance.indexSubWeaponType;
        
        // Reads the row for the main weapon, for example indexMainWeapon 3 reads "WEAPON_03".
        dbWeapon = Controller_Game.Instance.dbWeapon.GetRow("WEAPON_0" + (indexMainWeapon).ToString());
        reloadTime = dbWeapon._fire_delay;
        originAttackDamage = dbWeapon._damage;
        timeBulletRange = dbWeapon._range;
        originBullet = dbWeapon._magazine;
        rateCriticalDamage = dbWeapon._critical;
        speedMove = dbWeapon._m_spd;
        speedBullet = dbWeapon._b_spd;

        totalcountBullet = originBullet;
        countBullet = totalcountBullet;

        dbSystem = Controller_Game.Instance.dbSystem.GetRow("UPGRADE_DAMAGE");
        addDamage = (int)(originAttackDamage * dbSystem._param5);
        addDamage_Pistol = (int)(originAttackDamage_Pistol * dbSystem._param5);

        dbSystem = Controller_Game.Instance.dbSystem.GetRow("UPGRADE_MAGAZINE");
        addMagazine = (int)(originBullet * dbSystem._param5);

        if ( indexMainWeapon == 2){
            attackDamage = (int)(originAttackDamage * rateShotGun);
        }
        else{
            attackDamage = originAttackDamage;
        }

        strGunSkinName = "Gun0" + (indexMainWeapon).ToString();
        controller.SetSubWeaponButton(indexSubWeapon);

        // Only the levels are zeroed here. Running ApplyStatLevel with all levels at zero would
        // produce the same base totals that the lines above already set.
        for (int i = 0; i < statLevel.Length; i++) {
            statLevel[i] = 0;
        }

        // The state is set before SetIdle, because SetIdle clears the animator and flags but
        // leaves state untouched.
        state = PlayerState.Idle;

        SetIdle( );

        depth = 0;
        hungerValue = 0;

        // Zero-duration fades hide the delay bar at once.
        rendererWeaponDelayBarBG.DOFade(0, 0);
        rendererWeaponDelayBar.DOFade(0, 0);

        // Re-enables the first two children, as EnablePlayer also does, so this depends on the
        // child order under the player.
        myTransform.GetChild(0).gameObject.SetActive(true);
        myTransform.GetChild(1).gameObject.SetActive(true);

        controller.ResetData();
        CheckGun();
    }

    public void EnablePlayer(){
        myTransform.GetChild(0).gameObject.SetActive(true);
        myTransform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Chooses the pistol when countBullet &lt;= 0 and the selected gun otherwise, setting the
    /// animator's PistolValue blend, bPistolMode and the skin. ProcessSkinChangeCo repeats the skin
    /// choice 0.5 s later, together with controller.ChangeGunButton.
    /// </summary>
    public void CheckGun( ){
        if( countBullet <= 0 ){
            animator.SetFloat("PistolValue", 1);
            bPistolMode = true;
            PistolSkinChange();
        }
        else{
            animator.SetFloat("PistolValue", 0);
            bPistolMode = false;
            SelectedGunSkinChange();
        }

        StartCoroutine(ProcessSkinChangeCo());
    }

    /// <summary>
    /// Reads countBullet again after the wait, so any change during those 0.5 s decides the final
    /// skin.
    /// </summary>
    IEnumerator ProcessSkinChangeCo(){
        yield return new WaitForSeconds(0.5f);
        controller.ChangeGunButton();

        if (countBullet <= 0) {
            PistolSkinChange();
        } else {
            SelectedGunSkinChange();
        }
    }

    /// <summary>
    /// Returns at once when the skin is already current, so the repeated calls from Fire and
    /// CheckGun are cheap. Otherwise it sets the initial skin, clears each loaded atlas and the
    /// skeleton data, and calls Initialize(true) so the skeleton is rebuilt with the new skin.
    /// </summary>
    public void GunSkinChange(string gunName){
        if ( playerData.initialSkinName == gunName){
            return;
        }
        playerData.initialSkinName = gunName;

        foreach(Spine.Unity.AtlasAsset atlasAsset in playerData.skeletonDataAsset.atlasAssets ) {
            if(atlasAsset != null){
                atlasAsset.Clear();
            }
         }
        playerMat.skeletonDataAsset.Clear();

        playerData.Initialize(true);
    }

    public void PistolSkinChange(){
        GunSkinChange("Gun00");
    }

    public void SelectedGunSkinChange(){
        GunSkinChange(strGunSkinName);
    }

    /// <summary>
    /// Recomputes the maxima and the damage from statLevel. It changes only the totals and leaves
    /// health, armor and countBullet as they are. For weapon 2 the upgrade is added before the
    /// pellet scaling: originAttackDamage 40 plus level 2 times addDamage 4 gives 48, then (int)(48
    /// * 0.125) = 6.
    /// </summary>
    public void ApplyStatLevel( ){
        totalHealth = originHealth + statLevel[0] * addHealth;
        totalArmor = originArmor + statLevel[4] * addArmor;
        totalcountBullet = originBullet + statLevel[1] * addMagazine;

        if ( indexMainWeapon == 2){
            attackDamage = originAttackDamage + statLevel[2] * addDamage;
            attackDamage = (int)(attackDamage * rateShotGun);
        }
        else{
            attackDamage = originAttackDamage + statLevel[2] * addDamage;
        }

        attackDamage_Pistol = originAttackDamage_Pistol + statLevel[2] * addDamage_Pistol;
    }

    void Update( ){

        // While running, the draw order follows height: y = -1.25 gives sortingOrder 12, so
        // sprites lower on screen draw in front. The position is then clamped to y in [-3.4, -0.8]
        // and x in [-12, 12]. Both steps run only on frames where moveRun is set.
        if( moveRun ){
            depth = (int)(myTransform.position.y * -10f);
            myMeshRenderer.sortingOrder = depth;

            if ( myTransform.position.y < -3.4f){
                tempPos = myTransform.position;
                tempPos.y = -3.4f;
                myTransform.position = tempPos;
            }
            else if( myTransform.position.y > -0.8f){
                tempPos = myTransform.position;
                tempPos.y = -0.8f;
                myTransform.position = tempPos;                
            }

            if( myTransform.position.x < -12f ){
                tempPos = myTransform.position;
                tempPos.x = -12f;
                myTransform.position = tempPos;                
            }

            else if( myTransform.position.x > 12f ){
                tempPos = myTransform.position;
                tempPos.x = 12f;
                myTransform.position = tempPos;                
            }
        }
        else if ( bJump ){
            // During a roll the player moves 8 units per second the way it faces, so a flipped
            // scale rolls it to the left.
            myTransform.Translate(8 * Time.smoothDeltaTime * myTransform.localScale.x, 0, 0);
        }
    }

    /// <summary>
    /// Clears the animator bools and the run and fire flags but does not change state; callers set
    /// state themselves.
    /// </summary>
    public void SetIdle( ){
        animator.SetBool("Dead", false);
        animator.SetBool("Damage", false);
        animator.SetBool("Attack", false);
        animator.SetBool("Run", false);

        ammoFireRight = false;
        ammoFireLeft = false;
        ammoFire = false;

        moveRunRight = false;
        moveRunLeft = false;
        moveRun = false;
    }

	/// <summary>
	/// Filters hits before passing them on. In simulation mode about 90% of hits are dropped at
	/// random. No hit reaches the controller once the player is Dead, and hits during a roll
	/// (bJump) are ignored.
	/// </summary>
	public void Damage(int _value) {
        if(  Controller_Game.Instance.bSimulationMode && Random.value < 0.9f ){
            return;
        }

        if( state == PlayerState.Dead ){
            return;
        }

        if( !bJump ){
            controller.Damage(_value);
        }
    }

    /// <summary>
    /// Stopping the running ProcessDamage first restarts the 0.2 s damage window from this hit, so
    /// the earlier coroutine cannot end it early.
    /// </summary>
    public void ActionDamage( ){
        if( state == PlayerState.Damage ){
            StopCoroutine("ProcessDamage");
        }

        StartCoroutine("ProcessDamage");

        myAudioSource.clip = damageSounds[Random.Range(0, damageSounds.Length)];
        myAudioSource.Play();
    }

    /// <summary>
    /// ProcessDamage must be stopped here; otherwise its wait would finish and set state back to
    /// Idle after Dead.
    /// </summary>
    public void ActionDeath( ){
        if( state == PlayerState.Damage ){
            StopCoroutine("ProcessDamage");
        }

        myAudioSource.clip = deadSound;
        myAudioSource.Play();

        animator.SetBool("Dead", true);
        state = PlayerState.Dead;

        moveRun = false;
        ammoFire = false;
    }

    public void PlayerMoveEnd() {
        state = PlayerState.Idle;
        animator.SetBool("Run", false);
        moveRunRight = false;
        moveRunLeft = false;
        moveRun = false;
    }

    /// <summary>
    /// Starts running in the current facing without changing it. A localScale.x of 1 counts as
    /// right and anything else as left, and the state bar's scale is set to match.
    /// </summary>
    public void PlayerMove() {
        state = PlayerState.FrontRun;
        moveRun = true;
        animator.SetBool("Run", true);
        moveRunRight = false;
        moveRunLeft = false;

        // 캐릭터, 무기가 오른쪽을  바라볼 경우
        if ( myTransform.localScale.x == 1){
            moveRunRight = true;

            objStateBar.transform.localScale = new Vector3(1, 1, 1);
        }
        else{
            moveRunLeft = true;

            objStateBar.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Faces right by setting localScale.x to 1, the value that ClickFire, PressFire and Update's
    /// roll read as the direction.
    /// </summary>
    public void PlayerMoveRight() {
        state = PlayerState.FrontRun;
        moveRun = true;
        animator.SetBool("Run", true);

        myTransform.localScale = new Vector3(1, 1, 1);

        if ( myTransform.localScale.x == 1){
            objStateBar.transform.localScale = new Vector3(1, 1, 1);
        }

        moveRunRight = true;
        moveRunLeft = false;
    }

    /// <summary>
    /// Faces left with localScale.x -1, so a roll moves toward negative x.
    /// </summary>
    public void PlayerMoveLeft() {
        state = PlayerState.FrontRun;
        moveRun = true;
        animator.SetBool("Run", true);

        myTransform.localScale = new Vector3(-1, 1, 1);

        if ( myTransform.localScale.x == -1){
            objStateBar.transform.localScale = new Vector3(-1, 1, 1);
        }

        moveRunRight = false;
        moveRunLeft = true;
    }

    /// <summary>
    /// Ends a press. Clearing bFirstAttack lets the next ClickFire through, and fireImpact is
    /// hidden even if the delay-bar callback has not run yet.
    /// </summary>
    public void FireEnd( ){

        state = PlayerState.Idle;
        fireImpact.SetActive(false);

        ammoFire = false;
        ammoFireRight = false;
        ammoFireLeft = false;

        _startTimeClick = -1;
        bFirstAttack = false;
    }

    /// <summary>
    /// ClickKnife and ClickGun differ only in bKnifeMode and the animator's KnifeValue blend (1 or
    /// 0). Both then go through ClickFire.
    /// </summary>
    public void ClickKnife(){
        bKnifeMode = true;
        animator.SetFloat("KnifeValue", 1);
        ClickFire();
    }

    public void ClickGun(){
        bKnifeMode = false;
        animator.SetFloat("KnifeValue", 0);
        ClickFire();
    }

    float _startTimeClick;
    bool bFirstAttack;

    /// <summary>
    /// Ignored during the damage window. bFirstAttack lets one call a press through to Fire, until
    /// FireEnd ends the press.
    /// </summary>
    public void ClickFire(){
        if( state == PlayerState.Damage ){
            return;
        }

        if( bFirstAttack ){
            return;
        }

        bFirstAttack = true;

        _startTimeClick = Time.time;
        state = PlayerState.Attack;

        // 캐릭터, 무기가 오른쪽을  바라볼 경우
        if ( myTransform.localScale.x == 1){
            ammoFireRight = true;
            ammoFireLeft = false;
        }
        else{
            ammoFireRight = false;
            ammoFireLeft = true;
        }

        if( moveRun ){
            animator.SetBool("Run", true);
        }

        Fire();
    }

    /// <summary>
    /// Fires while a press is held. Unlike ClickFire, it checks neither the damage state nor
    /// bFirstAttack, so shot spacing comes only from bIsFire inside Fire.
    /// </summary>
    public void PressFire(){
        // 캐릭터, 무기가 오른쪽을  바라볼 경우
         if ( myTransform.localScale.x == 1){
            ammoFireRight = true;
            ammoFireLeft = false;
        }
        else{
            ammoFireRight = false;
            ammoFireLeft = true;
        }

        if( moveRunLeft || moveRunRight ){
            animator.SetBool("Run", true);
        }

        Fire();
    }

    IEnumerator ProcessDamage( ){
        state = PlayerState.Damage;
        yield return new WaitForSeconds(0.2f);
        state = PlayerState.Idle;
    }

    /// <summary>
    /// Fires one shot, gated by bIsFire until the delay bar finishes filling. Outside pistol mode,
    /// shots happen only while countBullet &gt; 0. In pistol mode a pistol bullet is fired whatever
    /// the ammo count.
    /// </summary>
    void Fire( ){

        if( bIsFire ){
            return;
        }

        bIsFire = true;

        // Killing the running tweens first stops a fade-out from the previous shot from hiding the
        // bar while it refills. The zero-duration calls then show the bar and reset its fill to
        // empty.
        rendererWeaponDelayBarBG.DOKill();
        rendererWeaponDelayBar.DOKill();

        rendererWeaponDelayBarBG.DOFade(1, 0);
        rendererWeaponDelayBar.DOFade(1, 0);
        rendererWeaponDelayBar.transform.DOScaleX(0, 0);


        if( !bPistolMode ){
            if ( countBullet > 0 ){

                if( !moveRun ){
                    animator.SetTrigger("Attack");
                }
                fireImpact.SetActive(true);
                audioSourceGun.clip = ammoFireSounds[Random.Range(0, ammoFireSounds.Length)];
                audioSourceGun.Play();

                // Weapon 2 spawns 8 bullets at once, which matches its 0.125 damage scale; every
                // other weapon spawns one.
                if( indexMainWeapon == 2 ){
                    for( int i = 0; i< 8; i++){
                        Manager_MemoryPooling.Instance.NewItem_Bullet(firePosition.position);
                    }
                }
                else{
                    Manager_MemoryPooling.Instance.NewItem_Bullet(firePosition.position);
                }
                controller.Fire();

                // countBullet is checked again after controller.Fire(). If that call leaves it at
                // zero or below, the pistol skin and PistolValue 1 are set before the next shot.
                if( countBullet <= 0 ){
                    PistolSkinChange();
                    animator.SetFloat("PistolValue", 1);
                    bPistolMode = true;
                }
                else{
                    bPistolMode = false;
                    SelectedGunSkinChange();
                    animator.SetFloat("PistolValue", 0);
                }

                // The bar fills linearly over reloadTime. Only when it completes is bIsFire
                // cleared, after which the bar fades out over 0.1 s following a 0.2 s delay.
                rendererWeaponDelayBar.transform.DOScaleX(1, reloadTime).SetEase(Ease.Linear).OnComplete(
                    () =>{
                        rendererWeaponDelayBarBG.DOFade(0, 0.1f).SetDelay(0.2f);
                        rendererWeaponDelayBar.DOFade(0, 0.1f).SetDelay(0.2f);
                        bIsFire = false;
                        fireImpact.SetActive(false);
                    }
                );

                // Weapons 2 and 3 also play the reload sound 0.5 s after the shot.
                if( indexMainWeapon == 3 || indexMainWeapon == 2){
                    StartCoroutine(ReloadSoundCo());
                }
            }
        }
        else{
            // If ammo is back, the skin and mode switch to the main weapon and controller.Fire()
            // runs, yet this shot still spawns a pistol bullet. The next call takes the
            // main-weapon branch.
            if ( countBullet > 0 ){
                SelectedGunSkinChange();
                animator.SetFloat("PistolValue", 0);
                bPistolMode = false;
                controller.Fire();
            }

            if(  !moveRun  ){
                animator.SetTrigger("Attack");
            }
            
            fireImpact.SetActive(true);
            audioSourceGun.clip = ammoFireSounds[Random.Range(0, ammoFireSounds.Length)];
            audioSourceGun.Play();
            
            Manager_MemoryPooling.Instance.NewItem_PistolBullet(firePosition.position);
            // The pistol's delay bar fills over a fixed 0.5 s.
            rendererWeaponDelayBar.transform.DOScaleX(1, 0.5f).SetEase(Ease.Linear).OnComplete(
                () =>{
                    rendererWeaponDelayBarBG.DOFade(0, 0.1f).SetDelay(0.2f);
                    rendererWeaponDelayBar.DOFade(0, 0.1f).SetDelay(0.2f);
                    bIsFire = false;
                    fireImpact.SetActive(false);
                }
            );
        }
    }

    IEnumerator ReloadSoundCo() {
        yield return new WaitForSeconds(0.5f);
        PlaySoundReloadBullet();
    }

    /// <summary>
    /// Each pass waits timeCheckHunger seconds, subtracts removeHunger and reports the new value,
    /// and the extra yield adds one frame per pass. With a 10 s interval and removeHunger 2, hunger
    /// drops from 100 to 90 in about 50 s.
    /// </summary>
    IEnumerator CheckHunger( ){
        while(true){
            yield return new WaitForSeconds(timeCheckHunger);
            hunger -= removeHunger;
            controller.UpdateHunger(hunger);

            yield return null;
        }
    }

    /// <summary>
    /// Footsteps use audioSourceMove, so they do not replace the clip on the shared AudioSource.
    /// </summary>
    public void SoundWalking01(){
        audioSourceMove.clip = moveSound[0];
        audioSourceMove.Play();
    }

    public void SoundWalking02(){
        audioSourceMove.clip = moveSound[1];
        audioSourceMove.Play();
    }


    /// <summary>
    /// CheckHealth, CheckBullet and CheckArmor return true when the current value is below 70% of
    /// its maximum, truncated to an int. With totalHealth 100, health 60 returns true and health 80
    /// returns false.
    /// </summary>
    public bool CheckHealth(){
        int checkMaxHp = (int)(totalHealth * 0.7f);
        if( health < checkMaxHp ){
            return true;
        }
        return false;
    }

    public bool CheckBullet(){
        int checkMaxBullet = (int)(totalcountBullet * 0.7f);
        if( countBullet < checkMaxBullet ){
            return true;
        }
        return false;
    }

    public bool CheckArmor(){
        int checkMaxArmor = (int)(totalArmor * 0.7f);
        if( armor < checkMaxArmor ){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each item sound sets the volume back to 1, because PlaySoundReloadBullet lowers the shared
    /// AudioSource to 0.3. itemSounds indices 0 to 4 serve food, health, bullet, armor and money.
    /// </summary>
    public void PlayItemFood(){
        myAudioSource.volume = 1f;
        myAudioSource.clip = itemSounds[0];
        myAudioSource.Play();
    }

    public void PlayItemHealth(){
        myAudioSource.volume = 1f;
        myAudioSource.clip = itemSounds[1];
        myAudioSource.Play();
    }

    public void PlayItemBullet(){
        myAudioSource.volume = 1f;
        myAudioSource.clip = itemSounds[2];
        myAudioSource.Play();
    }

    public void PlayItemArmor(){
        myAudioSource.volume = 1f;
        myAudioSource.clip = itemSounds[3];
        myAudioSource.Play();
    }

    public void PlayItemMoney(){
        myAudioSource.volume = 1f;
        myAudioSource.clip = itemSounds[4];
        myAudioSource.Play();
    }

    /// <summary>
    /// Only the special item plays through SoundManager instead of this object's AudioSource.
    /// </summary>
    public void PlayItemSpecial(){
        Singleton<SoundManager>.Instance.PlayEffect("s03_16");
    }

    /// <summary>
    /// Reuses the bullet-pickup clip at volume 0.3. Damage and death sounds on this source then
    /// play at whatever volume was set last.
    /// </summary>
    public void PlaySoundReloadBullet(){
        myAudioSource.clip = itemSounds[2];
        myAudioSource.volume = 0.3f;
        myAudioSource.Play();
    }

    /// <summary>
    /// Starts a roll by setting the animator's Roll bool and costs one hunger tick. While Roll is
    /// still set, further calls do nothing. PlayerAnimFrameControl.JumpAnimationEnd clears Roll.
    /// </summary>
    public void Jump() {
       
        if( animator.GetBool("Roll") ){

        }
        else{
            animator.SetBool("Roll", true);

            hunger -= removeHunger;
            controller.UpdateHunger(hunger);
        }
    }
}
