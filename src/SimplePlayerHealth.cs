using UnityEngine;
using System.Collections;
using TMPro;
/// <summary>
/// Basic player health script that controlls a DobleBar UI and send "TakeDamage" and 
///"TakeDamage2" messages to player
/// Feel free to modify it
/// </summary>

public class SimplePlayerHealth : HealthManager
{
    public Transform canvas;
    public GameObject hurtPrefab; //see the Hurting Canvas asset      
    public DobleBar hpBar; //add the DobleBar ui to this script    
    public GameObject hpText;
    public AudioClip deathSound;
    public AudioClip damageSound; //when player get damage to play sound
    public GameObject damageEffect; //like Unity Standart Assets with small chances to show blood on the player body
    public AudioClip damageSound2; //when player get damage to play sound
    public GameObject damageEffect2; //like Unity Standart Assets with small chances to show blood on the player body
    public GameObject fpsCamera; //for bloodScreen effect
    private bool isCollidingWithCharacter;
    private bool damageOnce;

    /// <summary>
    /// HPMax is still 0 here; Start assigns the real starting value.
    /// </summary>
    private float health = HPMax; //current player health
    private float healthF = healthFMax;
    private CameraFilterPack_AAA_Blood_Hit bloodC;

    private Animator anim;
    private HurtHUD hurtUI;
    private bool healthFull;        
    private GameObject gameManager;
    private GameManager2 manager;   
    public float decayFactor = 0.8f;

    /// <summary>
    /// Static, so the maximum is shared by every Player and Friend instance and survives scene
    /// loads.
    /// </summary>
    private static float HPMax;
    /// <summary>
    /// Also static; HPMaxPlus and FriendHPPlus raise it for every Friend at once.
    /// </summary>
    public static float healthFMax = 100; //max Friend health    
    private bool deathOnce;
    private bool  healthOnce;
    private float oxy;
    private bool oneKill;
    private bool rain;
    private float defenseP;
    private int maskNumber;
    private float beta;
    private AudioSource audioSource;
    private bool isDamageLocked = false;
    private int dayNumber;
    private Rigidbody rb;
    private Vector3 lastSafePosition;
    

    //local references
    private void Start()
    {
        rb = GetComponent<Rigidbody>();

        gameManager = GameObject.Find("GameManager2");
        manager = gameManager.GetComponent<GameManager2>();
        dayNumber = manager.DayNumber();

        audioSource = GetComponent<AudioSource>();        
        bloodC = fpsCamera.GetComponent<CameraFilterPack_AAA_Blood_Hit>();
        bloodC.enabled = false;
        // A saved maximum is used only after day 0; day 0 always starts at 100.
        if(PlayerPrefs.HasKey("HPMax") && dayNumber != 0)
        {
            HPMax = PlayerPrefs.GetFloat("HPMax");
        }
        else
        {
            HPMax = 100;            
        }

        Debug.Log(HPMax);


        health = HPMax;
        anim = GetComponent<Animator>();
        // Listener pause is global; clearing it lets this scene's sounds play.
        AudioListener.pause = false;

        //hurt hud
        hurtUI = gameObject.AddComponent<HurtHUD>();
        hurtUI.Setup(canvas, hurtPrefab, decayFactor, transform);
    }

    // A message coming from Shoot script. They both should share same parameters. This is a kind of a standard
    //You can change or remove parameters but you will need to modify Shoot script that sendmessages

