/*
 * Runs a melee unit, either hostile (tag Enemy) or allied (tag Friend), on a NavMeshAgent, an
 * Animator and a CharacterController. Each physics step, FixedUpdate reads death state from
 * EnemyHealth and picks a target: the Player-tagged object for Enemy units, or the nearest enemy
 * or the player for Friend units. It then steers or stops the agent and hands off to
 * UpdateAIStates, UpdateFollow and UpdateAttack, which roll random attack, shield and dodge
 * animator triggers. A DodgeRoutine coroutine started in Start runs alongside it, strafing around
 * the player and starting AttackCombo, Dodge or Guard, which hold the shared isBusy flag while
 * they play. Action flags such as fireOK, shieldOK and the dodge flags are set when an action
 * starts and cleared later by Invoke timers or by the public reset methods. Trigger, collision and
 * particle handlers turn hits into EnemyHealth damage calls, with damageOnce blocking repeat hits
 * until DamageDelay clears it.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using EnemyAI;

public class EnemyA4 : MonoBehaviour
{
	[Header("Movement Settings")]
	[SerializeField] private float walkSpeed = 1;
	[SerializeField] private float walkStepLength = 1.5f;

	[Space(5)]
	[SerializeField] private float runSpeed = 3;
	[SerializeField] private float runStepLength = 1.2f;

	[Space(5)]
	[SerializeField] private float sprintSpeed = 5;
	[SerializeField] private float sprintStepLength = 1f;

	[Space(5)]
	[SerializeField] private float stepInterval = 5f;
	/// <summary>
	/// rotateSpeed scales Time.deltaTime as the Slerp fraction when turning toward the target: with
	/// a 0.02 s physics step and a value of 5, each call closes a tenth of the remaining angle.
	/// </summary>
	[SerializeField] private float rotateSpeed = 5f;

	[Header("States Settings")]
	[SerializeField] private bool canCrouch = true;
	[SerializeField] private float crouchSpeed = 1.5f;
	[SerializeField] private float crouchStepLength = 2;

	[Space(5)]
	[SerializeField] private float changePositionDelay = 3;

	[Header("Follow Settings")]
	[SerializeField] private float stoppingFollowDistance = 3f;
	[SerializeField] private float followWalkDistance = 5f;
	[SerializeField] private float followRunDistance = 7f;
	[SerializeField] private float followSprintDistance = 11f;

	[Header("Attack Settings")]
	[SerializeField] private float maxShoothingDistance = 10;
	[SerializeField] private float minShoothingDistance = 3f;

	private NavMeshAgent navMeshAgent;
	private AudioSource audioSource;
	public AudioClip walkSound;
	public AudioClip swordSwingSound;
	public AudioClip blockSound;
	public AudioClip footSound;
	Animator anim;
	Transform enemyTarget;
	public GameObject bladeEffect;
	GameObject player;
	/// <summary>
	/// fireOK is true while an attack picked by UpdateAttack is under way. It blocks new attack
	/// picks and the slerp toward the target, and AttackDelay or FireDelay clears it.
	/// </summary>
	bool fireOK = false;
    public MeshCollider meshC;
    public GameObject swordMesh;
	float distance=0;
	public AudioClip effectSound;
	public GameObject effectPoint;
	public GameObject crackEffect;
	GameObject sword3;
	BoxCollider swordB3;
	bool inStun = false;
	bool stunPower = false;
	public GameObject stopEffect;
	public AudioClip stopSound;
	float stunTime = 0;
	float playerAP;
	float playerDP;
	/// <summary>
	/// shieldOK routes incoming hits to the blocked path. damageOnce ignores further hits until
	/// DamageDelay or DamageOff resets it.
	/// </summary>
	bool shieldOK= false, damageOnce = false;
	/// <summary>
	/// While the unit is not grounded, Update moves it down by 1000 * deltaTime per frame, for
	/// example about 16 units in a 0.016 s frame, so it drops to the ground almost at once.
	/// </summary>
	private float gravity = 1000;
	GameObject sword, shield;
	BoxCollider swordB, shieldB;
	GameObject sword2;
	BoxCollider swordB2;
	/// <summary>
	/// While a GameManager2 object was found, Update stops right after the death check whenever
	/// gameBegin is false or gameOver is true.
	/// </summary>
	bool gameBegin = false, deathOK = false;
	bool walkOK = false, dodgeOK = false;
	/// <summary>
	/// nearDis holds the running minimum in the search methods, and zero stands for "no candidate
	/// yet". Only SearchEnemy3 resets it.
	/// </summary>
	float nearDis = 0, tmpDis = 0;
	Transform aimTarget;
	Vector3 mov;
	float attackPoint2;
	bool gameOver = false;
	Transform aimTarget2;
	Transform enemyTarget2;
	bool rightWalk = false;
	bool leftWalk = false;
	bool backWalk = false;
	bool backWalkL =false;
	bool backWalkR = false;
	public float rayLength = 8;
	Vector3 rightPos, leftPos, backPos,backPosR,backPosL;
	bool foward = false;
	CharacterController chara;
	/// <summary>
	/// DodgeRoutine sets the agent destination this many units to one side of the unit's current
	/// position.
	/// </summary>
	public float dodgeDistance = 3; // ‰Šñ”ğ‚ÌˆÚ“®‹——£
    /// <summary>
    /// Between passes, DodgeRoutine waits a random float between the min and max interval, both
    /// ends included by Unity's float Random.Range.
    /// </summary>
    public float changeDirectionIntervalMin = 2; // •ûŒü“]Š·ŠÔŠu‚ÌÅ¬’l
    public float changeDirectionIntervalMax = 3; // •ûŒü“]Š·ŠÔŠu‚Ì‚Ì‘å’l
    /// <summary>
    /// attackRange is the distance at or under which FixedUpdate and DodgeRoutine may start
    /// AttackCombo.
    /// </summary>
    public float attackRange = 3; // UŒ‚‚ğ‚·‚é‹——£
    /// <summary>
    /// currentDirection is compared by the strings "Right" and "Left", and DodgeRoutine rerolls it
    /// 50/50 after every wait.
    /// </summary>
    private string currentDirection = "Right"; // Œ»İ‚Ì”ğ‚¯•ûŒü
	bool attackOK=false,dodgeLOK = false,dodgeROK= false;
	bool shieldState = false;
    public float reactRange = 3.5f; // ‰‰ñ‚ª“K—p‚³‚ê‚é‹——£
    /// <summary>
    /// attackInterval is counted from lastActionTime, which AttackCombo stamps when it ends, so the
    /// cooldown starts after a combo finishes, not when it begins.
    /// </summary>
    public float attackInterval = 2f; // UŒ‚ˆÚs‚Ì‘Ò‹@ŠÔŠu
	bool kickOK =false;
    public float dodgeChance = 0.6f; // “K—p”ğ‚¯‚Ì‰Â”\«i0.0 `1.0j
    public float guardChance = 0.3f; // ‰‰ñ“K—p‚Ì‰Â”\«
	GameObject foot;
	SphereCollider footB;
	bool killOnce = false;
	GameObject actor;
	float playerDistance;
    GameObject friend;
	float friendDistance;
	Transform friendTransform;
	bool equipOff=false;
	GameObject master;
	float enemyAttackPoint;
	EnemyHealth ene;
	float enemyDefenseP;
	GameObject houseTarget;
	bool leftRun = false;
	bool rightRun = false;
	Vector3 runningPosition;
	bool wallStop = false;
	float avoidTime;
	int damageTime;
	float defenseP;
	bool attackOK2 = false;
	bool wallCol1, wallCol2;
	Vector3 bloodPos;
	float bigPlayerDistance,allyPlayerDistance,targetDistance;
	Vector3 bigPlayerOffset,allyPlayerOffset,targetOffset;
	float bigPlayerSqrDistance,allyPlayerSqrDistance,targetSqrDistance;
	bool deathTime = false;
	float deathAP;
	bool enemyBreaker = false;
	bool breaker = false;
	bool friendBreaker = false;
	bool colA = false;
	Transform p1, p2, p3, p4;
	GameObject trailCollider;
	int debugSword = 0;
	bool debugBool = false;
	bool way1 = false;
	bool way2 = false;
    EnemyHealth enemyHealth;
	bool way3 = false;
	bool way4 = false;
    public LayerMask wallLayer; // •Ç‚Ì”»’è—pƒŒƒCƒ„[
	bool turning = false;
	float idleTime = 0;
	bool frontWall = false;
	float damOne = 0;
	bool bigDamage = false;
	private float fallTime;
	GameObject dummySword1, dummySword2;
	float playerAP1, playerAP2;
	float enemyDP;
	bool stop = false;
	GameObject enemyObj;
	float destroyTime = 0;
	float attackM;
	bool enemyS = false;
	float searchTime;
	bool inJustDodge = false;
	/// <summary>
	/// EDodge sets this flag and DDodge clears it; outside code can read it because it is public.
	/// </summary>
	public bool canBeJustDodged = false;
	GameObject gameManager;
	GameManager2 manager;
	GameObject rooter;
	float lastActionTime;
	/// <summary>
	/// AttackCombo, Dodge and Guard set isBusy while they run. FixedUpdate's chase code for
	/// non-BigEnemy units returns early while it is set, and DodgeRoutine only starts AttackCombo
	/// when it is clear.
	/// </summary>
	bool isBusy = false;
	bool isHitStunned = false;
	GameObject[] junkP;
	
    protected virtual void Start()
    {
		// Start needs a scene object named "GameManager2" carrying a GameManager2 component, a
		// Rigidbody for Update, and an assigned stopEffect; otherwise these lookups throw
		// NullReferenceException.
		enemyHealth = GetComponent<EnemyHealth>();
		chara = GetComponent<CharacterController>();
		gameManager = GameObject.Find("GameManager2");
		manager = gameManager.GetComponent<GameManager2>();
		anim = GetComponent<Animator>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		audioSource = GetComponent<AudioSource>();
		stopEffect.SetActive(false);
		// Only an object named "BlackGod(Clone)" gets hand colliders, found by bone path and
		// disabled until the Box On calls. For any other name the sword fields stay null, so
		// LBoxOff, RBoxOn and RBoxOff do nothing there.
		if (gameObject.name == "BlackGod(Clone)")
		{
			sword = transform.Find("SKM_Robots/Bone_Hips/Bone_Spine_01/Bone_Chest/Bone_UpperArm_Left/Bone_LowerArm_Left/Bone_Hand_Left/Cube").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;
			sword2 = transform.Find("SKM_Robots/Bone_Hips/Bone_Spine_01/Bone_Chest/Bone_UpperArm_Right/Bone_LowerArm_Right/Bone_Hand_Right/Cube").gameObject;
			swordB2 = sword2.GetComponent<BoxCollider>();
			swordB2.enabled = false;
		}
        // DodgeRoutine keeps looping until killOnce becomes true, and Update and FixedUpdate
        // refresh that flag from EnemyHealth.
        StartCoroutine(DodgeRoutine());
    }
	public bool FrontWall()
	{
		return frontWall;
	}
	public void ThrowOff()
	{
	}
	public void DodgeP()
	{
	}
	private void Update()
	{
		// A unit above y = 6 adds up time spent there and destroys itself after 30 s in total. The
		// counter is not reset when it comes back down.
		if(transform.position.y > 6)
		{
			destroyTime += Time.deltaTime;
			if (destroyTime > 30)
			{
				Destroy(gameObject);
			}
		}
		if (!chara.isGrounded)
		{
			// mov is zeroed first so only the downward pull is applied while airborne.
			mov = Vector3.zero;
			mov.y -= gravity;
			chara.Move(mov * Time.deltaTime);
		}
		if (chara.isGrounded)
		{
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			navMeshAgent.enabled = true;
			mov.y = 0;
		}
		bloodPos = transform.position + new Vector3(0, 0.5f, 0);
		master= GameObject.FindGameObjectWithTag("Player");
		ene = GetComponent<EnemyHealth>();
		// Once KillOnce reports true, Update sets the Death trigger every frame and runs nothing
		// else.
		killOnce = ene.KillOnce();
		if (killOnce)
		{
			anim.SetTrigger("Death");
            return;
		}
		if(gameManager != null)
		{
			if(gameBegin == false || gameOver == true)
			{
				return;
			}
		}
        
        if (gameObject.CompareTag("Enemy") && friend!=null)
		{
			if(friend.GetComponent<EnemyA4>() != null)
			{

			}
		}
		if (gameObject.CompareTag("Friend"))
		{
		}
		ene = GetComponent<EnemyHealth>();
		killOnce = ene.KillOnce();
		if (killOnce == true)
		{
			swordB.enabled = false;
			if(sword2!=null)
			{
			}
		}
	}
	public void EDodge()
	{
		canBeJustDodged = true;
	}
	public void DDodge()
	{
		canBeJustDodged = false;
	}

	// active dodg
    private IEnumerator DodgeRoutine()
    {
        while (!killOnce)
        {
			// player stays null until FixedUpdate assigns it, so early passes only wait.
			if(player != null)
			{
				// ƒvƒŒƒCƒ„[‚Ì•ûŒü‚É‰ğ”ğ‚¯‚éƒ[ƒ‹[ƒ`ƒ“
				// “G‚ÆƒvƒŒƒCƒ„[‚Ì‹——£‚ğŒvZ
				float distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);

				// Non-BigEnemy units strafe when the player is past attackRange but within 20
				// units.
				if (gameObject.name != "BigEnemy(Clone)")
				{
					// UŒ‚”ÍˆÍŠO‚Ì‚Æ‚«‚Ì‚İ‰ğ”ğ‚ğÀs
					if (distanceToPlayer > attackRange && distanceToPlayer <= 20)
					{
						Vector3 dodgeDirection = player.transform.position - transform.position;
						dodgeDirection.y = 0;
						dodgeDirection.Normalize();

						// ƒvƒŒƒCƒ„[‚Ì‰E‚ÆI¬‚É”ğ‚¯‚é‚½‚ß
						Vector3 sideWaysDirection = Vector3.Cross(Vector3.up, dodgeDirection);

						if (currentDirection == "Left")
						{
							sideWaysDirection = -sideWaysDirection;
						}

						// “G‚ÌƒRƒ“ƒ|[ƒlƒ“ƒg‚ğæ“¾
						// ‰ğ”ğæ‚ÌˆÊ’u‚ğŒvZ
						Vector3 dodgePosition = transform.position + sideWaysDirection * dodgeDistance;

						// “G‚Ì‰ğ”ğæ‚ÌˆÊ’u‚ğş‚É’u^
						// ‰ğ”ğæ‚É“G‚ğˆÚ“®
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.SetDestination(dodgePosition);
						}
						// A‰ÁËƒAƒjƒ[ƒVƒ‡ƒ“ƒgƒŠƒK[‚ğİ’è
						anim.SetBool("Right", currentDirection == "Right");
						anim.SetBool("Left", currentDirection == "Left");
					}
					else
					{
						// This branch covers both "inside attackRange" and "beyond 20".
						// 35% of passes try a dodge or guard first; AttackCombo starts only when
						// the unit is free, in range and past its cooldown, as in FixedUpdate.
						if (Random.value < 0.35f)
						{
							TryReactToPlayer();
						}
						if (!isBusy && distanceToPlayer <= attackRange && (Time.time - lastActionTime) >= attackInterval)
						{
							StartCoroutine(AttackCombo());
						}
						anim.SetBool("Right", false);
						anim.SetBool("Left", false);
					}
				}
				else
				{
					// A BigEnemy within 17 units has a 10% chance (0 to 9 out of 0 to 99) of
					// calling UpdateAttack. This check is separate from the strafe band below, so
					// at distance 10 one pass can both roll an attack and set a strafe
					// destination.
					if(distanceToPlayer <= 17)
					{
						Debug.Log("ATTACKA");
						anim.SetBool("Right", false);
						anim.SetBool("Left", false);
						int pattern = Random.Range(0, 100);
						if(pattern < 10)
						{
							UpdateAttack();
						}
					}
					// The BigEnemy strafes only while the player is more than 1 and less than 13
					// units away.
					if (distanceToPlayer > 1 && distanceToPlayer < 13)
					{
						Vector3 dodgeDirection = player.transform.position - transform.position;
						dodgeDirection.y = 0;
						dodgeDirection.Normalize();

						// ƒvƒŒƒCƒ„[‚Ì‰E‚ÆI¬‚É”ğ‚¯‚é‚½‚ß
						Vector3 sideWaysDirection = Vector3.Cross(Vector3.up, dodgeDirection);

						if (currentDirection == "Left")
						{
							sideWaysDirection = -sideWaysDirection;
						}

						// “G‚ÌƒRƒ“ƒ|[ƒlƒ“ƒg‚ğæ“¾

						// ‰ğ”ğæ‚ÌˆÊ’u‚ğŒvZ
						Vector3 dodgePosition = transform.position + sideWaysDirection * dodgeDistance;

						// “G‚Ì‰ğ”ğæ‚ÌˆÊ’u‚ğş‚É’u^
						// ‰ğ”ğæ‚É“G‚ğˆÚ“®
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.SetDestination(dodgePosition);
						}
						// A‰ÁËƒAƒjƒ[ƒVƒ‡ƒ“ƒgƒŠƒK[‚ğİ’è
						anim.SetBool("Right", currentDirection == "Right");
						anim.SetBool("Left", currentDirection == "Left");
					}
					else
					{
						anim.SetBool("Right", false);
						anim.SetBool("Left", false);
						// This else branch covers distances of 1 or less and of 13 or more, so the
						// check for under 8 only passes within 1 unit. Rolls of 0 to 9 attack, and
						// rolls of 10 to 19 start a back walk that BackEnd or BackA ends.
						if(distanceToPlayer < 8)
						{
							int pattern = Random.Range(0, 100);
							if (pattern < 10)
							{
								UpdateAttack();
							}
							if (pattern >= 10 && pattern < 20)
							{
								backWalk = true;
								anim.SetBool("Back", true);
							}
						}
					}
				}
			}
			// ”ƒ‚Ì•ûŒü“]Š·ŠÔŠu
			yield return new WaitForSeconds(Random.Range(changeDirectionIntervalMin, changeDirectionIntervalMax));
            // ”ƒ‚Ì•ûŒü“]Š·ˆ—
            currentDirection = Random.value > 0.5f ? "Right" : "Left";
        }
    }
    protected virtual void FixedUpdate()
    {
		EnemyHealth eneH = GetComponent<EnemyHealth>();
		// The death check runs before anything else, so a dead unit only keeps setting its Death
		// trigger.
		killOnce = eneH.KillOnce();
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        // ã•ûŒü‚ÉRay‚ğ”ò‚Î‚µA¡‚¢‚é•¨‘Ì‚ª“G‚Ìê‡A–²‚èæ‚Ì–@üƒxƒNƒgƒ‹‚ğæ“¾
        RaycastHit hit;
        // The ray starts 1 unit above the pivot and reaches 2 units down. Ground sloped more than
        // 45 degrees zeroes mov.
        if (Physics.Raycast(new Ray(transform.position + Vector3.up, Vector3.down), out hit, 2f))
        {
            if (Vector3.Angle(hit.normal, Vector3.up) > 45f)
            {
                mov = Vector3.zero;
            }
        }
        // While inStun is set, targeting and AI stop for the step. The Stun coroutine clears it.
        if (inStun == true)
        {
            return;
        }
        actor = GameObject.FindGameObjectWithTag("Player");
		if(actor != null)
		{
			player = actor;
		}
		// && binds tighter than ||, so each clause pairs one missing reference with the Enemy tag.
		// An Enemy unit missing any of the three targets refills them from actor through
		// SearchEnemy2.
		if (enemyTarget == null && gameObject.CompareTag("Enemy") || aimTarget == null && gameObject.CompareTag("Enemy") || player == null && gameObject.CompareTag("Enemy"))
		{
				SearchEnemy2();
		}
		// The unit turns toward its target only when it is not attacking, so an attack keeps its
		// facing for the whole swing.
		if (enemyTarget != null && fireOK == false)
		{

			//“G‚Ì‚‚³‚©‚ç–Ú•W‚Ì‚‚³ˆˆŒöŽ®‚ğ—p‚¢‚ÄŒü‚«‚ğ‡‚í‚¹‚é
			//…•½‚Í‚g³–ÊŽ_“_ŒüV–Ú•W•ûŒü V…•½‚ğ‚ ‚í‚¹‚é
			//‚ï‚ª‚Ý ‚‚‚³•ûŒüS–Ú•WˆÊ’u S‚‚³•ûŒü
			Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
		}

		if (gameObject.name != "BigEnemy(Clone)")
		{
            // Non-BigEnemy units return here whenever busy or without a player. They reach the
            // Friend, shield and UpdateAIStates code below only on steps where they go on to
            // chase.
            if (isBusy || player == null) return; // UŒ‚’†‚Í“®‚©‚È‚¢

            // player comes from the "Player" tag lookup above; with no player there is nothing to
            // chase.
            float distance = Vector3.Distance(transform.position, player.transform.position);

            // Once the target is in range and the cooldown has passed, AttackCombo takes over. The
            // return also skips UpdateAIStates for this step.
            if (distance <= attackRange && (Time.time - lastActionTime) >= attackInterval)
            {
                float rand = Random.value;
                StartCoroutine(AttackCombo());
                return;
            }

            // €”õ‚ð‚µ‚È‚¢éAÚ‹ß
            if (navMeshAgent.isOnNavMesh)
            {
                // isStopped is cleared here because AttackCombo, Dodge, Guard and UpdateAttack
                // leave the agent stopped.
                navMeshAgent.isStopped = false;
                navMeshAgent.SetDestination(player.transform.position);
            }
            anim.SetBool("Walk", true);
        }
		if (gameObject.name == "BigEnemy(Clone)")
		{
			// The BigEnemy branch only acts while the agent is enabled, the unit is tagged Enemy
			// and a Player object exists. Otherwise bigPlayerDistance keeps its last value for the
			// test below.
			if (player != null && navMeshAgent.enabled == true && gameObject.CompareTag("Enemy") && actor!=null)
			{
				bigPlayerOffset = actor.transform.position - transform.position;
				bigPlayerSqrDistance = Vector3.SqrMagnitude(bigPlayerOffset);
				bigPlayerDistance = Mathf.Sqrt(bigPlayerSqrDistance);
				if (gameObject.name == "BigEnemy(Clone)")
				{
					// Between 1 and 10 units the BigEnemy chases, resets all four target
					// references to the player and rolls UpdateAttack.
					if (bigPlayerDistance <= 10 && bigPlayerDistance > 1)
					{
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.isStopped = false;
							navMeshAgent.SetDestination(enemyTarget.position);
						}
						aimTarget2 = null;
						enemyTarget2 = null;
						player = actor;
						aimTarget = player.transform;
						enemyTarget = aimTarget;
						anim.SetBool("Walk", true);
                        UpdateAttack();
                    }
				}
				else
				{
                    if (bigPlayerDistance <= 13 && bigPlayerDistance > 1)
                    {
                        if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.isStopped = false;
							navMeshAgent.SetDestination(enemyTarget.position);
						}
						aimTarget2 = null;
						enemyTarget2 = null;
						player = actor;
						aimTarget = player.transform;
						enemyTarget = aimTarget;
						anim.SetBool("Walk", true);
                        UpdateAttack();
                    }
                }
			}
			// Within 15 units this runs every physics step, so at 50 steps a second each 10% roll,
			// the attack and the back walk, comes up about five times a second.
			if (gameObject.name == "BigEnemy(Clone)" && bigPlayerDistance <= 15)
			{
				anim.SetBool("Walk", false);
				int pattern = Random.Range(0, 100);
				if (pattern < 10)
				{
					UpdateAttack();
				}
				if (pattern >= 10 && pattern < 20)
				{
					backWalk = true;
					anim.SetBool("Back", true);
				}
			}

			if (gameObject.name != "BigEnemy(Clone)" && bigPlayerDistance >= 20)
			{
				anim.SetBool("Right", false);
				anim.SetBool("Left", false);
				aimTarget = null;
				enemyTarget = null;
				player = null;
				if (enemyTarget2 == null)
				{
					enemyS = true;
					SearchEnemy();
				}
				enemyTarget2 = aimTarget2;
				navMeshAgent.enabled = true;

				anim.SetBool("Walk", true);
				if(enemyTarget2 != null)
				{
					if (navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.SetDestination(enemyTarget2.position);
					}
					else
					{
						transform.position = Vector3.MoveTowards(transform.position, enemyTarget2.position, walkSpeed * Time.deltaTime);
					}
				}
				if(enemyTarget2 != null && Vector3.Distance(transform.position, enemyTarget2.position) < 15)
				{
					enemyS = false;
					enemyTarget2 = null;
				}
				if(searchTime < 8)
				{
					searchTime += Time.deltaTime;
					if(searchTime >= 8)
					{
						searchTime = 0;
						enemyS = false;
					}
				}
			}
        }
        // The Friend logic needs an enabled agent and a current player reference; player means the
        // ally's current target, which may be an enemy.
        if (player != null && navMeshAgent.enabled == true && gameObject.CompareTag("Friend"))
        {
			if(enemyTarget != null && player.CompareTag("Enemy"))
			{
				targetOffset = transform.position - enemyTarget.transform.position;
				targetSqrDistance = Vector3.SqrMagnitude(targetOffset);
				targetDistance = Mathf.Sqrt(targetSqrDistance);
				if (navMeshAgent.enabled == false && targetDistance < 10 && targetDistance > 2.3f)
				{
					navMeshAgent.enabled = true;
					anim.SetBool("Walk", true);
					navMeshAgent.SetDestination(enemyTarget.position);
					UpdateAttack();
				}
				// Within 2.3 units the ally stops walking and rolls attacks. Farther away the
				// agent keeps its previous state.
				if (targetDistance <= 2.3f)
				{
					walkOK = false;
					navMeshAgent.isStopped = true;
					anim.SetBool("Walk", false);
					UpdateAttack();
				}
			}
			// targetDistance here is the value last computed, either just above or in
			// UpdateAttack.
			if (player != actor && enemyTarget != null && navMeshAgent.isOnNavMesh)
			{
				if (targetDistance <= 2.3f)
				{
					walkOK = false;
					navMeshAgent.isStopped = true;
					anim.SetBool("Walk", false);
					UpdateAttack();
				}
				if (targetDistance < 10 && targetDistance > 2.3f)
				{
					anim.SetBool("Walk", true);
					navMeshAgent.SetDestination(enemyTarget.position);
                    UpdateAttack();
                }
				else if (targetDistance >= 10)
				{
					player = null;
					aimTarget = null;
					enemyTarget = null;

					walkOK = false;
					navMeshAgent.isStopped = true;
					anim.SetBool("Walk", false);
                    UpdateAttack();
					SearchEnemy3();
				}
				if (targetDistance <= 2.3f)
				{
					walkOK = false;
					navMeshAgent.isStopped = true;
					anim.SetBool("Walk", false);
					UpdateAttack();
				}
                if (actor != null)
                {
                    allyPlayerOffset = actor.transform.position - transform.position;
                    allyPlayerSqrDistance = Vector3.SqrMagnitude(allyPlayerOffset);
                    allyPlayerDistance = Mathf.Sqrt(allyPlayerSqrDistance);
                    // When the player is within 7 units, the ally switches its target back to the
                    // player.
                    if (allyPlayerDistance < 7)
                    {
                        player = null;
                        aimTarget = null;
                        enemyTarget = null;
                        player = actor;
                        aimTarget = player.transform;
                        enemyTarget = aimTarget;
                    }
                }
            }
            if (player == actor && player != null)
            {
                allyPlayerOffset = actor.transform.position - transform.position;
                allyPlayerSqrDistance = Vector3.SqrMagnitude(allyPlayerOffset);
                allyPlayerDistance = Mathf.Sqrt(allyPlayerSqrDistance);
                // Within 4 units of the player the ally stands still, beyond 15 it walks to the
                // player, and in between it keeps its previous state.
                if (allyPlayerDistance <= 4)
                {
                    walkOK = false;
                    anim.SetBool("Walk", false);
                    navMeshAgent.isStopped = true;
				}
				else if (allyPlayerDistance > 15)
				{
					walkOK = true;
					anim.SetBool("Walk", true);
					navMeshAgent.SetDestination(actor.transform.position);
                }
                // Any enemy closer than the player and farther than 2.3 units becomes the target.
                // The loop does not keep the nearest one, so the last match in array order wins.
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach (GameObject enemy in enemies)
                {
                    targetOffset = enemy.transform.position - transform.position;
                    targetSqrDistance = Vector3.SqrMagnitude(targetOffset);
                    targetDistance = Mathf.Sqrt(targetSqrDistance);
                    if (targetDistance < allyPlayerDistance && targetDistance > 2.3f)
                    {
                        player = enemy;
                        aimTarget = player.transform;
                        enemyTarget = aimTarget;
                        navMeshAgent.SetDestination(enemyTarget.transform.position);
                    }
                }
            }
        }
        if (gameObject.CompareTag("Friend"))
        {
            if (player == null || aimTarget == null || enemyTarget == null)
            {
                SearchEnemy3();
            }
        }
        // Any movement, dodge or attack flag clears shieldOK every step, so a guard only holds
        // while the unit stays still.
        if (fireOK ||dodgeOK || dodgeROK || dodgeLOK || backWalkR || backWalkL || backWalk || foward || rightWalk || leftWalk)
        {
            shieldOK = false;
        }
        // UŒ‚”ÍˆÍ‚ÌÝ’è
        if (gameObject.name != "BigEnemy(Clone)")
		{
			maxShoothingDistance = 4;
		}
		else
		{
			maxShoothingDistance = 16;
		}
		minShoothingDistance = 0;
        // This keeps the unit from ever targeting its own transform.
        if (enemyTarget == gameObject.transform)
        {
            enemyTarget = null;
        }
        if (navMeshAgent.enabled)
		{
			// While attacking or shielding, the agent is held and the Walk bool is cleared each
			// step.
			if (fireOK || shieldOK)
			{
                if (navMeshAgent.isOnNavMesh)
                {
                    navMeshAgent.isStopped = true;
                }
                anim.SetBool("Walk", false);
			}

		}
		UpdateAIStates();
    }
	void TryReactToPlayer()
	{
        // 40% of calls dodge, 30% guard and 30% do nothing. With DodgeRoutine's 35% gate, that
        // makes a dodge about 14% and a guard about 10.5% of its passes.
        float rand = Random.value;
        if (rand < 0.4f)
        {
            StartCoroutine(Dodge());
        }
        else if (rand < 0.7f)
        {
            StartCoroutine(Guard());
        }
    }
    IEnumerator AttackCombo()
    {
        isBusy = true;
        anim.SetBool("Walk", false);
        navMeshAgent.isStopped = true;

        // Rolls of 0 and 1 (10% each) play Combo or Combo2. The other 80% chain Fire triggers.
        int pattern = Random.Range(0, 10);
        if (pattern == 0)
        {
            anim.SetTrigger("Combo");
            // This waits on the layer-0 state that is current when checked, until it has played
            // once through.
            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f);
        }
        else if (pattern == 1)
        {
            anim.SetTrigger("Combo2");
            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f);
        }
        else
        {
            int maxFireCount = 3; // Fire‚ª”­“®‚·‚é‰ñ”
            int currentFireCount = 1;

            anim.SetTrigger("Fire");

            // The loop starts at 1 and stops at 3, so it adds two more Fire triggers, three in
            // all. Each extra trigger waits until a Fire-tagged state is half played.
            while (currentFireCount < maxFireCount)
            {
                yield return new WaitUntil(() =>
                    anim.GetCurrentAnimatorStateInfo(0).IsTag("Fire") &&
                    anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f);

                anim.SetTrigger("Fire");
                currentFireCount++;

                yield return new WaitForSeconds(0.05f);
            }

            // If no layer-0 state has the Fire tag, these waits never finish and isBusy stays set.
            yield return new WaitUntil(() =>
                anim.GetCurrentAnimatorStateInfo(0).IsTag("Fire") &&
                anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f);
        }

        // Restoring the agent and stamping lastActionTime here starts the attackInterval cooldown
        // from the end of the combo.
        navMeshAgent.isStopped = false;
        lastActionTime = Time.time;
        isBusy = false;
    }

	IEnumerator Dodge()
    {
        isBusy = true;
        navMeshAgent.isStopped = true;
		// Each of the three dodge clips has a one-in-three chance, blended in over 0.2 s.
		int pattern = Random.Range(0, 3);
		if(pattern == 0)
		{
			anim.CrossFade("Dodge", 0.2f);
		}
		if (pattern == 1)
		{
			anim.CrossFade("DodgeR", 0.2f);
		}
        if (pattern == 2)
        {
            anim.CrossFade("DodgeL", 0.2f);
        }
        // isBusy is released after 0.3 s, but the agent stays stopped until FixedUpdate's chase
        // code clears isStopped.
        yield return new WaitForSeconds(0.3f);
        isBusy = false;
    }
    IEnumerator Guard()
    {
        isBusy = true;
        navMeshAgent.isStopped = true;
        anim.SetTrigger("Shield");
        // The Shield trigger alone is set here, and the unit stays busy for 0.5 s.
        yield return new WaitForSeconds(0.5f);
        isBusy = false;
    }

    IEnumerator HitStun()
    {
        isHitStunned = true;
        navMeshAgent.isStopped = true;
        yield return new WaitForSeconds(0.1f);
        isHitStunned = false;
        // This clears isBusy at the end even when another coroutine set it.
        isBusy = false;
    }
    public void Effect()
	{
		// No crack effect spawns while a hit is being absorbed. Otherwise the effect is spawned at
		// effectPoint and destroyed after 2 s.
		if (damageOnce == true)
		{
			return;
		}
		GameObject g = Instantiate(crackEffect, effectPoint.transform.position, effectPoint.transform.rotation);
		Destroy(g, 2f);
	}
	public bool Sword1()
	{
		return colA;
	}
	public GameObject Rooter()
	{
		return rooter;
	}
	public bool Breaker()
	{
		return enemyBreaker;
	}
	public void Reaction()
	{
		anim.SetTrigger("React");
	}
	public float AttackReturn()
	{
		return enemyAttackPoint;
	}
	public void BBoxOn()
	{
        // BBoxOn and BBoxOff switch both flags together, and Breaker and Sword1 report them.
        enemyBreaker = true; colA = true;
    }
    public void BBoxOff()
    {
        enemyBreaker = false; colA = false;
    }
    public float DefenseReturn()
	{
		return enemyDefenseP;
	}
	public void WallStop1(bool colliding)
	{
		// Only Friend-tagged units record wall contact from WallStop1.
		if (gameObject.tag == "Friend")
		{
			wallCol1 = colliding;
		}
	}
	public void WallStop2(bool colliding)
	{

	}
	public void DamageAnim()
	{
		anim.SetTrigger("Damage");
	}
	public void AttackDelay()
	{
		// Ending an attack clears fireOK, so UpdateAttack may pick again, and turns off both hand
		// colliders.
		fireOK = false;
		LBoxOff();
		RBoxOff();
	}
	/// <summary>
	/// Each of the five End methods clears all five direction bools on the animator but resets only
	/// its own movement flag.
	/// </summary>
	void RightEnd()
	{
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		anim.SetBool("Back", false);
		anim.SetBool("BackL", false);
		anim.SetBool("BackR", false);
		rightWalk = false;
	}
	void LeftEnd()
	{
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		anim.SetBool("Back", false);
		anim.SetBool("BackL", false);
		anim.SetBool("BackR", false);
		leftWalk = false;
	}
	void BackEnd()
	{
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		anim.SetBool("Back", false);
		anim.SetBool("BackL", false);
		anim.SetBool("BackR", false);
		backWalk = false;
	}
	void BackEndR()
	{
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		anim.SetBool("Back", false);
		anim.SetBool("BackL", false);
		anim.SetBool("BackR", false);
		backWalkR = false;
	}
	void BackEndL()
	{
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		anim.SetBool("Back", false);
		anim.SetBool("BackL", false);
		anim.SetBool("BackR", false);
		backWalkL = false;
	}
	public void BlockAnim()
	{
		anim.SetTrigger("Block");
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
		audioSource.PlayOneShot(swordSwingSound);
	}
	public void FootP()
	{
		// The foot sound plays at the unit's position with volume 2, through a temporary source
		// rather than audioSource.
		AudioSource.PlayClipAtPoint(footSound, transform.position,2);
	}
	public void SBoxOff()
	{

		shieldOK = false;
	}
	public void SBoxOn()
	{

		shieldOK = true;
	}
	public void LBoxOff()
	{
		// LBoxOff checks sword for null, but LBoxOn does not, so LBoxOn needs the collider found
		// in Start.
		if (sword != null)
		{
			swordB.enabled = false;
		}

	}
	public void EFF3()
	{

	}
	public void BashReact()
	{
		anim.SetTrigger("BashR");
	}
	public void LBoxOn()
	{

		swordB.enabled = true;



	}
	public void RBoxOn()
	{
		if (sword2 != null)
		{
			swordB2.enabled = true;
		}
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
	void KickDelay()
	{
		kickOK = false;
	}
	public void FootBOff()
	{
		footB.enabled = false;
	}
	public void FootBOn()
	{
		footB.enabled = true;
	}
	public void JumpA()
	{
		anim.SetTrigger("Jump2");

	}
	public void DamageOff()
	{
		damageOnce = false;
	}
	void DamageDelay()
	{
        // DamageDelay runs 0.13 to 0.4 s after a hit. Clearing damageOnce ends the window in which
        // further hits are ignored.
        isHitStunned = false;
        damageOnce = false;
        
	}
	public BoxCollider ShieldB()
	{
		return shieldB;
	}

	public void ShieldE()
	{
		// ShieldE disables the shield collider for Enemy- and Friend-tagged units and clears
		// shieldOK, which SBoxOff then clears again.
		shieldOK = false;
		if (shieldB != null)
		{
			// “G‚ª”j‰ó‚³‚ê‚ÄŽg—p‚Å‚«‚È‚­‚È‚é‚È‚çƒRƒƒ“ƒgƒAƒEƒg
			if (gameObject.CompareTag("Enemy") || gameObject.CompareTag("Friend"))
			{
				shieldB.enabled = false;
			}
		}
		SBoxOff();

	}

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
	void FireDelay()
	{
		fireOK = false;
	}
	public bool Shield()
	{
		return shieldOK;
	}
	public void BackA()
	{
		// BackA resets the movement flags only. The animator bools stay as they are until one of
		// the End methods runs.
		backWalk = false;
		backWalkL = false;
		backWalkR = false;
		leftWalk = false;
		rightWalk = false;
	}
	private void SearchEnemy()
	{
		// SearchEnemy does not reset nearDis, so a candidate must beat the smallest distance found
		// by any earlier search that shares the field.
		foreach (GameObject junk in junkP)
		{
			if (junk != null)
			{
				tmpDis = Vector3.Distance(junk.transform.position, transform.position);
			}

			if (nearDis == 0 || nearDis > tmpDis)
			{
				nearDis = tmpDis;
				aimTarget2 = junk.transform;
				enemyTarget2 = aimTarget2;
			}
		}
	}
	private void SearchHouse()
	{
		// About 29 calls in 30 search the objects tagged House, and the remaining call returns
		// without a search.
		if (Random.Range(0, 30) != 0)
		{
			GameObject[] houses = GameObject.FindGameObjectsWithTag("House");
			if (houses.Length != 0)
			{
				foreach (GameObject house in houses)
				{

					if (house != null)
					{
						tmpDis = Vector3.Distance(house.transform.position, transform.position);
					}

					if (nearDis == 0 || nearDis > tmpDis)
					{
						nearDis = tmpDis;
						aimTarget = house.transform;
						enemyTarget = aimTarget;
					}
				}
			}
		}

	}
	private void SearchEnemy2()
	{
			// SearchEnemy2 copies the Player object found in this FixedUpdate step. When none
			// exists the old aim and target references are kept.
			player = actor;

		if (player != null)
		{
			aimTarget = player.transform;
			enemyTarget = aimTarget;
		}
	}
	/// <summary>
	/// In 70% of calls the ally takes the nearest enemy, but falls back to the player when the last
	/// measured player distance (allyPlayerDistance) is smaller. In the other 30% it goes to the
	/// player. nearDis starts afresh on each call.
	/// </summary>
	private void SearchEnemy3()
	{
		nearDis = 0;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		int pattern = Random.Range(0, 10);
		if (pattern < 7)
		{
			if (enemies.Length != 0)
			{
				foreach (GameObject enemy in enemies)
				{
					tmpDis = Vector3.Distance(enemy.transform.position, transform.position);
					if (actor != null)
					{
						playerDistance = Vector3.Distance(actor.transform.position, transform.position);
					}

					if (nearDis == 0 || nearDis > tmpDis)
					{
						nearDis = tmpDis;
						player = enemy;
						aimTarget = player.transform;
						enemyTarget = aimTarget;
						// Example: an enemy at 6 with allyPlayerDistance 4 turns the choice back
						// to the player, but nearDis stays 6, so a later enemy at 5 still replaces
						// the player.
						if (allyPlayerDistance < tmpDis)
						{
							player = actor;
							if (player != null)
							{
								aimTarget = player.transform;
								enemyTarget = aimTarget;
							}
						}
					}
				}
			}
		}
		else
		{
			player = actor;
			if (player != null)
			{
				aimTarget = player.transform;
			}
			// In this 30% branch, when no Player object exists, enemyTarget copies whatever
			// aimTarget held before.
			enemyTarget = aimTarget;
		}
	}

	protected virtual void UpdateAIStates()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		if (enemyTarget != null)
		{
			UpdateFollow();
		}
		else
		{
			// With no target the agent speed falls back to runSpeed.
			navMeshAgent.speed = runSpeed;
		}
		if (player == null && gameObject.CompareTag("Friend"))
		{
			SearchEnemy3();
		}
	}
	protected virtual void UpdateFollow()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		if (enemyTarget == null || navMeshAgent.enabled == false)
			return;

		distance = Vector3.Distance(transform.position, enemyTarget.position);
		navMeshAgent.stoppingDistance = stoppingFollowDistance;
		// Example: distance 6 gives run speed 3, and distance 12 leaves the speed unchanged.
		if (distance <= followWalkDistance)
			navMeshAgent.speed = walkSpeed;
		else if (distance <= followRunDistance)
			navMeshAgent.speed = runSpeed;
		else if (distance <= followSprintDistance)
			navMeshAgent.speed = sprintSpeed;
		// An ally following the player, or an enemy whose target is tagged Dummy, only adjusts
		// speed here and does not roll attacks.
		if (gameObject.CompareTag("Friend") && player == actor)
		{
			return;
		}
		if (player != null && gameObject.CompareTag("Enemy") && player.CompareTag("Dummy"))
		{
			return;
		}
		if (player == null && gameObject.CompareTag("Friend"))
		{
			SearchEnemy3();
		}
		UpdateAttack();
	}
	public void DodgeDelay1()
	{

	}
    public void BodyA()
	{
		
	}
	public void DodgeN()
	{
	}

	public void UpdateAttack()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		//“GÝ’è
		if (enemyTarget == null)
		{
			return;
		}
		if (enemyTarget != null)
		{
			targetOffset = enemyTarget.transform.position - transform.position;
			targetSqrDistance = Vector3.SqrMagnitude(targetOffset);
			targetDistance = Mathf.Sqrt(targetSqrDistance);
		}
		// The unit turns only while not attacking, so the facing at the moment of the trigger
		// carries through the swing.
		if (fireOK == false)
		{

			//“G‚Ì‚‚³‚©‚ç–Ú•W‚Ì‚‚³ˆˆŒöŽ®‚ð—p‚¢‚ÄŒü‚«‚ð‡‚í‚¹‚é
			//…•½‚Í‚g³–ÊŽ_“_ŒüV–Ú•W•ûŒü V…•½‚ð‚ ‚í‚¹‚é
			//‚ï‚ª‚Ý ‚‚‚³•ûŒüS–Ú•WˆÊ’u S‚‚³•ûŒü
			Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
		}
		if (enemyTarget != null)
		{
			Vector3 targetPositionNoY = enemyTarget.transform.position - transform.position;
			targetPositionNoY.y = 0;
			Vector3 myForwardNoY = transform.forward;
			myForwardNoY.y = 0;
			//plan‚ÅƒpƒXŒõŒ¹‚ÉˆÊ’uî•ñ‚ð“n‚·‚Æ–ß‚è’l
			if (Vector3.Angle(myForwardNoY, targetPositionNoY) < 40 && targetDistance < maxShoothingDistance)
			{
				int pattern2 = Random.Range(0, 50);
				// Of the 50 rolls, 0 to 39 (80%) attack. The inner roll then gives Fire on 0 to 4,
				// Combo on 5 and 6, and Combo2 on 7 to 9, so Fire, Combo and Combo2 take 40%, 16%
				// and 24% of eligible calls.
				if (pattern2 < 40 && !shieldOK && !fireOK)
				{
					if (navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.isStopped = true;
					}
					int pattern = Random.Range(0, 10);
					if (pattern < 5)
					{
						anim.SetTrigger("Fire");
						fireOK = true;
					}
					if (pattern >= 5 && pattern < 7)
					{
						anim.SetTrigger("Combo");
						fireOK = true;
					}
					if(pattern >= 7)
					{
						anim.SetTrigger("Combo2");
						fireOK = true;
					}
				}
				// A BigEnemy gets only the attack roll, with no shield or dodge.
				if (gameObject.name == "BigEnemy(Clone)")
				{
					return;
				}
				// Rolls of 40 to 44 (10%) raise the shield, and only when no other movement or
				// action flag is set.
				if (pattern2 >= 40 && pattern2 < 45 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR  && !foward)
				{
					if (navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.isStopped = true;
					}
					anim.SetTrigger("Shield");
					shieldOK = true;
				}
                // Rolls of 45 to 49 dodge, and only when the target is under 2 units away. Invoke
                // clears dodgeOK 1.3 s later.
                if (pattern2 >= 45 && pattern2 < 50 && dodgeOK == false && targetDistance < 2 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
				{
					dodgeOK = true;//ÅŒã‚ÉƒŠƒZƒbƒg
					if (navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.isStopped = true;
					}
					walkOK = false;
					anim.SetBool("Walk", false);
					anim.SetTrigger("Dodge");
					Invoke("DodgeDelay", 1.3f);
				}
                if (gameObject.CompareTag("Enemy") && pattern2 >= 130)
				{
					int pattern = Random.Range(0, 80);
					if (attackOK == true && pattern < 10 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
					{
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.isStopped = true;
						}
						anim.SetTrigger("Shield");
						shieldOK = true;
					}
					if (attackOK == true && pattern >= 10 && pattern < 20 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
					{
						dodgeOK = true;//ÅŒã‚ÉƒŠƒZƒbƒg
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.isStopped = true;
						}
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("Dodge");
						Invoke("DodgeDelay", 1.3f);
					}
					if (pattern>=20 && pattern<40 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
					{
						dodgeLOK = true;//ÅŒã‚ÉƒŠƒZƒbƒg
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.isStopped = true;
						}
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("DodgeL");
						Invoke("DodgeDelayL", 1.3f);
					}
					if (pattern >= 40 && pattern < 60 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
					{
						dodgeROK = true;//ÅŒã‚ÉƒŠƒZƒbƒg
						if (navMeshAgent.isOnNavMesh)
						{
							navMeshAgent.isStopped = true;
						}
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("DodgeR");
						Invoke("DodgeDelayR", 1.3f);
					}
					if (pattern >= 60 && pattern < 70 && !shieldOK && !fireOK)
					{
						fireOK = true;
						anim.SetTrigger("Combo");
					}
					if (pattern >= 70 && pattern < 80 && !shieldOK && !fireOK)
					{
						fireOK = true;
						anim.SetTrigger("Combo2");
					}
				}

			}
		}
	}
    private void OnTriggerEnter(Collider other)
    {
		if (gameObject.CompareTag("Enemy"))
		{
			if (killOnce == true)
			{
				anim.SetTrigger("Death");
				return;
			}
		}
        // When not shielding, a BSword hit deals playerAP2 minus enemyDP. When shielding, it deals
        // no damage and plays the block effect, sound and SDamage animation instead. Either way,
        // hits are ignored for 0.2 s.
        if (other.gameObject.tag == "BSword")
        {
            Debug.Log("HIT");
            // ‚¢‚¸‚ê‚à
            if (damageOnce == false && shieldOK == false)
            {
                damageOnce = true;
                GetComponent<EnemyHealth>().TakeDamage(other.transform.position,other.transform.position, playerAP2 - enemyDP, other, null);
                way1 = false;
                Invoke("DamageDelay", 0.2f);
            }
            if (damageOnce == false && shieldOK == true )
            {
                damageOnce = true;
                GameObject g = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
                audioSource.PlayOneShot(blockSound);
                anim.SetTrigger("SDamage");
                Destroy(g, 0.8f);
                way1 = false;
                Invoke("DamageDelay", 0.2f);
            }

        }
        // A Mine hit removes the mine and deals half of playerAP minus enemyDP. Destroy is
        // deferred to the end of the frame, so other.transform is still valid for the damage call.
        if (other.gameObject.tag == "Mine" && damageOnce == false)
        {
            damageOnce = true;
            anim.SetTrigger("Damage");
            EnemyHealth enemyH = GetComponent<EnemyHealth>();
            Destroy(other.gameObject);
            enemyH.TakeDamage2(other.transform.position, other.transform.position, (playerAP - enemyDP) * 0.5f, other, null);
            Invoke("DamageDelay", 0.4f);
        }
		// A TSword hit freezes the unit: the animator and agent are turned off and the stop effect
		// is shown until the Stop coroutine undoes this 5 s later.
		if (other.gameObject.tag == "TSword" && damageOnce == false)
		{
			damageOnce = true;
			audioSource.PlayOneShot(stopSound);
			Destroy(other.gameObject);
			anim.enabled = false;
			stop = true;
			stopEffect.SetActive(true);
			navMeshAgent.enabled = false;
			StartCoroutine("Stop");
			Invoke("DamageDelay", 0.4f);
		}

	}
	IEnumerator Stop()
	{
		yield return new WaitForSeconds(5);
		stop = false;
		anim.enabled = true;
		navMeshAgent.enabled = true;
        stopEffect.SetActive(false);
    }
	private void OnCollisionEnter(Collision collision)
	{
		if (gameObject.CompareTag("Enemy"))
		{
			// Enemy units dodge only on touching a body-tagged collider, while Friend units dodge
			// on any collision. dodgeOK keeps a second dodge from starting within 1.3 s.
			if (collision.gameObject.CompareTag("body"))
			{
				if (dodgeOK == false)
				{
					dodgeOK = true;//ÅŒã‚ÉƒŠƒZƒbƒg
					navMeshAgent.isStopped = true;
					walkOK = false;
					anim.SetBool("Walk", false);
					anim.SetTrigger("Dodge");
					Invoke("DodgeDelay", 1.3f);
				}
			}
		}
		if (gameObject.CompareTag("Friend"))
		{
			if (dodgeOK == false)
			{
				dodgeOK = true;//ÅŒã‚ÉƒŠƒZƒbƒg
				navMeshAgent.isStopped = true;
				walkOK = false;
				anim.SetBool("Walk", false);
				anim.SetTrigger("Dodge");
				Invoke("DodgeDelay", 1.3f);
			}
		}
	}
	private void OnParticleCollision(GameObject other)
	{
		// A PFlame particle hit deals 20% of playerAP1 minus enemyDP at bloodPos and blocks
		// further hits for 0.13 s.
		if (other.gameObject.tag == "PFlame" && damageOnce == false)
		{
			damageOnce = true;
			EnemyHealth enemyH = GetComponent<EnemyHealth>();
			enemyH.TakeDamage2(bloodPos, bloodPos,(playerAP1 * 0.2f) - enemyDP, null, null);
			anim.SetTrigger("Damage");
			way2 = false;
				
			Invoke("DamageDelay", 0.13f);
			return;

		}
	}
	public void Mat()
	{
	}
	public bool BigDamage()
	{
		return bigDamage;
	}
	public void BigDOn()
	{
		bigDamage = true;
	}
	public void BigDOff()
	{
		bigDamage = false;
	}
	public void DodgeA()
	{
		// DodgeA clears every dodge flag and foward in one call, so UpdateAttack can pick again.
		dodgeLOK = false;
		dodgeROK = false;
		dodgeOK = false;
		foward = false;
	}
	public void Slash1()
	{
	}
	public void Dodge1()
	{
	}
	public void Dodge2()
	{
	}
	public void Dodge3()
	{
	}
	public void Dodge4()
	{
	}
	public void AnimE()
	{
	}
	public void StaminaMinus()
	{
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
	public void Land()
	{

	}
	public void EraseEnd()
	{
	}
	public void AttackMinus()
	{
	}
	public void DefenseMinus()
	{
	}
	public void AvoidanceMinus1()
	{
	}
	public void AvoidanceMinus2()
	{
	}
	public void AvoidanceMinus3()
	{
	}
	public void EnemyHit(GameObject other)
	{

		if (killOnce)
		{
			return;
		}
		if (damageOnce == false && shieldOK == false )
		{
			damageOnce = true;
			player = null;
			enemyTarget = null;
            // The attacker's root object becomes the new player and target, so the unit turns on
            // whoever hit it.
            player = other.gameObject.transform.root.gameObject;
			enemyTarget = player.transform;
			anim.SetTrigger("Damage");
            enemyHealth.TakeDamage(bloodPos, bloodPos,playerAP * deathAP, other.gameObject.GetComponent<MeshCollider>(), null);
			Invoke("DamageDelay", 0.2f);
			way2 = false;
            return;
        }
        if (damageOnce == false && shieldOK == true )
		{
			damageOnce = true;
			player = other.gameObject.transform.root.gameObject;
			enemyTarget = player.transform;
			GameObject g = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
            // A blocked hit still deals half the damage, playerAP / 2 * deathAP, and shows the
            // blade effect.
            enemyHealth.TakeDamage(bloodPos, bloodPos,playerAP / 2 * deathAP, other.gameObject.GetComponent<MeshCollider>(), null);
			anim.SetTrigger("SDamage");
			audioSource.PlayOneShot(blockSound);
				
			Destroy(g, 0.8f);
			way2 = false;
			Invoke("DamageDelay", 0.2f);
            return;
        }
	}
	IEnumerator Stun()
	{
		// After stunTime seconds, Stun clears the Stun animator bool and the stop effect and lets
		// FixedUpdate run again.
		yield return new WaitForSeconds(stunTime);
		anim.SetBool("Stun", false);
		stopEffect.SetActive(false);
        inStun = false;
	}
}
