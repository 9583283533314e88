/*
 * Drives a melee NPC through a NavMeshAgent, a CharacterController and an Animator, and serves
 * both "Enemy" and "Friend" tagged bodies, with the tag deciding which search coroutines run. Each
 * physics step FixedUpdate applies gravity by hand and, unless the body is dead, picks a target
 * among the Player-tagged object, the nearest Friend or a Dummy. It steers toward that target and
 * calls UpdateAttack, which rolls for attack triggers or a short sidestep. Animation events such
 * as LBoxOn/LBoxOff, SBoxOn/SBoxOff and AttackDelay switch the weapon and shield colliders and
 * clear the flags an attack set. Hits arrive through OnTriggerEnter, OnParticleCollision or the
 * public EnemyHit2, and each is latched by damageOnce until DamageDelay or DamageOff clears it.
 * Timed resets go through Invoke and StartCoroutine with method names as strings, so renaming
 * those methods silently stops them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Most state lives in bool flags shared by FixedUpdate, the coroutines, Invoke callbacks and
/// animation events; all of them run on Unity's main thread, one after another.
/// </summary>
public class EnemyA2 : MonoBehaviour
{
	[SerializeField] private float walkSpeed = 1f;
	[SerializeField] private float walkStepLength = 1.5f;
	[SerializeField] private float runSpeed = 3f;
	[SerializeField] private float runStepLength = 1.2f;
	[SerializeField] private float sprintSpeed = 5f;
	[SerializeField] private float sprintStepLength = 1f;
	[SerializeField] private float stepInterval = 5f;
	[SerializeField] private float rotateSpeed = 5f;
	[SerializeField] private bool canCrouch = true;
	[SerializeField] private float crouchSpeed = 1.5f;
	[SerializeField] private float crouchStepLength = 2f;
	[SerializeField] private float changePositionDelay = 3f;
	/// <summary>
	/// UpdateFollow copies this into navMeshAgent.stoppingDistance on every follow step, so a value
	/// set on the agent in the inspector does not last.
	/// </summary>
	[SerializeField] private float stoppingFollowDistance = 3f;
	/// <summary>
	/// UpdateFollow picks the agent speed by distance band: up to 5 uses walkSpeed, up to 7
	/// runSpeed, up to 11 sprintSpeed. Example: a target 6 away gives runSpeed 3; beyond 11 the
	/// speed keeps whatever was set last.
	/// </summary>
	[SerializeField] private float followWalkDistance = 5f;
	[SerializeField] private float followRunDistance = 7f;
	[SerializeField] private float followSprintDistance = 11f;

	/// <summary>
	/// FixedUpdate sets these to 3 and 0 on each step it reaches the end of target selection, so
	/// inspector values hold only until the first such step.
	/// </summary>
	[SerializeField] private float maxShoothingDistance = 10f;
	[SerializeField] private float minShoothingDistance = 3f;
	/// <summary>
	/// Subtracted from mov.y on every airborne FixedUpdate; chara.Move then scales the whole vector
	/// by Time.deltaTime.
	/// </summary>
	private float gravity = 50f;

	private NavMeshAgent navMeshAgent;
	private AudioSource audioSource;
	private Animator anim;
	private Transform enemyTarget;
	/// <summary>
	/// The current target object, not only the player: it can hold the Player-tagged object, a
	/// Friend or an Enemy, depending on this body's tag and the last search.
	/// </summary>
	private GameObject player;
	private float attackPoint = 10f;
	private bool fireOK;
	private float distance;
	private Transform currentTarget;
	private bool shieldOK;
	private bool backMove;
	private GameObject gameManager;
	private GameManager2 manager;
	private float damageTime;
	private Rigidbody rigid;
	/// <summary>
	/// Read by EnemyHit2 on a hit: 1 starts the poison halo, 2 the electric stun, 3 the flame; any
	/// other value adds no status.
	/// </summary>
	private int specialEffect;
	private bool poisionEffect;
	private bool electricEffect;
	private GameObject haloPoint;
	private GameObject electPoint;
	private bool effectON;
	private GameObject firePoint;
	/// <summary>
	/// Public so other code can read it; while true, OnCollisionEnter passes the flame to any Enemy
	/// this body touches.
	/// </summary>
	public bool flameEffect;

	public GameObject tresure;
	public GameObject fireEffect;
	public AudioClip walkSound;
	public AudioClip swordSwingSound;
	public AudioClip blockSound;
	public AudioClip kickSound;
	public GameObject smokeEffect;
	public AudioClip footSound;
	public GameObject bladeEffect;
	public AudioClip dodgeSound;
	public GameObject damageNumber1;
	public GameObject damageNumber2;
	public GameObject trailColliderE;
	public AudioClip blockSound2;

	private bool marking;
	private GameObject swordSource;
	private float playerAP;
	private float playerDP;
	private float maxHP;
	/// <summary>
	/// One-hit latch: set by each hit path so one swing registers once, cleared again by
	/// DamageDelay or DamageOff.
	/// </summary>
	private bool damageOnce;
	private GameObject sword;
	private GameObject shield;
	private BoxCollider swordB;
	private GameObject sword2;
	private BoxCollider swordB2;
	private BoxCollider shieldB;
	private bool deathOnce;
	private bool gameBegin;
	private bool deathOK;
	private Vector3 bloodPos;
	private bool walkOK;
	private bool breakOn;
	private bool dodgeOK;
	private float nearDis;
	/// <summary>
	/// Scratch values for the nearest-object loops in SearchEnemy3 and SearchEnemy4; each loop runs
	/// to its end before yielding, so the two never interleave on these fields.
	/// </summary>
	private float tmpDis;
	private Transform aimTarget;
	private GameObject objA;
	private Vector3 mov;
	private float attackPoint2;
	private bool gameOver;
	private Transform aimTarget2;
	private Transform enemyTarget2;
	/// <summary>
	/// Sidestep state: UpdateAttack sets a flag and its destination, FixedUpdate drives the agent
	/// there, and RightEnd/LeftEnd clear the flag.
	/// </summary>
	private bool rightWalk;
	private bool leftWalk;
	private Vector3 rightPos;
	private Vector3 leftPos;
	private bool foward;
	private CharacterController chara;
	private bool attackOK;
	private bool dodgeLOK;
	private bool dodgeROK;
	/// <summary>
	/// Once true, every update path sets the Death trigger on each step and the sword colliders are
	/// forced off.
	/// </summary>
	private bool killOnce;
	private GameObject actor;
	/// <summary>
	/// Distance to the Player-tagged object, not to the current target; UpdateAttack gates on it
	/// even when a Friend is the target. It keeps its last value when no Player exists.
	/// </summary>
	private float playerDistance;
	/// <summary>
	/// Nearest Friend found by SearchEnemy4; FixedUpdate may switch to it as the target.
	/// </summary>
	private GameObject friend;
	private float friendDistance;
	private Transform friendTransform;
	/// <summary>
	/// Recomputed on every FixedUpdate as attackPoint2 minus playerDP, with 5 used whenever that
	/// result is zero or below.
	/// </summary>
	private float realDamage;
	private GameObject master;

	public float walkDistance = 15f;               // Distance between enemy and random walk target position.
	public float waitTime = 1.5f;             // Time for wait between two actions.
	private float enemyAttackPoint;
	private float enemyDP;
	private bool enemyS;
	private float goblinDP;
	private float goblinAP;
	private bool firstAttack;
	private GameObject pos1;
	private GameObject pos2;
	private GameObject pos3;
	private GameObject pos4;
	private float friendAP;
	private float friendDP;
	private bool shieldState;
	private bool inEffect;
	private GameObject[] dummyPoint;
	/// <summary>
	/// Random-walk state: SetNextTarget fills targetPosition, and movingToTarget blocks a new
	/// wander until arrival or until Target runs 10 s later.
	/// </summary>
	private Vector3 targetPosition;
	private bool isWaiting;
	private float waitTimer;
	private bool movingToTarget;

	/// <summary>
	/// Caches components, then uses the exact clone name to reach weapon and shield colliders
	/// through fixed bone paths. The colliders start disabled and only animation events turn them
	/// on.
	/// </summary>
	protected virtual void Start()
	{
		// Physics.IgnoreCollision stops contacts between these two CharacterControllers, so the
		// player and this body do not push against each other.
		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
		if (playerObj != null)
		{
			CharacterController playerCollider = playerObj.GetComponent <CharacterController>();
			CharacterController enemyCollider = GetComponent <CharacterController>();

			if (playerCollider != null && enemyCollider != null)
			{
				Physics.IgnoreCollision(enemyCollider, playerCollider);
			}
		}


		dummyPoint = GameObject.FindGameObjectsWithTag("Dummy1");
		rigid = GetComponent <Rigidbody>();
		chara = GetComponent <CharacterController>();
		// Needs an object named GameManager2 in the scene; if Find returns null, the GetComponent
		// call throws.
		gameManager = GameObject.Find("GameManager2");
		manager = gameManager.GetComponent <GameManager2>();
		anim = GetComponent<Animator>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		audioSource = GetComponent<AudioSource>();

		// Each transform.Find path must match the rig hierarchy exactly; a missing segment makes
		// Find return null and .gameObject throw.
		if (this.gameObject.name == "BlackGod(Clone)")
		{
			sword = transform.Find("SKM_Robots/Bone_Hips/Bone_Spine_01/Bone_Chest/Bone_UpperArm_Left/Bone_LowerArm_Left/Bone_Hand_Left/Cube").gameObject;
			swordB = sword.GetComponent <BoxCollider>();
			swordB.enabled = false;
			sword2 = transform.Find("SKM_Robots/Bone_Hips/Bone_Spine_01/Bone_Chest/Bone_UpperArm_Right/Bone_LowerArm_Right/Bone_Hand_Right/Cube").gameObject;
			swordB2 = sword2.GetComponent <BoxCollider>();
			swordB2.enabled = false;
		}
		if (this.gameObject.name == "OrcEnemy(Clone)")
		{
			sword = transform.Find("ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/ORK_RightShoulder/ORK_RightArm/ORK_RightForeArm/ORK_RightHand/Sword/Sword").gameObject;
			swordB = sword.GetComponent <BoxCollider>();
			swordB.enabled = false;
			shield = transform.Find("ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/ORK_LeftShoulder/ORK_LeftArm/ORK_LeftForeArm/ORK_LeftHand/Shield").gameObject;
			shieldB = shield.GetComponent <BoxCollider>();
			shieldB.enabled = false;
			// P1 to P4 must exist as children of the weapon object for the same reason.
			pos1 = sword.transform.Find("P1").gameObject;
			pos2 = sword.transform.Find("P2").gameObject;
			pos3 = sword.transform.Find("P3").gameObject;
			pos4 = sword.transform.Find("P4").gameObject;
		}
		if (this.gameObject.name == "Juggernaut(Clone)")
		{
			sword = transform.Find("Juggernaut_Reference/Juggernaut_Hips/Juggernaut_Spine/Juggernaut_Spine1/Juggernaut_Spine2/Juggernaut_RightShoulder/Juggernaut_RightArm/Juggernaut_RightForeArm/Juggernaut_RightHand/transform1/Juggernaut_Club1/Juggernaut_Club2/Cube").gameObject;
			swordB = sword.GetComponent <BoxCollider>();
			swordB.enabled = false;
			pos1 = sword.transform.Find("P1").gameObject;
			pos2 = sword.transform.Find("P2").gameObject;
			pos3 = sword.transform.Find("P3").gameObject;
			pos4 = sword.transform.Find("P4").gameObject;
		}
	}

	/// <summary>
	/// marking is set through MarkOn/MarkOff, read back through MarkingEnemy or MarkingReturn, and
	/// cleared again by OnDisable.
	/// </summary>
	public void MarkOn()
	{
		marking = true;
	}

	public void MarkOff()
	{
		marking = false;
	}

	public bool MarkingEnemy()
	{
		return marking;
	}

	/// <summary>
	/// Goblin clones report goblinAP; every other body reports the value last passed to
	/// AttackPointSet.
	/// </summary>
	public float EnemyAP()
	{
		if (this.gameObject.name != "Goblin(Clone)")
			return enemyAttackPoint;
		else
			return goblinAP;
	}

	/// <summary>
	/// Picks a point exactly walkDistance away in a random direction on the ground plane, snaps it
	/// to the NavMesh within the same radius, and walks there. Example: walkDistance 15 and
	/// direction (0.6, 0.8) give an offset of (9, 0, 12). If sampling fails nothing changes, and
	/// movingToTarget stays true until Target clears it.
	/// </summary>
	private void SetNextTarget()
	{
		Vector2 randomDirection = Random.insideUnitCircle.normalized * walkDistance;
		Vector3 randomDestination = new Vector3(randomDirection.x, 0f, randomDirection.y);
		NavMeshHit hit;
		if (NavMesh.SamplePosition(transform.position + randomDestination, out hit, walkDistance, NavMesh.AllAreas))
		{
			targetPosition = hit.position;
			navMeshAgent.SetDestination(targetPosition);
			anim.SetBool("Walk", true);
		}
	}

	public void AttackPointSet(float at)
	{
		enemyAttackPoint = at;
	}

	public void DefesenPointSet(float de)
	{
		enemyDP = de;
	}

	/// <summary>
	/// Clears the mark so a disabled body is no longer reported as marked, and destroys
	/// swordSource.
	/// </summary>
	private void OnDisable()
	{
		marking = false;
		Destroy(swordSource);
	}

	public bool MarkingReturn()
	{
		return marking;
	}

	public float EnemyAPReturn()
	{
		return enemyAttackPoint;
	}

	public void AT1()
	{
	}

	public void AT2()
	{
	}

	public void AT3()
	{
	}

	public float PlayerAP()
	{
		return playerAP;
	}

	public float EnemyDP()
	{
		return enemyDP;
	}

	/// <summary>
	/// The whole decision loop per physics step: grounding and gravity, then, unless dead, arrival
	/// check, sidestep movement, target search and choice, attack rolls, and the stop on attack or
	/// block. UpdateAIStates runs at the end even after death.
	/// </summary>
	private void FixedUpdate()
	{
		// While airborne, the NavMeshAgent is turned off and gravity is added by hand. The agent
		// is re-enabled on landing so it does not snap the body back onto the mesh in mid-air.
		// mov.y grows by 50 each airborne step and is reset on landing.
		if (chara.isGrounded == false)
		{
			mov.y = mov.y - gravity;
			chara.Move(mov * Time.deltaTime);
			navMeshAgent.enabled = false;
		}
		if (chara.isGrounded == true)
		{
			// On the ground the Rigidbody is made kinematic without gravity, so physics does not
			// fight the agent's movement.
			rigid.useGravity = false;
			rigid.isKinematic = true;
			navMeshAgent.enabled = true;
			mov.y = 0;
		}

		master = GameObject.FindGameObjectWithTag("Player");

		// Example: attackPoint2 20 and playerDP 10 give 10; attackPoint2 8 gives -2, which becomes
		// 5.
		realDamage = attackPoint2 - playerDP;
		if (realDamage <= 0f)
		{
			realDamage = 5f;
		}
		if (killOnce == true)
		{
			swordB.enabled = false;
			if (sword2 != null)
			{
				swordB2.enabled = false;
			}
		}

		if (killOnce == true)
		{
			anim.SetTrigger("Death");
		}
		else if (!killOnce)
		{
			// pathPending is excluded because remainingDistance is not valid while a path is still
			// being computed.
			if (navMeshAgent.isOnNavMesh && movingToTarget && !navMeshAgent.pathPending && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
			{
				movingToTarget = false;
			}

			if (killOnce == true)
			{
				anim.SetTrigger("Death");
			}
			else if (!killOnce)
			{
				if (navMeshAgent.isOnNavMesh)
				{

					// A sidestep re-sends its destination on every step it stays active and
					// schedules one end Invoke. The RightEnd/LeftEnd call, 2 s in, ends it.
					if (rightWalk == true)
					{
						navMeshAgent.SetDestination(rightPos);
						anim.SetBool("Right", true);
						if (!IsInvoking("RightEnd")) Invoke("RightEnd", 2f);
					}
					if (leftWalk == true)
					{
						navMeshAgent.SetDestination(leftPos);
						anim.SetBool("Left", true);
						if (!IsInvoking("LeftEnd")) Invoke("LeftEnd", 2f);
					}
				}
			}
			// Target choice runs only while no sidestep is active, so a sidestep is never cut
			// short by a new destination.
			if (rightWalk == false)
			{
				if (leftWalk == false)
				{
					// Found again each step, so a respawned or replaced Player object is picked
					// up.
					actor = GameObject.FindGameObjectWithTag("Player");
					if (actor != null)
					{
						playerDistance = Vector3.Distance(actor.transform.position, transform.position);
					}


					// Enemies start SearchEnemy4 and SearchEnemy2 when any of the target fields is empty and no
					// Dummy target is held. This runs every physics step, so several coroutines
					// can be in flight at once; each one rerolls the target.
					if (enemyTarget == null && this.gameObject.tag == "Enemy" && enemyTarget2 == null || aimTarget == null && this.gameObject.tag == "Enemy" && enemyTarget2 == null || player == null && this.gameObject.tag == "Enemy" && enemyTarget2 == null)
					{

						StartCoroutine("SearchEnemy4");
						StartCoroutine("SearchEnemy2");
					}
					// The same test for Friend-tagged bodies, which only search for the nearest
					// Enemy.
					if (enemyTarget == null && this.gameObject.tag == "Friend" && enemyTarget2 == null || aimTarget == null && this.gameObject.tag == "Friend" && enemyTarget2 == null || player == null && this.gameObject.tag == "Friend" && enemyTarget2 == null)
					{
						StartCoroutine("SearchEnemy3");
					}
					if (player != null)
					{

						if (navMeshAgent.enabled)
						{
							if (this.gameObject.tag != "Friend")
							{
								if (navMeshAgent.isOnNavMesh)
								{
									// A target now tagged Enemy is dropped and a new one rolled,
									// so an Enemy-tagged body does not keep chasing its own side.
									if (player.tag == "Enemy")
									{
										player = null;
										aimTarget = null;
										enemyTarget = null;
										StartCoroutine("SearchEnemy2");
									}
									// The cases below run in order and a later match overwrites an
									// earlier one in the same step. Example: friend 10 away,
									// Player 8: case 1 picks the friend, case 3 (8 < 10, both
									// under 25) switches to the Player. With the Player at 15
									// instead, the last check (15 > 10) keeps the friend.
									if (friend != null)
									{

										friendTransform = friend.transform;
										friendDistance = Vector3.Distance(friend.transform.position, transform.position);

										if (friendDistance < 25f) //case 1
										{
											anim.SetBool("Walk", true);
											aimTarget2 = null;
											enemyTarget2 = null;
											player = friend;
											aimTarget = friendTransform;
											enemyTarget = aimTarget;
											navMeshAgent.SetDestination(enemyTarget.position);
											UpdateAttack();
										}

									}

									if (actor != null)
									{

										playerDistance = Vector3.Distance(actor.transform.position, transform.position);
										// A Player between 20 and 60 away is chased, unless the
										// friend check below then finds a nearer Friend within 25.
										if (playerDistance < 60f && playerDistance > 20f) //case 2 
										{
											anim.SetBool("Walk", true);
											aimTarget2 = null;
											enemyTarget2 = null;
											player = actor;
											aimTarget = player.transform;
											enemyTarget = aimTarget;
											navMeshAgent.SetDestination(enemyTarget.position);
											UpdateAttack();
										}

										if (friend != null)
										{
											if (playerDistance < friendDistance && playerDistance < 25f && friendDistance < 25f) // both access Enemy // case 3
											{
												anim.SetBool("Walk", true);
												aimTarget2 = null;
												enemyTarget2 = null;
												player = actor;
												aimTarget = player.transform;
												enemyTarget = aimTarget;
												navMeshAgent.SetDestination(enemyTarget.position);
												UpdateAttack();
											}
											if (playerDistance > friendDistance && friendDistance < 25f) //only Friend Access in Enemy
											{
												anim.SetBool("Walk", true);
												aimTarget2 = null;
												enemyTarget2 = null;
												player = friend;
												aimTarget = player.transform;
												enemyTarget = aimTarget;
												navMeshAgent.SetDestination(enemyTarget.position);
												UpdateAttack();
											}
										}
									}

									// Within 20 of the Player the walk animation stops and another
									// attack roll is made, so one step can call UpdateAttack more
									// than once.
									if (playerDistance <= 20f)
									{
										anim.SetBool("Walk", false);
										UpdateAttack();
									}
									if (playerDistance > 15f && player != null && !navMeshAgent.enabled && playerDistance < 60f)//case 4 
									{

										aimTarget = player.transform;
										enemyTarget = aimTarget;
										navMeshAgent.enabled = true;
										anim.SetBool("Walk", true);
										navMeshAgent.SetDestination(enemyTarget.position);
									}

									// Beyond 60 the body wanders: a new random destination at most
									// every 10 s, or sooner once the previous one is reached.
									if (movingToTarget == false && playerDistance >= 60f) //case 5 
									{
										if (navMeshAgent.isOnNavMesh)
										{
											if (movingToTarget == false)
											{
												movingToTarget = true;
												Invoke("Target", 10f);
												SetNextTarget();
											}
										}
									}
								}
							}
						}
					}
					maxShoothingDistance = 3f;
					minShoothingDistance = 0f;

					// Keeps the body from targeting its own transform.
					if (enemyTarget == gameObject.transform)
					{
						enemyTarget = null;
					}

					if (navMeshAgent.enabled)
					{
						// This runs after the UpdateAttack calls, which clear isStopped
						// themselves, so a body that is attacking or blocking ends the step
						// stopped.
						if (fireOK || shieldOK)
						{
							navMeshAgent.isStopped = true;
							anim.SetBool("Walk", false);
						}
					}
					if (killOnce == true)
					{
						swordB.enabled = false;
						if (sword2 != null)
						{
							swordB2.enabled = false;
						}
					}
				}
			}
		}
		UpdateAIStates();

		}

	/// <summary>
	/// Invoked 10 s after a wander starts, so a destination that is never reached does not block
	/// wandering for good.
	/// </summary>
	void Target()
	{
		movingToTarget = false;
	}

	/// <summary>
	/// Ends the poison state; clearing effectON lets EnemyHit2 apply a status again.
	/// </summary>
	private void PoisonDelay()
	{
		effectON = false;
		haloPoint.SetActive(false); //portal off
		poisionEffect = false;
	}

	/// <summary>
	/// Ends the electric state, including the Stun animation bool that EnemyHit2 set.
	/// </summary>
	private void ElectDelay()
	{
		effectON = false;
		electricEffect = false;
		electPoint.SetActive(false);
		anim.SetBool("Stun", false);
	}

	/// <summary>
	/// Ends the flame state, which also stops it from spreading through OnCollisionEnter.
	/// </summary>
	private void FlameDelay()
	{
		effectON = false;
		fireEffect.SetActive(false);
		flameEffect = false;
	}

	public void DodgeA()
	{
	}

	public void BBoxOn()
	{
	}

	public void BBoxOff()
	{
	}

	public void Land()
	{
	}

	public void AnimE()
	{
	}

	public void Slash1()
	{
	}

	public void StaminaMinus()
	{
	}

	/// <summary>
	/// Ends an attack: clearing fireOK lets UpdateAttack roll a new attack and stops FixedUpdate
	/// from holding the agent still; both weapon colliders go off.
	/// </summary>
	public void AttackDelay()
	{
		attackOK = false;
		fireOK = false;
		RBoxOff();
		LBoxOff();
	}

	/// <summary>
	/// Clears both direction animation bools but only its own flag, so a left sidestep still active
	/// keeps its flag.
	/// </summary>
	void RightEnd()
	{
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		rightWalk = false;
	}

	void LeftEnd()
	{
		anim.SetBool("Left", false);
		anim.SetBool("Right", false);
		leftWalk = false;
	}

	public bool FireOK()
	{
		return fireOK;
	}

	public bool ShieldOK()
	{
		return shieldOK;
	}

	public void SwordP()
	{
		if (swordSwingSound != null)
		{
			audioSource.PlayOneShot(swordSwingSound);
		}
	}

	/// <summary>
	/// PlayClipAtPoint plays at this position through a temporary source, so footsteps continue
	/// even if this AudioSource is busy.
	/// </summary>
	public void FootP()
	{
		AudioSource.PlayClipAtPoint(footSound, transform.position, 2f);
	}

	public void FootL()
	{
	}

	public void FootR()
	{
	}

	public void FootS()
	{
	}

	/// <summary>
	/// SBox* drive the shield collider that only OrcEnemy clones find; LBox* the main weapon
	/// collider; RBox* the second hand collider that only BlackGod clones find.
	/// </summary>
	public void SBoxOff()
	{
		if (shieldB != null)
		{
			shieldB.enabled = false;
		}
	}

	public void SBoxOn()
	{
		if (shieldB != null)
		{
			shieldB.enabled = true;
		}
	}

	public void LBoxOff()
	{
		if (sword != null)
		{
			swordB.enabled = false;
		}
	}

	public void LBoxOn()
	{
		if (sword != null)
		{
			swordB.enabled = true;
		}
	}

	/// <summary>
	/// Public so another EnemyA2 can pass the flame on through OnCollisionEnter; FlameDelay turns
	/// it off.
	/// </summary>
	public void FlameOn()
	{
		flameEffect = true;
		fireEffect.SetActive(true);
	}

	public void RBoxOn()
	{
		if (swordB2 != null)
		{
			swordB2.enabled = true;
		}
	}

	public void BackA()
	{
	}

	/// <summary>
	/// Clears only attackOK; fireOK stays set until AttackDelay.
	/// </summary>
	public void FireDelay()
	{
		attackOK = false;
	}

	public void RBoxOff()
	{
		if (swordB2 != null)
		{
			swordB2.enabled = false;
		}
	}

	void ShieldDelay()
	{
		shieldOK = false;
	}

	/// <summary>
	/// Picks a random Dummy1 within 100 units, holds it in enemyTarget2 for 10 s, then clears it.
	/// While enemyTarget2 is set, FixedUpdate skips its search rolls. Example: three dummies in
	/// range give an index of 0, 1 or 2.
	/// </summary>
	IEnumerator SearchEnemy()
	{
		float searchRange = 100f;
		List <Transform> list = new List <Transform>();
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Dummy1"))
		{
			if (obj != null && Vector3.Distance(obj.transform.position, transform.position) <= searchRange)
			{
				list.Add(obj.transform);
			}
		}
		if (list.Count > 0)
		{
			int index = Random.Range(0, list.Count);
			aimTarget2 = list[index];
			enemyTarget2 = aimTarget2;
			enemyS = true;
		}
		yield return new WaitForSeconds(10f);
		aimTarget2 = null;
		enemyTarget2 = null;
		enemyS = false;
	}

	/// <summary>
	/// Roll 0 to 9: 0 to 2 (30%) targets the Player; 3 to 9 (70%) targets the Friend, or the Player
	/// when no Friend is held. If neither exists, player becomes null while aimTarget and
	/// enemyTarget keep their old values. The final wait only keeps the coroutine alive.
	/// </summary>
	IEnumerator SearchEnemy2()
	{
		int roll = Random.Range(0, 10);
		if (roll < 3)
		{
			player = actor;
			if (player != null)
			{
				aimTarget = player.transform;
				enemyTarget = aimTarget;
			}
		}
		if (roll >= 3)
		{
			player = friend;
			if (friend != null)
			{
				aimTarget = player.transform;
				enemyTarget = aimTarget;
			}
			else if (actor != null)
			{
				player = actor;
				aimTarget = player.transform;
				enemyTarget = aimTarget;
			}
			enemyTarget = aimTarget;
		}
		yield return new WaitForSeconds(20f);
	}

	/// <summary>
	/// Random.Range(0, 0) returns 0, so the roll passes every time and only the enemy count gates
	/// the search. nearDis at 0 means no candidate yet. Example: enemies at 12, 7 and 9 leave the
	/// one at 7 as target.
	/// </summary>
	IEnumerator SearchEnemy3()
	{
		int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
		if (Random.Range(0, 0) == 0 && enemyCount != 0)
		{
			// nearDis is reset, so each search takes the nearest enemy there is now.
			nearDis = 0f;
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				tmpDis = Vector3.Distance(obj.transform.position, transform.position);
				if (nearDis == 0f || nearDis > tmpDis)
				{
					nearDis = tmpDis;
					player = obj;
					aimTarget = player.transform;
					enemyTarget = aimTarget;
				}
			}
		}
		yield return new WaitForSeconds(20f);
	}

	/// <summary>
	/// With a 40% roll (0 to 3 of 0 to 9) it stores the nearest Friend in friend. The loop reads
	/// actor.transform, so actor must be set whenever a Friend exists. After 20 s it clears the
	/// target fields, which lets FixedUpdate start new searches on the next step.
	/// </summary>
	IEnumerator SearchEnemy4()
	{
		int friendCount = GameObject.FindGameObjectsWithTag("Friend").Length;
		if (Random.Range(0, 10) < 4 && friendCount != 0)
		{
			nearDis = 0f;
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Friend"))
			{
				tmpDis = Vector3.Distance(obj.transform.position, transform.position);
				playerDistance = Vector3.Distance(actor.transform.position, transform.position);
				if (nearDis == 0f || nearDis > tmpDis)
				{
					nearDis = tmpDis;
					friend = obj;
				}
			}
		}
		yield return new WaitForSeconds(20f);
		player = null;
		aimTarget = null;
		enemyTarget = null;
	}

	/// <summary>
	/// Follows only when a target exists and backMove is off; without a target the agent is set to
	/// runSpeed. A Friend-tagged body with no target restarts SearchEnemy3.
	/// </summary>
	protected virtual void UpdateAIStates()
	{
		if (killOnce == true)
		{
			anim.SetTrigger("Death");
		}
		else if (!killOnce)
		{
			if (enemyTarget == null || !backMove)
			{
				if (enemyTarget != null)
				{
					UpdateFollow();
				}
				else
				{
					navMeshAgent.speed = runSpeed;
				}
			}
			if (player == null && this.gameObject.tag == "Friend")
			{
				StartCoroutine("SearchEnemy3");
			}
		}
	}

	/// <summary>
	/// Turns toward the target, sets speed by distance band, then rolls an attack. It skips the
	/// roll when a Friend targets the Player or an Enemy targets a Dummy-tagged object. Example:
	/// with rotateSpeed 5 and a 0.02 s step, Slerp covers 10% of the remaining angle each step.
	/// </summary>
	protected virtual void UpdateFollow()
	{
		if (killOnce == true)
		{
			anim.SetTrigger("Death");
		}
		else if (!killOnce)
		{
			if (enemyTarget != null && !backMove && navMeshAgent.enabled && !deathOK)
			{
				Quaternion rotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
				distance = Vector3.Distance(transform.position, enemyTarget.position);
				navMeshAgent.stoppingDistance = stoppingFollowDistance;
				if (distance <= followWalkDistance)
				{
					navMeshAgent.speed = walkSpeed;
				}
				else if (distance <= followRunDistance)
				{
					navMeshAgent.speed = runSpeed;
				}
				else if (distance <= followSprintDistance)
				{
					navMeshAgent.speed = sprintSpeed;
				}
				if (player != null)
				{
					// This local shadows the field: player is the Player-tagged object,
					// this.player the current target.
					GameObject player = GameObject.FindGameObjectWithTag("Player");
					if (this.gameObject.tag == "Friend" && this.player == player)
					{
						return;
					}
					if (this.gameObject.tag == "Enemy" && this.player.tag == "Dummy")
					{
						return;
					}
				}
				UpdateAttack();
				if (player == null && this.gameObject.tag == "Friend")
				{
					StartCoroutine("SearchEnemy3");
				}
			}
		}
	}

	/// <summary>
	/// Gated on playerDistance between 1 and 35. Roll 0 to 99: under 40 starts an attack when none
	/// is running, 60 to 64 a right sidestep, 65 to 69 a left one; other rolls only turn toward the
	/// target. Needs a non-null enemyTarget for the turn at the end.
	/// </summary>
	void UpdateAttack()
	{
		if (playerDistance > 1f && playerDistance < 35f)
		{
			int roll = Random.Range(0, 100);
			anim.SetBool("Walk", true);


			if (roll < 40 && !fireOK)
			{
				fireOK = true;
				anim.SetBool("Walk", false);
				navMeshAgent.isStopped = true;
				// comboRoll 0 (10%) plays Combo, 1 (10%) Combo2, and 2 to 9 (80%) Fire.
				int comboRoll = Random.Range(0, 10);
				if (comboRoll == 0)
				{
					anim.SetTrigger("Combo");
				}
				else if (comboRoll == 1)
				{
					anim.SetTrigger("Combo2");
				}
				else
				{
					// Setting the same trigger again in one step leaves it set once; the Animator
					// consumes it on its next transition.
					for (int fireCount = 3, i = 0; i < fireCount; i++)
					{
						anim.SetTrigger("Fire");
					}
				}
			}

			// Undoes the stop made just above; FixedUpdate stops the agent again afterwards while
			// fireOK holds.
			navMeshAgent.isStopped = false;
			if (roll >= 60 && roll < 65 && !rightWalk && !leftWalk && !fireOK && !shieldOK && !dodgeLOK && !dodgeOK && !dodgeROK && !foward)
			{
				// Random.Range(2, 4) on ints gives 2 or 3. Example: at the origin, facing +z with
				// right along +x, the target is (2, 0, 5) or (3, 0, 5).
				rightPos = transform.position + transform.right * Random.Range(2, 4) + transform.forward * 5f;
				anim.SetBool("Walk", false);
				walkOK = false;
				rightWalk = true;
			}
			if (roll >= 65 && roll < 70 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !dodgeLOK && !dodgeOK && !dodgeROK && !foward)
			{
				leftPos = transform.position - transform.right * Random.Range(2, 4) + transform.forward * 5f;
				anim.SetBool("Walk", false);
				walkOK = false;
				leftWalk = true;
			}

			Quaternion rotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
		}
	}

	/// <summary>
	/// Ends blocking; only Enemy-tagged bodies also switch the shield collider off.
	/// </summary>
	public void ShieldE()
	{
		shieldOK = false;
		if (this.gameObject.tag == "Enemy")
		{
			if (shieldB != null)
			{
				shieldB.enabled = false;
			}
		}
	}

	/// <summary>
	/// These delays clear flags that, while set, block UpdateAttack from starting a sidestep.
	/// </summary>
	void DodgeDelayR()
	{
		dodgeROK = false;
	}

	void DodgeDelayL()
	{
		dodgeLOK = false;
	}

	void FowardDelay()
	{
		foward = false;
	}

	public bool Attack()
	{
		return fireOK;
	}

	void DodgeDelay()
	{
		dodgeOK = false;
	}

	public bool Shield()
	{
		return shieldOK;
	}

	/// <summary>
	/// Enemy-tagged bodies struck by a SwordF collider switch their target to the attacker, reached
	/// by a fixed chain of parent steps, so the weapon must sit that deep in its owner's hierarchy.
	/// A block plays SDamage with the blade effect and sound; otherwise Damage plays. No HP changes
	/// here.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{

		if (killOnce == true)
		{
			anim.SetTrigger("Death");
			swordB.enabled = false;
		}
		else if (!killOnce)
		{
			if (this.gameObject.tag == "Enemy")
			{
				if (other.gameObject.tag == "SwordF" && !damageOnce && shieldOK)
				{
					damageOnce = true;
					GameObject player = other.gameObject.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
					this.player = null;
					enemyTarget = null;
					aimTarget = null;
					this.player = player;
					enemyTarget = player.transform;
					aimTarget = enemyTarget;

					Destroy(Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation), 0.8f);
					anim.SetTrigger("SDamage");
					audioSource.PlayOneShot(blockSound);
				}
				if (other.gameObject.tag == "SwordF" && !damageOnce && !shieldOK)
				{
					damageOnce = true;
					GameObject player = other.gameObject.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
					this.player = null;
					enemyTarget = null;
					aimTarget = null;
					this.player = player;
					enemyTarget = player.transform;
					aimTarget = enemyTarget;
					anim.SetTrigger("Damage");
				}
			}

			// SwordP hits on any tag only set the latch, which DamageDelay clears after 0.3 s.
			if (other.gameObject.tag == "SwordP" && !damageOnce)
			{
				damageOnce = true;
				Invoke("DamageDelay", 0.3f);
			}
		}


	}

	/// <summary>
	/// Spreads the flame to a touched Enemy; the other body needs an EnemyA2 component when
	/// flameEffect is true.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Enemy")
		{
			EnemyA2 enemy = collision.gameObject.GetComponent<EnemyA2>();
			if (flameEffect == true)
			{
				enemy.FlameOn();
			}
		}
	}

	/// <summary>
	/// SwordP particles play Damage and latch for 0.2 s.
	/// </summary>
	void OnParticleCollision(GameObject other)
	{

		if (other.gameObject.tag == "SwordP" && !damageOnce)
		{
			damageOnce = true;
			anim.SetTrigger("Damage");
			Invoke("DamageDelay", 0.2f);
		}
	}

	/// <summary>
	/// Clears the latch at once, even after death, unlike DamageDelay.
	/// </summary>
	public void DamageOff()
	{
		damageOnce = false;
	}

	/// <summary>
	/// After death the latch stays set, so no further hits register.
	/// </summary>
	public void DamageDelay()
	{
		if (killOnce == true)
		{
			anim.SetTrigger("Death");
		}
		else if (!killOnce)
		{
			damageOnce = false;
		}

	}

	public BoxCollider ShieldB()
	{
		return shieldB;
	}

	/// <summary>
	/// The attacker is taken as the root of the hitting object. A guard clip blocks whether or not
	/// shieldOK is set; both branches act the same. A non-guard clip with shieldOK false is a hit.
	/// A non-guard clip with shieldOK true, or any call while latched, does nothing. Example: clip
	/// "Block" with shieldOK false takes the second branch.
	/// </summary>
	public void EnemyHit2(Vector3 other2, GameObject other)
	{
		var clipInfo = anim.GetCurrentAnimatorClipInfo(0);
		// Blocking is decided by the clip playing on layer 0 at impact, matched by exact name
		// against four guard clips; renaming a clip in the Animator silently turns blocks into
		// hits. Reading clipInfo[0] needs at least one clip on layer 0, otherwise the index
		// throws.
		if (damageOnce == false && shieldOK == true && clipInfo[0].clip.name == "NPS_Warr_shield_block" || damageOnce == false && shieldOK == true && clipInfo[0].clip.name == "Block" || damageOnce == false && shieldOK == true && clipInfo[0].clip.name == "BlockIdle" || damageOnce == false && shieldOK == true && clipInfo[0].clip.name == "ARPG_Halberd_Guard")
		{
			damageOnce = true;
			player = other.gameObject.transform.root.gameObject;
			enemyTarget = null;
			enemyTarget = player.transform;
			Destroy(Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation), 0.8f);
			anim.SetTrigger("SDamage");
			audioSource.PlayOneShot(blockSound);
		}
		else if (damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "NPS_Warr_shield_block" || damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "Block" || damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "BlockIdle" || damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "ARPG_Halberd_Guard")
		{
			damageOnce = true;
			player = other.gameObject.transform.root.gameObject;
			enemyTarget = null;
			enemyTarget = player.transform;
			Destroy(Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation), 0.8f);
			anim.SetTrigger("SDamage");
			audioSource.PlayOneShot(blockSound);
		}
		else if (damageOnce == false && shieldOK == false && clipInfo[0].clip.name != "NPS_Warr_shield_block" && clipInfo[0].clip.name != "Block" && clipInfo[0].clip.name != "BlockIdle" && clipInfo[0].clip.name != "ARPG_Halberd_Guard")
		{
			damageOnce = true;
			// A status starts only when none is active and effectON is clear, so statuses never
			// stack; each also stops the walk animation.
			if (poisionEffect == false && electricEffect == false && flameEffect == false)
			{
				if (specialEffect == 1 && !effectON)
				{
					anim.SetBool("Walk", false);
					effectON = true;
					haloPoint.SetActive(true);
					poisionEffect = true;
				}
				if (specialEffect == 2 && !effectON)
				{
					anim.SetBool("Walk", false);
					effectON = true;
					electPoint.SetActive(true);
					anim.SetBool("Stun", true);
					electricEffect = true;
				}
				if (specialEffect == 3 && !effectON)
				{
					anim.SetBool("Walk", false);
					effectON = true;
					fireEffect.SetActive(true);
					flameEffect = true;
				}
			}
			// The blade effect instance is destroyed 0.8 s after it is spawned at the weapon's
			// position.
			Destroy(Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation), 0.8f);
			anim.SetTrigger("Damage");
		}
	}
}