    /// <summary>
    /// use this message for FPSController damages e.g Shoot,Kick
    /// </summary>        
    /// <param name="damage">damage dealing</param>
    /// <param name="location">position of damage start</param>
    /// <param name="direction">direction that target recieve damage,used for sending hit force</param>
    /// <param name="bodyPart">collider of hitted part for more detailed hits(legs,head etc)</param>
    /// <param name="origin">who did this hit</param>
    public override void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin)
    {

        //play a damage sound
        audioSource.PlayOneShot(damageSound);
        //Create and destroy effect
        Destroy(Instantiate(damageEffect, location, transform.rotation), .6f);

        // One script serves both Player and Friend; the tag picks which health and UI change.
        if (gameObject.tag == "Player")
        {

            if (maskNumber == 5)
            {
                // Mask 5 reduces damage: 13 becomes 10.
                health -= damage / 1.3f;            
            }
            else
            {
                health -= damage;
            }

            //health bar
            hpBar.UpdateBar(health, HPMax);

        }
        else if (gameObject.tag == "Friend")
        {
            healthF -= damage;
            // Shows whole points only: 42.7 of 100 reads 42/100.
            hpText.GetComponent<TextMeshProUGUI>().text = ((int)healthF).ToString() + "/"+ healthFMax.ToString(); 
        }
    }
    /// <summary>
    /// Second damage path: no mask reduction, no Friend text update, and the sound plays at volume
    /// 2 at this position.
    /// </summary>
    public override void TakeDamage2(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin)
    {

        //play a damage sound
        AudioSource.PlayClipAtPoint(damageSound2,transform.position, 2f);
        //Create and destroy effect
        Destroy(Instantiate(damageEffect2, location, transform.rotation), .6f);

        if (gameObject.tag == "Player")
        {

            health -= damage;


            //health bar
            hpBar.UpdateBar(health, HPMax);

        }
        else if (gameObject.tag == "Friend")
        {
            healthF -= damage;            
        }
    }

    private void Update()
    {
        // Requires an active Terrain in the scene.
        float terrainHeight = Terrain.activeTerrain.SampleHeight(transform.position);

        // More than 2 units under the ground restores the last position above that limit, raised
        // by 1.
        if (transform.position.y < terrainHeight - 2f)
        {
            transform.position = lastSafePosition + Vector3.up * 1f;
            Debug.Log("Fell below terrain — position restored.");
        }
        else
        {
            // Updated every frame not below the limit, so the restore point trails by one frame.
            lastSafePosition = transform.position;
        }

        //health control

        if (gameObject.tag == "Player")
        {
            if (health > 0)
            {
                hpBar.UpdateBar(health, HPMax);
            }
            //Perform dead operations
            else if (!dead && !deathOnce)
            {
                // Set first so the 5 s failure call is scheduled once, not every frame.
                deathOnce = true;
                if (gameObject.tag == "Player")
                {
                    Invoke("ReloadScene", 5f);
                }
            }
        }

        else if (gameObject.tag == "Friend")
        {
            if (healthF > 0)
            {
                // The Friend reuses hpBar, scaled to the Friend maximum.
                hpBar.UpdateBar(healthF, healthFMax);
                hpText.GetComponent<TextMeshProUGUI>().text = ((int)healthF).ToString() + "/" + healthFMax.ToString();                
            }
            else if (!dead && !deathOnce)
            {
                deathOnce = true;
                Death();               
            }
        }

    }

    private void FixedUpdate()
    {
        // Mask 6 regenerates only while health is below half the maximum.
        if (maskNumber == 6)
        {
            if (health < HPMax / 2)
            {
                StartCoroutine("Regain");
            }
        }
    }


    void ReloadScene() 
    {
        manager.Failed();
    }

    

    IEnumerator Regain()
    {
        yield return new WaitForSeconds(1f);

        while (true)
        {
            healthFull = true;
            // Gain is 0.005 * deltaTime per tick: about 0.00008 every 0.05 s at 60 fps.
            health = health + (.005f * Time.deltaTime);
            hpBar.UpdateBar(health, HPMax);
            // Clamps to exactly half the maximum and ends the coroutine.
            if (health >= HPMax / 2)
            {
                healthFull = false;
                health = HPMax / 2;
                hpBar.UpdateBar(health, HPMax);
                break;
            }
            yield return new WaitForSeconds(.05f);
        }
    }
    /// <summary>
    /// Raises both maxima and refills player health; the text shows the player's values.
    /// </summary>
    public void HPMaxPlus(int plus)
    {
        HPMax += plus;
        healthFMax += plus;
        health = HPMax;
        hpText.GetComponent<TextMeshProUGUI>().text = ((int)health).ToString() + "/" + HPMax.ToString();
    }
    public void FriendHPPlus()
    {
        healthFMax ++;
    }

    public void HealthZero() 
    {
        health = 0;
    }
    /// <summary>
    /// Play Death Animation
    /// </summary>
    void Death()
    {
        //Play Death
        anim.SetTrigger("Death");
        // Leaves 2 s for the Death animation before the object is disabled.
        Invoke("RealDeath", 2f);
    }
    void RealDeath()
    {
        // Retagging removes the object from the Player and Friend tag checks.
        gameObject.tag = "Finish";
        this.gameObject.SetActive(false);
    }

    public void HPMaxSet(float hp)
    {
        HPMax=hp;
        health = HPMax;
    }

    public float PHealth() 
    {
        return health; 
    }
    public float THealth()
    {
        return healthF;
    }
    public void SetHealthF(float hp) 
    {
        healthF = hp;
    }
    public void SetPHealth(float hp)
    {
        health = hp;
    }

    public float HPMaxTo() 
    {
        return HPMax;
    }

    /// <summary>
    /// Capped at HPMax; negative amounts are not floored at zero.
    /// </summary>
    public void HPPlus(float hp) 
    {        
            health += hp;
        if (health >= HPMax) 
        {
            health = HPMax;
        }
    }

    public void Bed()
    {
        health = HPMax;
    }

    public void HPMinus() 
    {
        // A fixed 0.05 drain per call; the caller's call rate sets the speed.
        health -= .05f;
        hpBar.UpdateBar(health, HPMax);
        hpText.GetComponent<TextMeshProUGUI>().text = ((int)health).ToString() + "/" + HPMax.ToString();
    }

	void OnTriggerEnter(Collider other)
    {
		// damageOnce blocks further Punch or EClaw hits until DamageDelay runs 0.6 s later.
		if(other.gameObject.tag == "Punch" && !damageOnce)
        {
            damageOnce = true;
            LockPositionForDamage(0.8f);
            bloodC.enabled = true;
            // Punch deals 5 and freezes the player 0.8 s; the manager receives the same 5.
            TakeDamage(transform.position + new Vector3(0,1f,0), transform.position + new Vector3(0, 1f, 0), 5, null, null);                
            Invoke("DamageDelay", .6f);
            manager.PlayerDamage(5f);
        }
        // Checked after Punch, so one contact never applies both hits.
        if (other.gameObject.tag == "EClaw" && !damageOnce)
        {
            damageOnce = true;
            LockPositionForDamage(0.6f);
            bloodC.enabled = true;
            // Claw deals 2 with a 0.6 s freeze.
            TakeDamage(transform.position + new Vector3(0, 1f, 0), transform.position + new Vector3(0, 1f, 0), 2, null, null);
            Invoke("DamageDelay", .6f);
            manager.PlayerDamage(2f);
        }
    }

    void DamageDelay()
    {
        bloodC.enabled = false;
        damageOnce = false;
    }

    public void LockPositionForDamage(float duration)
    {
        // A lock already running is neither extended nor restarted.
        if (!isDamageLocked)
        {
            StartCoroutine(DamageLockCoroutine(duration));
        }
    }

    private IEnumerator DamageLockCoroutine(float duration)
    {

        isDamageLocked = true;
        Vector3 lockedPosition = transform.position;

        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        // Kinematic keeps physics from moving the body while the position is held.
        bool wasKinematic = rb.isKinematic;
        rb.isKinematic = true;


        float elapsed = 0f;
        while (elapsed < duration)
        {
            // Position is rewritten every frame for the whole duration.
            transform.position = lockedPosition;
            elapsed += Time.deltaTime;
            yield return null;
        }

        rb.isKinematic = wasKinematic;
        isDamageLocked = false;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Optional: check if it's a CharacterController
        if (hit.collider.GetComponent<CharacterController>() != null)
        {
            isCollidingWithCharacter = true;
            StartCoroutine(LockDuringContact(0.2f)); // small dynamic lock
        }
    }

    private IEnumerator LockDuringContact(float duration)
    {
        // Skipped while a damage lock runs, since that lock already holds the position.
        if (isDamageLocked) yield break;

        Vector3 lockedPosition = transform.position;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            transform.position = lockedPosition;
            elapsed += Time.deltaTime;
            yield return null;
        }

        isCollidingWithCharacter = false;
    }

}
