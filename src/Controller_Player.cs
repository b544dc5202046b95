/*
 * Binds the player model, HUD view, joysticks and sub-weapon buttons together: stat changes are
 * clamped into the model, mirrored to the view, and used to set move speed and fire-button art.
 * ResetData or SetData_NewStage runs once the model holds its values, since both push them through
 * the Update methods. Damage and hunger lower health, and reaching 0 calls Death, which stops
 * movement, clears the saved-data flag and, outside simulation mode, shows the death popup after
 * two seconds. Sub-weapon clicks hide their button, launch a pooled object or apply an effect, and
 * a coroutine brings the button back after a cooldown.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Controller_Player : MonoBehaviour
{

    public Model_Player model;
    public View_Player view;

    public ShakeCamera scriptCam;

    /// <summary>
    /// Movement joystick; its axis speeds are rewritten whenever weapon mode or hunger state
    /// changes.
    /// </summary>
    public ETCJoystick move;
    /// <summary>
    /// The fire joystick is optional: each use of it below sits behind a null check.
    /// </summary>
    public ETCJoystick fire;
    /// <summary>
    /// Fire-button art is indexed by model.indexMainWeapon, and entry 0 is the look used when the
    /// magazine is empty.
    /// </summary>
    public Sprite[] spritFireButton;
    public ETCButton btnFire;

    public GameObject objDead;
    public GameObject btnGun;
    public GameObject btnKnife;
    /// <summary>
    /// One button per sub-weapon index; only the equipped one is shown, and it stays hidden during
    /// its cooldown.
    /// </summary>
    public GameObject[] objButtons_SubWeapon;
    /// <summary>
    /// objBooms, objAggros and objTurrets act as pools: each use takes the first inactive entry.
    /// </summary>
    public GameObject[] objBooms;
    public GameObject[] objAggros;
    public GameObject[] objTurrets;

    bool bStart;
    bool bFire;

    public bool bDeath;
    /// <summary>
    /// Whether the looping low-health red tint is running, so Start and Stop are called only when
    /// health crosses the threshold.
    /// </summary>
    bool bRedDim;

    void Start()
    {

    }

    public void ResetData()
    {
        Debug.Log("Controller ResetData");
        objDead.SetActive(false);

        bStart = true;
        bDeath = false;
        bFire = false;

        // Re-sending the current model values through the Update methods caps them at their
        // totals, refreshes the HUD, and via UpdateBullet picks rifle or pistol mode.
        UpdateHealth(model.health);
        UpdateBullet(model.countBullet);
        UpdateHunger(model.hunger);
        UpdateArmor(model.armor);
        UpdateBomb(model.countBomb);

        //	Controll Joystick
        move.gameObject.SetActive(true);
        move.activated = true;
        move.axisX.InitAxis();
        move.axisX.speed = model.speedMove;
        // Vertical movement runs at half the horizontal speed, the same ratio used wherever speeds
        // are set.
        move.axisY.speed = model.speedMove * 0.5f;

        if (fire != null)
        {
            fire.gameObject.SetActive(true);
            fire.activated = true;
            fire.axisX.InitAxis();
        }
    }

    public void SetData_NewStage()
    {
        // Refills health, bullets, hunger and armor to their maximums; bombs are left unchanged.
        UpdateHealth(model.totalHealth);
        UpdateBullet(model.totalcountBullet);
        UpdateHunger(model.totalHunger);
        UpdateArmor(model.totalArmor);
    }

    public void SetSubWeaponButton(int _indexSubWeapon)
    {
        // An index outside the array hides every button.
        for (int i = 0; i < objButtons_SubWeapon.Length; i++)
        {
            if (i == _indexSubWeapon)
            {
                objButtons_SubWeapon[i].SetActive(true);
            }
            else
            {
                objButtons_SubWeapon[i].SetActive(false);
            }
        }
    }

    public void PauseController()
    {
        bStart = false;
        //	Controll Joystick
        move.gameObject.SetActive(false);
        move.activated = false;
        move.axisX.InitAxis();

        if (fire != null)
        {
            fire.gameObject.SetActive(false);
            fire.activated = false;
            fire.axisX.InitAxis();
        }
        model.SetIdle();
    }
   
    public void ResumeController()
    {
        bStart = true;
        //	Controll Joystick
        move.gameObject.SetActive(true);
        move.activated = true;
        move.axisX.InitAxis();

        if (fire != null)
        {
            fire.gameObject.SetActive(true);
            fire.activated = true;
            fire.axisX.InitAxis();
        }
    }

    public void Damage(int _value)
    {
        // Feedback plays on every hit, even when armor absorbs part of it.
        view.StartRedDim();
        scriptCam.CameraShaking();

        if (model.armor > 0)
        {
            // Armor absorbs 70% of the hit, truncated: 10 damage with armor 20 leaves armor 13 and
            // health takes 3, while a 1-point hit absorbs 0 and goes fully to health.
            int realDamagePoint = (int)(_value * 0.7f);
            model.armor -= realDamagePoint;

            // The full 70% is removed from health's share even when less armor was left: armor 5
            // against 10 damage drops to 0 and health still takes only 3.
            if (model.armor <= 0)
            {
                model.armor = 0;
            }
            UpdateArmor(model.armor);
            model.ActionDamage();
            _value -= realDamagePoint;
        }

        // Health is written directly here, then capped and drawn through UpdateHealth below, which
        // also updates the red-dim loop.
        model.health -= _value;
        if (model.health <= 0)
        {
            model.health = 0;
            Death();
        }
        else
        {
            model.ActionDamage();
        }

        UpdateHealth(model.health);
    }

    public void Death()
    {
        // Death runs once; hunger ticks go on after it.
        if (bDeath)
            return;

        model.ActionDeath();

        move.gameObject.SetActive(false);
        move.activated = false;
        move.axisX.InitAxis();
        move.axisX.InitAxis();

        bDeath = true;
        bStart = false;

        // In simulation mode no popup or day record is shown.
        if (!Controller_Game.Instance.bSimulationMode)
            StartCoroutine(DeadPopCo());

        // Marks that no saved data exists and resets the app's game data.
        PlayerPrefs.SetInt("ExistData", 0);
        Singleton<MgrApp>.Instance.gameData.ResetData();
    }

    IEnumerator DeadPopCo()
    {
        // Delays the popup and day record by two seconds after death.
        yield return new WaitForSeconds(2.0f);
        objDead.SetActive(true);
        Controller_Game.Instance.view.DeadRecordDay();
    }

    public void Fire()
    {
        // UpdateBullet reruns CheckBullet, so the shot that empties the magazine switches to
        // pistol mode.
        model.countBullet--;
        UpdateBullet(model.countBullet);
    }
    #region - UpdateStatus -
    public void UpdateArmor(int _value)
    {
        // Only values above the maximum are capped; lower values, including negatives, are stored
        // as given.
        if (model.totalArmor < _value)
        {
            _value = model.totalArmor;
        }
        model.armor = _value;
        view.UpdateArmorText(model.armor);
        view.UpdateArmorBar((float)model.armor / (float)model.totalArmor);
    }

    public void UpdateBullet(int _value)
    {
        if (model.totalcountBullet < _value)
        {
            _value = model.totalcountBullet;
        }
        model.countBullet = _value;
        view.UpdateBulletText(model.countBullet);
        view.UpdateBulletBar((float)model.countBullet / (float)model.totalcountBullet);

        // Every bullet change re-evaluates weapon mode, fire sprite and move speed.
        CheckBullet();
    }

    public void UpdateHealth(int _value)
    {
        if (model.totalHealth < _value)
        {
            _value = model.totalHealth;
        }

        // The low-health threshold is 10% of the maximum, truncated: totalHealth 250 gives 25, so
        // health 25 or below starts the looping red tint.
        int limitRedDim = (int)(model.totalHealth * 0.1f);
        if (_value <= limitRedDim)
        {
            if (!bRedDim)
            {
                bRedDim = true;
                view.StartLoopRedDim();
            }
        }
        else
        {
            if (bRedDim)
            {
                bRedDim = false;
                view.StopLoopRedDim();
            }
        }

        model.health = _value;
        view.UpdateHpText(model.health);
        view.UpdateHealthBar((float)model.health / (float)model.totalHealth);
    }

    public void UpdateHunger(int _value)
    {
        if (model.totalHunger < _value)
        {
            _value = model.totalHunger;
        }

        // The text is set before the below-zero clamp, so a value of -1 is shown as -1 while the
        // model stores 0.
        model.hunger = _value;
        view.UpdateHungerText(model.hunger);
        // Starving: each call with hunger below zero drops move speed to 80% and costs 1 health.
        if (model.hunger < 0)
        {
            model.hunger = 0;
            view.UpdateHungerBar(0);
            int pointDamage = 1;

            if (!model.bPistolMode)
            {
                move.axisX.speed = model.speedMove * 0.8f;
                move.axisY.speed = model.speedMove * 0.4f;
            }
            else
            {
                move.axisX.speed = model.speedMove_Pistol * 0.8f;
                move.axisY.speed = model.speedMove_Pistol * 0.4f;
            }

            model.health -= pointDamage;
            view.StartRedDim();

            if (model.health <= 0)
            {
                model.health = 0;
                Death();
            }
            else
            {
                // UpgradeHealth stores the value without the cap or red-dim check that
                // UpdateHealth applies.
                UpgradeHealth(model.health);
            }
        }
        else
        {
            view.UpdateHungerBar((float)model.hunger / (float)model.totalHunger);
            // Fed again: speed returns to full for the current weapon mode.
            if (!model.bPistolMode)
            {
                move.axisX.speed = model.speedMove;
                move.axisY.speed = model.speedMove * 0.5f;
            }
            else
            {
                move.axisX.speed = model.speedMove_Pistol;
                move.axisY.speed = model.speedMove_Pistol * 0.5f;
            }
        }
    }

    #endregion

    #region - UpgradeStatus -
    public void UpgradeHealth(int _value)
    {
        model.health = _value;
        view.UpdateHpText(model.health);
        view.UpdateHealthBar((float)model.health / (float)model.totalHealth);
    }

    public void UpgradeTotalBullet(int _value)
    {
        // Raising the maximum also refills the magazine to it; weapon mode is not rechecked here.
        model.totalcountBullet = _value;
        model.countBullet = model.totalcountBullet;
        view.UpdateBulletText(model.countBullet);
        view.UpdateBulletBar((float)model.countBullet / (float)model.totalcountBullet);
    }

    public void UpgradeTotalArmor(int _value)
    {
        // Setting a new armor maximum also refills armor to full.
        model.totalArmor = _value;
        model.armor = model.totalArmor;
        view.UpdateArmorText(model.armor);
        view.UpdateArmorBar((float)model.armor / (float)model.totalArmor);
    }

    public void UpgradeAttackDamage(int _value)
    {
        model.attackDamage = _value;
    }

    public void UpgradeReloadTime(float _value)
    {
        model.ammoReloadTime = _value;
    }
    #endregion

    public void UpdateBomb(int _value)
    {
        // Caps at totalcountBomb; lower values pass through unchanged.
        model.countBomb = _value;
        if (model.countBomb > model.totalcountBomb)
        {
            model.countBomb = model.totalcountBomb;
        }
        view.UpdateBomb(model.countBomb);
    }

    public void ChangeGunButton()
    {
        // Chooses the main weapon's art while ammo remains and entry 0 when empty, matching
        // CheckBullet.
        if (model.countBullet > 0)
        {
            btnFire.normalSprite = spritFireButton[model.indexMainWeapon];
            btnFire.pressedSprite = spritFireButton[model.indexMainWeapon];
        }
        else
        {
            btnFire.normalSprite = spritFireButton[0];
            btnFire.pressedSprite = spritFireButton[0];
        }
    }

    public void CheckBullet()
    {
        if (model.countBullet > 0)
        {
            // PistolValue drives the animator: 0 for the main weapon, 1 for the empty-magazine
            // pistol stance.
            model.animator.SetFloat("PistolValue", 0);
            model.bPistolMode = false;

            btnFire.normalSprite = spritFireButton[model.indexMainWeapon];
            btnFire.pressedSprite = spritFireButton[model.indexMainWeapon];

            // These speeds ignore hunger; only UpdateHunger applies the starving 80% rate.
            move.axisX.speed = model.speedMove;
            move.axisY.speed = model.speedMove * 0.5f;
        }
        else
        {
            model.animator.SetFloat("PistolValue", 1);
            model.bPistolMode = true;

            btnFire.normalSprite = spritFireButton[0];
            btnFire.pressedSprite = spritFireButton[0];

            move.axisX.speed = model.speedMove_Pistol;
            move.axisY.speed = model.speedMove_Pistol * 0.5f;
        }
    }
    
    public void AddBomb()
    {
		// At capacity the call adds nothing.
		if (model.countBomb >= model.totalcountBomb) {
			return;
		}

        model.countBomb++;
        view.UpdateBomb(model.countBomb);
    }
    
    public void ClickBomb()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s03_14");
        // The button hides for the cooldown even if no pool entry is free below.
        objButtons_SubWeapon[model.indexSubWeapon].SetActive(false);
        StartCoroutine(UseSubWeaponCo());
        // Reuses the first inactive bomb; if all are active, nothing is thrown.
        for (int i = 0; i < objBooms.Length; i++)
        {
            if (!objBooms[i].activeSelf)
            {
                // Starts one unit above the player, then jumps 2 units toward the facing side and
                // slides 1 more: facing right at x 10 it lands at 12 after 0.5 s and stops at 13
                // after 1 s.
                Vector3 temp = model.transform.position;
                temp.y += 1;
                objBooms[i].transform.position = temp;

                temp = model.transform.position;
                // A localScale.x of -1 is treated as facing left; any other value counts as right.
                if (model.transform.localScale.x == -1)
                {
                    temp.x += -2;
                    temp.y += 0.2f;
                    objBooms[i].transform.DOJump(temp, 1, 1, 0.5f).SetEase(Ease.Linear);
                    objBooms[i].transform.DOMoveX(temp.x - 1, 0.5f).SetDelay(0.5f);
                    objBooms[i].GetComponent<BombObject>().bRight = false;
                }
                else
                {
                    temp.x += 2;
                    temp.y += 0.2f;
                    objBooms[i].transform.DOJump(temp, 1, 1, 0.5f).SetEase(Ease.Linear);
                    objBooms[i].transform.DOMoveX(temp.x + 1, 0.5f).SetDelay(0.5f);
                    objBooms[i].GetComponent<BombObject>().bRight = true;
                }
                objBooms[i].SetActive(true);
                objBooms[i].GetComponent<BombObject>().ResetData();
                break;
            }
        }
    }    
    
	public void ClickAggro()
	{
        Singleton<SoundManager>.Instance.PlayEffect("s03_14");
        objButtons_SubWeapon[model.indexSubWeapon].SetActive(false);
		StartCoroutine (UseSubWeaponCo ());
		// Same pooled throw as ClickBomb, using AggroObject.
		for (int i = 0; i < objAggros.Length; i++) {
			if (!objAggros [i].activeSelf) {
				Vector3 temp = model.transform.position;
				temp.y += 1;
				objAggros [i].transform.position = temp;

				temp = model.transform.position;
				if (model.transform.localScale.x == -1) {
					temp.x += -2;
					temp.y += 0.2f;
					objAggros [i].transform.DOJump (temp, 1, 1, 0.5f).SetEase (Ease.Linear);
					objAggros [i].transform.DOMoveX (temp.x - 1, 0.5f).SetDelay(0.5f);
					objAggros [i].GetComponent<AggroObject> ().bRight = false;
				} else {
					temp.x += 2;
					temp.y += 0.2f;
					objAggros [i].transform.DOJump (temp, 1, 1, 0.5f).SetEase (Ease.Linear);
                    objAggros [i].transform.DOMoveX (temp.x + 1, 0.5f).SetDelay(0.5f);
					objAggros [i].GetComponent<AggroObject> ().bRight = true;
				}
				objAggros [i].SetActive (true);
				objAggros [i].GetComponent<AggroObject> ().ResetData ();
				break;
			}
		}
	}

    public void ClickMagazine()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s03_14");
        objButtons_SubWeapon[model.indexSubWeapon].SetActive(false);
        StartCoroutine(UseSubWeaponCo());
        // Refills through the game controller, then lets the model update its gun state.
        Controller_Game.Instance.ApplyFullMagazine();
        model.CheckGun();
    }

    public void ClickBuff()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s03_14");
        objButtons_SubWeapon[model.indexSubWeapon].SetActive(false);
        StartCoroutine(UseSubWeaponCo());
        Controller_Game.Instance.ApplyBuffEffect();
    }

    public void ClickTurret()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s03_14");
        objButtons_SubWeapon[model.indexSubWeapon].SetActive(false);
        StartCoroutine(UseSubWeaponCo());

        // Turrets are placed 0.5 units ahead of the player at the same height, with no throw.
        for (int i = 0; i < objTurrets.Length; i++)
        {
            if (!objTurrets[i].activeSelf)
            {
                Vector3 temp = model.transform.position;

                if (model.transform.localScale.x == -1)
                {
                    temp.x -= 0.5f;
                    objTurrets[i].GetComponent<TurretObject>().bRight = false;
                }
                else
                {
                    temp.x += 0.5f;
                    objTurrets[i].GetComponent<TurretObject>().bRight = true;
                }
                objTurrets[i].transform.position = temp;

                objTurrets[i].SetActive(true);
                objTurrets[i].GetComponent<TurretObject>().ResetData();
                break;
            }
        }
    }
    IEnumerator UseSubWeaponCo()
    {
        // The cooldown comes from the index at use time: 0 waits 30 s, 1 waits 40 s, 2 to 4 wait
        // 120 s, and any other index returns at once.
        int _indexSubWeapon = model.indexSubWeapon;
        if (_indexSubWeapon == 0)
        {
            yield return new WaitForSeconds(30);
        }
        else if (_indexSubWeapon == 1)
        {
            yield return new WaitForSeconds(40);
        }
        else if (_indexSubWeapon == 2)
        {
            yield return new WaitForSeconds(120);
        }
        else if (_indexSubWeapon == 3)
        {
            yield return new WaitForSeconds(120);

        }
        else if (_indexSubWeapon == 4)
        {
            yield return new WaitForSeconds(120);

        }
        // The button shown again is looked up from the current index, not the captured one.
        objButtons_SubWeapon[model.indexSubWeapon].SetActive(true);
    }

}
