/*
 * Sets up and drives an enemy unit. During Awake it scales health, heal power and damage by level,
 * sets knockback and stun values per unit type, and queues per-type start actions into addStart;
 * AddStart later applies level-0 upgrade scaling and then runs that queue. Tree cutting is a chain
 * of Invoke calls: TreeCheck enters the cutTree state, then CutTree and CutTreeHit schedule each
 * other until CutTreeEnd returns to walking. The big truck type has a sleep and wake cycle, driven
 * by Invoke timers and the BigTruckMove coroutine, that toggles its smoke and sleep visuals by
 * layer. Parachute and ninja units get spawn coroutines that drop or fade them in before they
 * walk.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : NpcController {

    public audioTypes audioCutTree;

    /// <summary>
    /// Ground height a parachuting unit stops at. ParachuteSpawn sets it, and both ParachuteDrop
    /// and parachuteDeadAnim use it as their stop point.
    /// </summary>
    internal float thisGroundPosY;
    /// <summary>
    /// Ray length for TreeCheck and a margin for TreeInRange. AddStart sets it to attackRange minus
    /// 0.2, so an attackRange of 1.5 gives 1.3.
    /// </summary>
    internal float treeAttackRange;
    /// <summary>
    /// Actions queued in Awake and run once by AddStart. Several handlers are combined with +=, and
    /// it stays null when nothing was queued.
    /// </summary>
    internal Procedure addStart;
    private RaycastHit treeHitInfo;
    private Transform truckSmokeMesh;
    /// <summary>
    /// Starts true, so the first BigTruckWakeUp clears it and hides the sleep visuals.
    /// </summary>
    internal bool bigTruckSleep = true;
    /// <summary>
    /// Damage after all Awake scaling. Outside level 0, AddStart copies it back into damage.
    /// </summary>
    private float baseDamage;

	public Transform bigTruckSleepCover;
    public Transform bigTruckSleepEffect;
    /// <summary>
    /// Cached in Awake only for the big truck type, which the sleep show and hide methods rely on.
    /// </summary>
    private Animation bigTruckSleepEffectAnim;

    public Transform bigTruckBroken1;
    public Transform bigTruckBroken2;

    public Transform truckSmoke;
    private Animation truckSmokeAnim;

    public Animator truckExplotion1;
    public Transform truckExplotion2;

    public void Awake() {
        ownAwake();
    }

    void ownAwake() {
        if(enemyController == null) {
            enemyController = this;
        }

        targetLayer = 0x10400;

        // Base setup runs first; the level bands below multiply whatever it leaves in health,
        // healPower and damage.
        DefaultAwake();
        // Each band multiplies and rounds to the nearest int. For example, on level 2, health 100
        // becomes 60 and damage 10 becomes 8. Levels that match no band, such as 10, 11, 13 to 29
        // or above 66, keep their base values.
        if (GameManager.level == 0) {
            health = Mathf.RoundToInt(health * 1.2f);
            healPower = Mathf.RoundToInt(healPower * 1.2f);
            damage = Mathf.RoundToInt(damage * 1.15f);
        } else if (GameManager.level == 1) {
            // On tutorial step 0, damage is multiplied by 0, so these enemies deal no damage.
            if (DataManager.tutorialLevel == 0) {
                health = Mathf.RoundToInt(health * 0.25f);
                damage = Mathf.RoundToInt(damage * 0f);
            } else {
                health = Mathf.RoundToInt(health * 0.5f);
                damage = Mathf.RoundToInt(damage * 0.6f);
            }
        } else if (GameManager.level == 2) {
            health = Mathf.RoundToInt(health * 0.6f);
            damage = Mathf.RoundToInt(damage * 0.8f);
        } else if (GameManager.level == 3 || GameManager.level == 6) {
            health = Mathf.RoundToInt(health * 0.7f);
            damage = Mathf.RoundToInt(damage * 0.8f);
        } else if (GameManager.level == 4 || GameManager.level == 7 || GameManager.level == 8) {
            health = Mathf.RoundToInt(health * 0.7f);
            damage = Mathf.RoundToInt(damage * 0.8f);
        } else if (GameManager.level == 5 || GameManager.level == 9 || GameManager.level == 12) {
            health = Mathf.RoundToInt(health * 0.8f);
            damage = Mathf.RoundToInt(damage * 0.9f);
        } else if (GameManager.level >= 30 && GameManager.level < 35) {
            health = Mathf.RoundToInt(health * 1.05f);
            healPower = Mathf.RoundToInt(healPower * 1.05f);
            damage = Mathf.RoundToInt(damage * 1.05f);
        } else if (GameManager.level >= 35 && GameManager.level < 40) {
            health = Mathf.RoundToInt(health * 1.15f);
            healPower = Mathf.RoundToInt(healPower * 1.15f);
            damage = Mathf.RoundToInt(damage * 1.15f);
        } else if (GameManager.level >= 40 && GameManager.level < 45) {
            health = Mathf.RoundToInt(health * 1.2f);
            healPower = Mathf.RoundToInt(healPower * 1.2f);
            damage = Mathf.RoundToInt(damage * 1.15f);
        } else if (GameManager.level >= 45 && GameManager.level < 50) {
            health = Mathf.RoundToInt(health * 1.25f);
            healPower = Mathf.RoundToInt(healPower * 1.25f);
            damage = Mathf.RoundToInt(damage * 1.2f);
        } else if (GameManager.level >= 50 && GameManager.level <= 66) {
            health = Mathf.RoundToInt(health * 1.3f);
            healPower = Mathf.RoundToInt(healPower * 1.3f);
            damage = Mathf.RoundToInt(damage * 1.25f);
        }

        // These fixed combat values replace the inherited ones for the listed unit types.
        if(objectType == objectTypes.jackAxeHelmet) {
            stunUnlock = 0;
            knockBackPowerBase = 20;
            knockBackChance = 30;
        }

        if (objectType == objectTypes.jackRifle || objectType == objectTypes.jackGun) {
            stunUnlock = 1;
            knockBackPowerBase = 0;
            knockBackChance = 30;
        }

        if (objectType == objectTypes.jackBigAxe) {
            stunUnlock = 2;
            knockBackPowerBase = 25;
            knockBackChance = 60;
        }
        if(objectType == objectTypes.jackTruck || objectType == objectTypes.jackBigTruck) {
            knockImmune = true;
        }
        // The big truck registers itself with GameManager and reparents its effect objects under
        // thisHead so they move with it.
        if (objectType == objectTypes.jackBigTruck) {
            GameManager.instance.bigTruck = this;
            truckSmokeAnim = truckSmoke.GetComponent<Animation>();
            truckSmokeAnim["idle"].speed = 1.1f;

            truckSmoke.parent.SetParent(thisHead);
            bigTruckSleepEffect.parent.SetParent(thisHead);
            bigTruckSleepCover.parent.SetParent(thisHead);
            bigTruckBroken1.SetParent(thisHead);
            bigTruckBroken2.SetParent(thisHead);
            truckExplotion1.transform.parent.SetParent(thisHead);
            truckExplotion2.parent.SetParent(thisHead);

            // The broken variants start on layer 1, the same layer the Hide methods below use.
            GameManager.SetLayer(bigTruckBroken1, 1);
            GameManager.SetLayer(bigTruckBroken2, 1);

            bigTruckSleepEffectAnim = bigTruckSleepEffect.GetComponent<Animation>();

            // Outside level 66 the truck is a stationary base. These assignments come after the
            // level scaling, so they replace it for damage and health. On level 10, damage is
            // 5+5=10 and attackSpeed is 5-0.5=4.5; from level 40 on, attackSpeed is clamped to 3.
            if(GameManager.level != 66) {
                baseMode = true;
                movable = false;
                knockBackPowerBase = 30;
                knockBackChance = 100;
                stunUnlock = 2;
                damage = 5+Mathf.RoundToInt(GameManager.level * 0.5f);
                attackSpeed = Mathf.Clamp(5f - GameManager.level * 0.05f, 3, 5);
                speed = 0.7f;
                health = LevelData.GetBaseHP(GameManager.level);

                GameManager.PreSampleAnimation(bigTruckSleepEffectAnim);
                BigTruckSmokeHide();
                GameManager.SetLayer(bigTruckSleepCover, 0);
            }
            else {
                stunUnlock = 2;
                knockBackPowerBase = 20;
                knockBackChance = 30;
                GameManager.PreSampleAnimation(truckSmokeAnim);
                addStart += BigTruckSleepHide;
                addStart += BigTruckSmokeShow;
            }
        }
        // Captured after every scaling step and truck override, so AddStart can restore damage
        // from it; maxHealth is fixed at the same point.
        baseDamage = damage;
        maxHealth = health;
        thisShadow.localScale = new Vector3(thisShadow.localScale.x, thisShadow.localScale.y + 0.1f, thisShadow.localScale.z);
        // Trucks never grunt. Other units with a grunt sound repeat JackGrunt every 8 seconds once
        // started, and it only plays while walking.
        if(objectType != objectTypes.jackTruck && objectType != objectTypes.jackBigTruck && audioGrunt != 0) {
            addStart += () => { InvokeRepeating("JackGrunt", 0.01f, 8f); };
        }
        // At most one spawn action is queued: parachute, ninja, or a plain walk for units whose
        // baseMode is false. Base-mode trucks get none and stay put.
        if (objectType == objectTypes.jackParachute) {
            addStart += ParachuteSpawn;
        } else if (objectType == objectTypes.jackNinja) {
            addStart += NinjaSpawn;
            snareUnlock = 2;
        }
        else if(baseMode == false) {
            addStart += () => { NewActionState(actionStates.walk); };
        }
        // Ranged units, medics and the boss also start the BehindTruckCheck loop.
        if (attackType == attackTypes.ranged || objectType == objectTypes.jackMedic || objectType == objectTypes.jackBoss) {
            addStart += () => { StartCoroutine(BehindTruckCheck()); };
        }
    }
    
    /// <summary>
    /// Called after Awake. On level 0, health and damage grow with the average upgrade level, by 4%
    /// and 3% per level, capped at 1.5x and 1.4x. An average of 10 gives 1.4x health and 1.3x
    /// damage, and an average of 20 hits both caps.
    /// </summary>
    internal void AddStart() {
        if(GameManager.level == 0) {
            health = Mathf.RoundToInt((health) * Mathf.Clamp(1f + GameManager.instance.averageUpgradeLevel * 0.04f,1f, 1.5f));
            maxHealth = health;
            baseDamage = Mathf.RoundToInt((damage) * Mathf.Clamp(1f + GameManager.instance.averageUpgradeLevel * 0.03f, 1f, 1.4f));
        }
        // Outside level 0 this restores the value captured in Awake.
        damage = baseDamage;
        treeAttackRange = attackRange - 0.2f;
        if (GameManager.instance.gameScene == gameScenes.level) {
            AudioManager.instance.PlayCollection(audioStart, thisTransform.position, true);
        }
        // Queued start actions run last, after the stats and treeAttackRange are final.
        if(addStart != null) {
            addStart();
        }
    }

    /// <summary>
    /// Repeats once per second while the game is running, and ends when the state changes. After
    /// spawning finishes, a unit whose collider's left edge is past one unit inside the right
    /// camera border is forced to walk; with rightBorder 20, a left edge of 19.5 triggers it.
    /// Before spawning finishes, forceWalk keeps its value.
    /// </summary>
    IEnumerator BehindTruckCheck() {
        while(GameManager.instance.gameState == gameStates.running) {
            if (GameManager.instance.spawnFinished) {
                if (thisCollider.bounds.min.x > CameraController.instance.rightBorder - 1) {
                    forceWalk = true;
                    NewActionState(actionStates.walk);
                }
                else {
                    forceWalk = false;
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Does nothing while the unit is knocked back or stunned. The ray starts half a unit right of
    /// the collider's left edge at height 0.5 and runs treeAttackRange along moveDirection. A hit
    /// on a tree with health left switches to cutTree. Losing the ray while cutting returns the
    /// unit to walk, or to idle if it cannot move.
    /// </summary>
    public void TreeCheck() {
        if (gettingKnocked == true || stunned == true) {
            return;
        }
        if (Physics.Raycast(new Vector2(thisCollider.bounds.min.x + 0.5f, 0.5f), moveDirection, out treeHitInfo, treeAttackRange, 0x40000)) {
            if (treeHitInfo.transform != null && actionState != actionStates.cutTree) {
                treeController = GameManager.instance.treeControllerTable[treeHitInfo.transform];
                if (treeController != null && treeController.health > 0) {
                    NewActionState(actionStates.cutTree);
                } else if (actionState == actionStates.cutTree) {
                    treeController = null;
                    if (movable) {
                        NewActionState(actionStates.walk);
                    } else {
                        NewActionState(actionStates.idle);
                    }
                }
            }
        } else if (actionState == actionStates.cutTree) {
            treeController = null;
            if (movable) {
                NewActionState(actionStates.walk);
            } else {
                NewActionState(actionStates.idle);
            }
        }
    }

    /// <summary>
    /// Cancels pending sleep timers, keeps AttackCheck repeating every 0.1 seconds after a 1 second
    /// delay, and clears the sleep state. A stationary truck then schedules BigTruckSleep 5 seconds
    /// out, so each wake-up pushes sleep back. Smoke, the start sound and the engine loop restart
    /// only when the smoke sits on layer 1, which stops them replaying on every call.
    /// </summary>
    public void BigTruckWakeUp() {
        if (IsInvoking("BigTruckSleep")) { CancelInvoke("BigTruckSleep"); }
	    if (IsInvoking("BigTruckSleepEnd")) { CancelInvoke("BigTruckSleepEnd"); }
	    if (!npcController.IsInvoking("AttackCheck")){ npcController.InvokeRepeating("AttackCheck", 1.0f, 0.1f);}
		if (bigTruckSleep == true) {
			bigTruckSleep = false;
			BigTruckSleepHide();
            if (movable == false) {
                NewActionState(actionStates.idle);
            }
		}

        if(movable == false) { Invoke("BigTruckSleep", 5.0f); } //setsleep
        if (movable == true || targetController != null){
            if (truckSmoke.gameObject.layer == 1) { 
                BigTruckSmokeShow();
                AudioManager.instance.PlayCollection(audioStart, thisTransform.position, true);
                thisAudioLoop.Play();
            }
        }
    }

    /// <summary>
    /// Only a stationary, awake truck goes to sleep. It idles, stops the AttackCheck and TreeCheck
    /// repeats, hides its smoke, and one second later BigTruckSleepEnd shows the sleep visuals.
    /// </summary>
    public void BigTruckSleep() {
		if (bigTruckSleep == false && movable == false) {
			bigTruckSleep = true;
            NewActionState(actionStates.idle);
			npcController.CancelInvoke("AttackCheck");
            npcController.CancelInvoke("TreeCheck");
			BigTruckSmokeHide();
            Invoke("BigTruckSleepEnd", 1);
		}
	}

    /// <summary>
    /// Rechecks both flags because movable or bigTruckSleep may have changed during the one second
    /// delay. It also restarts the AttackCheck repeat that BigTruckSleep cancelled.
    /// </summary>
    public void BigTruckSleepEnd() {
        if (bigTruckSleep == true && movable == false) {
            thisAnimation.Stop();
            BigTruckSleepShow();
            thisAudioLoop.Stop();
            if (!npcController.IsInvoking("AttackCheck")){ npcController.InvokeRepeating("AttackCheck", 1.0f, 0.1f);}
        }
    }

    /// <summary>
    /// Visuals are toggled by moving them between layers 0 and 1 and starting or stopping their
    /// animation. BigTruckWakeUp reads the smoke's layer to tell whether the smoke is showing.
    /// </summary>
    internal void BigTruckSmokeShow() {
		GameManager.SetLayer(truckSmoke, 0);
		truckSmokeAnim.Play();
	}
    internal void BigTruckSmokeHide() {
		GameManager.SetLayer(truckSmoke, 1);
		truckSmokeAnim.Stop();
	}
    internal void BigTruckSleepShow() {
        GameManager.SetLayer(bigTruckSleepCover, 0);
        GameManager.SetLayer(bigTruckSleepEffect, 0);
        bigTruckSleepEffectAnim.Play();
    }
    internal void BigTruckSleepHide() {
        GameManager.SetLayer(bigTruckSleepCover, 1);
        GameManager.SetLayer(bigTruckSleepEffect, 1);
        bigTruckSleepEffectAnim.Stop();
    }

    /// <summary>
    /// Acts only above level 0. A stationary truck is made movable and woken with attack interval
    /// 3. After one second, if spawning is unfinished, it rolls on, checked every 0.1 seconds,
    /// until spawning finishes, its x drops to levelWidth plus bigTruckOffset, it dies or cheers,
    /// or the game stops. If spawning is still unfinished and the truck is alive, it becomes
    /// stationary again, restores attackSpeed and sleeps.
    /// </summary>
    internal IEnumerator BigTruckMove() {
        if (GameManager.level > 0) {
            if (movable == false) {
                movable = true;
                BigTruckWakeUp();
                currentAttackSpeed = 3;
                yield return new WaitForSeconds(1);
                if (GameManager.instance.spawnFinished == false) {
                    GameManager.instance.TruckMessage(false);
                    while (GameManager.instance.spawnFinished == false && thisTransform.position.x > GameManager.instance.levelWidth + GameManager.instance.bigTruckOffset && actionState != actionStates.dead && actionState != actionStates.cheer && GameManager.instance.gameState == gameStates.running) {
                        yield return new WaitForSeconds(0.1f);
                    }
                    if (GameManager.instance.spawnFinished == false && actionState != actionStates.dead && actionState != actionStates.cheer) {
                        movable = false;
                        currentAttackSpeed = attackSpeed;
                        BigTruckSleep();
                    }
                } else {
                    GameManager.instance.TruckMessage(true);
                }
            }
            // Once spawning is done, the truck stays movable with stunUnlock 0 and knockBackChance
            // 30; this also applies on calls made while it is already moving.
            if (GameManager.instance.spawnFinished == true) {
                GameManager.instance.TruckMessage(true);
                stunUnlock = 0;
                knockBackChance = 30;
            }
        }
    }

    /// <summary>
    /// Hides the smoke and sleep effects, then puts the body, shadow, sleep cover and both
    /// explosions on layer 0 and plays the explosion from its start. The victory coroutine is
    /// hosted on GuiManager, so it runs independently of this truck's object.
    /// </summary>
    internal void BigTruckDead() {
        BigTruckSmokeHide();
        BigTruckSleepHide();
        GameManager.SetLayer(thisMeshRenderer.transform, 0);
        GameManager.SetLayer(thisShadow, 0);
        GameManager.SetLayer(bigTruckSleepCover, 0);
        AudioManager.instance.PlayCollection(audioTypes.explosion, thisTransform.position, true);
        truckExplotion1.gameObject.layer = 0;
        truckExplotion2.gameObject.layer = 0;
        truckExplotion1.Play("Explotion", 0, 0);
        GuiManager.instance.StartCoroutine(GuiManager.instance.VictoryUI());
    }

    /// <summary>
    /// One swing of the cut loop. It proceeds only while still in cutTree, not knocked back or
    /// stunned, with the tree alive and in range. A timber sound plays when three hits could fell a
    /// non-home tree, such as damage 10 against tree health 30 or less. Random.Range(0,100) &gt; 50
    /// holds for 49 of 100 values, choosing the second clip when it exists. CutTreeHit follows
    /// after attackTime; otherwise CutTreeEnd runs after 0.2 seconds.
    /// </summary>
    public void CutTree() {
		if (actionState == actionStates.cutTree && gettingKnocked == false && stunned == false && treeController != null && treeController.health > 0 && TreeInRange(treeController)) {
			if (treeController.health <= currentDamage * 3 && treeController.thisTransform.tag != "homeTree") {
				AudioManager.instance.PlayCollection(audioTypes.jackTimber, thisTransform.position, true);
			}
            if (clipCutTree2 != null && UnityEngine.Random.Range(0, 100) > 50) {
                cutTreeAnimation = clipCutTree2;
            } else {
                cutTreeAnimation = clipCutTree1;
            }
            if (audioGrunt != 0) {
                // The big truck always grunts here when it has a grunt sound; other units grunt
                // about half the time.
                if (UnityEngine.Random.Range(0, 100) > 50 || objectType == objectTypes.jackBigTruck) {
                    AudioManager.instance.PlayCollection(audioGrunt, thisTransform.position, true);
                }
            }
			thisAnimation.CrossFade(cutTreeAnimation, 0.1f);
            if (thisMeshRenderer.isVisible && dmgEffects != null){DmgEffectsTreePosition(treeController.trunkCollider);}

			Invoke("CutTreeHit", attackTime);
		} else {
			Invoke("CutTreeEnd", 0.2f);
		}
	}

	/// <summary>
	/// True when the trunk's right edge lies beyond the collider's left edge plus 0.4 minus
	/// treeAttackRange. With a left edge of 10 and a range of 1.3, the trunk's max x must exceed
	/// 9.1.
	/// </summary>
	private bool TreeInRange(TreeController tree) {
        if (tree.trunkCollider.bounds.max.x > thisCollider.bounds.min.x + 0.4f - treeAttackRange) {
            return true;
        } else {
            return false;
        }
	}

    /// <summary>
    /// Melee units damage the tree directly, while ranged units spawn a bullet above the collider
    /// and shoot it. CutTree is then scheduled after 0.5 plus currentAttackSpeed plus up to 0.3
    /// seconds of jitter, for example 0.5+3+0.1=3.6. If the tree is gone or the state has changed,
    /// dmgEffects moves to layer 1 and CutTreeEnd follows.
    /// </summary>
    public void CutTreeHit() {
		if (actionState == actionStates.cutTree && treeController != null && treeController.health > 0) {
			AudioManager.instance.PlayCollection(audioCutTree, thisTransform.position, true);
			switch (attackType) {
			case attackTypes.melee:
                treeController.TakeDamage(enemyController);
				break;
			case attackTypes.ranged:
				bullet = GameManager.instance.AddObject((int)objectKinds.bullet, (int)bulletType, new Vector2(thisCollider.bounds.center.x + bulletXOffset, thisCollider.bounds.max.y + bulletYOffset));
				GameManager.instance.bulletControllerTable [bullet].Shoot (enemyController);
				break;
			}
			Invoke("CutTree", 0.5f + currentAttackSpeed + UnityEngine.Random.Range(0f, 0.3f));
		} else {
            if (dmgEffects != null) {
                dmgEffects.gameObject.layer = 1;
            }
			Invoke("CutTreeEnd", 0.2f);
		}
	}
	/// <summary>
	/// Returns to walk only if the unit is still cutting, so any other state set during the 0.2
	/// second delay is kept.
	/// </summary>
	public void CutTreeEnd() {
		if (actionState == actionStates.cutTree) {
			NewActionState (actionStates.walk);
		}
	}
	/// <summary>
	/// Each step of the cut loop schedules the next, so cancelling all three ends the chain at any
	/// point.
	/// </summary>
	internal void CutTreeStop() {
		CancelInvoke ("CutTree");
		CancelInvoke ("CutTreeHit");
		CancelInvoke ("CutTreeEnd");
	}
    /// <summary>
    /// Places the damage effects 0.1 left of the trunk's right edge, shifted by thisOffset times
    /// 0.08; y and z are kept.
    /// </summary>
    internal void DmgEffectsTreePosition(BoxCollider treeCollider) {
        dmgEffects.position = new Vector3(treeCollider.bounds.max.x - 0.1f + thisOffset * 0.08f, dmgEffects.position.y, dmgEffects.position.z);
    }

    public void JackGrunt() {
        if (actionState == actionStates.walk) {
            AudioManager.instance.PlayCollection(audioGrunt, thisTransform.position, true);
        }
    }

    /// <summary>
    /// The ground height is half the collider height, minus 0.34, minus thisOffset times 0.09.
    /// Notification runs one second later.
    /// </summary>
    private void ParachuteSpawn() {
        actionState = actionStates.parachute;
        nextActionState = actionStates.none;
        thisAnimation.Play("parachute");
        thisGroundPosY = thisCollider.bounds.size.y * 0.5f - 0.34f - thisOffset * 0.09f;
        StartCoroutine("ParachuteDrop");
        Invoke("Notification", 1f);
    }
    /// <summary>
    /// Falls 1.3 units per second each frame, then snaps to ground height to remove any overshoot.
    /// After the landing clip's length, the unit walks if the game is running, or cheers if the
    /// game finished without a last-level victory.
    /// </summary>
    public IEnumerator ParachuteDrop() {
        while(thisTransform.position.y > thisGroundPosY) {
            thisTransform.Translate(0, -1.3f * Time.deltaTime, 0);
            yield return null;
        }
        thisTransform.position = new Vector3(thisTransform.position.x, thisGroundPosY, thisTransform.position.z);
        thisAnimation.CrossFade("parachuteLand", 0.2f);
        actionState = actionStates.none;
        yield return new WaitForSeconds(thisAnimation["parachuteLand"].length);
        if (GameManager.instance.gameState == gameStates.running) {
            NewActionState(actionStates.walk);
        } else if (GameManager.instance.gameState == gameStates.finished && DataManager.lastLevelVictory == false) {
            NewActionState(actionStates.cheer);
        }
    }
    /// <summary>
    /// Stopping by name works because ParachuteDrop was started with the string overload. The dead
    /// body then falls at 4 units per second.
    /// </summary>
    internal void parachuteDead() {
        StopCoroutine("ParachuteDrop");
        actionState = actionStates.dead;
        thisAnimation.Stop();
        AudioManager.instance.PlayCollection(audioDead, thisTransform.position, true); 
        thisAnimation.CrossFade("parachuteDead", 0.2f);
        StartCoroutine(parachuteDeadAnim());
    }
    IEnumerator parachuteDeadAnim() {
        while (thisTransform.position.y > thisGroundPosY) {
            thisTransform.Translate(0, -4 * Time.deltaTime, 0);
            yield return null;
        }
        thisTransform.position = new Vector3(thisTransform.position.x, thisGroundPosY, thisTransform.position.z);
        actionState = actionStates.none;
        NewActionState(actionStates.dead);
    }

    /// <summary>
    /// Only units off screen notify. The left or right tooltip timer is set to 100 with this
    /// renderer, depending on the unit's side of the player; a unit at the player's exact x sets
    /// neither.
    /// </summary>
    public void Notification () {
        if (thisMeshRenderer.isVisible == false) {
            if (thisTransform.position.x > PlayerController.instance.thisTransform.position.x) {
                GameManager.instance.tooltipNotifRightTimer = 100;
                GameManager.instance.tooltipNotifRightRenderer = thisMeshRenderer;
            } else if (thisTransform.position.x < PlayerController.instance.thisTransform.position.x) {
                GameManager.instance.tooltipNotifLeftTimer = 100;
                GameManager.instance.tooltipNotifLeftRenderer = thisMeshRenderer;
            }
        }
    }
    /// <summary>
    /// The unit sits on layer 0 with no action state while the spawn animation plays.
    /// </summary>
    private void NinjaSpawn() {
        thisTransform.gameObject.layer = 0;
        actionState = actionStates.none;
        nextActionState = actionStates.none;
        thisAnimation.Play("spawn");
        StartCoroutine(NinjaSpawnAnim());
    }
    /// <summary>
    /// Raises _Fade by 0.07 every 0.04 seconds, so fifteen steps reach 1.05 in about 0.6 seconds.
    /// It then swaps in the shared unit material, moves to layer 13 and starts walking.
    /// </summary>
    IEnumerator NinjaSpawnAnim() {
        NpcFadeMaterial(false);
        currentFade = 0;
        while (currentFade < 1) {
            currentFade += 0.07f;
            thisMeshRenderer.sharedMaterial.SetFloat("_Fade", currentFade);
            yield return new WaitForSeconds(0.04f);
        }
        thisMeshRenderer.sharedMaterial = PrefabManager.instance.unitMaterial;
        thisTransform.gameObject.layer = 13;
        NewActionState(actionStates.walk);
    }
}
