/*
 * Handles the player's shooting, jumping and crystal pickup. The Fire action in the Firearm map
 * shoots once when performed. It keeps shooting every 0.2 seconds while held, as long as the
 * firearm reports firing. Each shot is a raycast from the camera that damages any EnemyHealth it
 * hits. Jumps and crystals are reported to the GameManager2 object found by name, which spends
 * boost and counts crystals.
 */
using UnityEngine;
using Taltetix.FPSFramework;
using EnemyAI;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using TMPro;

public class PlayerControllerA : MonoBehaviour
{
    public AudioClip jumpSound;
    private AudioSource audioSource;
    private UnityEngine.CharacterController controller;
    private bool isJumping;
    public float range = 100f;   
    public float damage = 2f;
    public Transform firePoint;
    private float fireRate = 0.2f;
    private float nextFireTime = 0f;

    [Header("Input System")]
    public UnityEngine.InputSystem.InputActionAsset inputActions;
    private InputAction fireAction;
    public LayerMask hittableLayers;
    public GameObject mainCamera;
    public GameObject fireArmA;
    private Firearm fireA;
    private bool isFire;
    private float boostNumber;
    private GameObject gameManager;
    private GameManager2 manager;
    private bool itemOnce;
    public TextMeshProUGUI pickUpText;
    void Start()
    {
        gameManager = GameObject.Find("GameManager2");
        manager = gameManager.GetComponent<GameManager2>();
        fireA = fireArmA.GetComponent<Firearm>();
        controller = GetComponent<UnityEngine.CharacterController>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Passing false returns null instead of throwing, so the asset must contain a Firearm map
        // with a Fire action. OnEnable runs before Start, so inputActions must already be
        // assigned.
        var fireMap = inputActions.FindActionMap("Firearm", false);
        fireAction = fireMap.FindAction("Fire", false);
        fireAction.performed += OnFirePerformed;
        fireAction.Enable();
    }

    private void OnDisable()
    {
        fireAction.performed -= OnFirePerformed;
        fireAction.Disable();
    }

    void Update()
    {
        // Whenever the pickup prompt reads "F | X", it is replaced with "X".
        if(pickUpText.text == "F | X"){
            Debug.Log("MOJI");
            pickUpText.text = "X";
        }
        manager = gameManager.GetComponent<GameManager2>();
        // Boost is read from the manager each frame. A jump needs boost above zero, the player
        // grounded and Button0 pressed, and isJumping blocks another jump for 1.5 seconds.
        boostNumber = manager.BoostNumber();
         // Holding fire repeats shots every fireRate seconds. The performed callback also sets
         // nextFireTime, so this check waits 0.2 seconds after a press before shooting again.
         if (fireAction.ReadValue<float>() > 0.5f && Time.time >= nextFireTime && fireA.isFiring)
        {
            nextFireTime = Time.time + fireRate;
            Shoot();
        }
       if (controller.isGrounded && boostNumber != 0 && Input.GetKeyDown(KeyCode.Joystick1Button0) && !isJumping) 
        {
            isJumping = true;
            manager.UseBoost();
            audioSource.PlayOneShot(jumpSound);
            Invoke("JDelay", 1.5f);
        }
    }

    void JDelay(){
        isJumping = false;
    }

    void OnFirePerformed(InputAction.CallbackContext context)
    {
        Debug.Log("FIRE");
        nextFireTime = Time.time + fireRate;
        Shoot();
    }

    void Shoot()
    {
        RaycastHit hit;
        // The ray reaches the gun's range.
        if (Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out hit, range, hittableLayers))
        {

            EnemyHealth enemy = hit.collider.GetComponent<EnemyHealth>();
            if (enemy != null)
            {
                // Applies the fixed damage value at the hit point.
                enemy.TakeDamage(hit.point, hit.point, damage, null, null);
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // itemOnce ignores further crystals for 0.6 seconds after one is collected.
        if(other.gameObject.tag == "Crystal" && !itemOnce){
            itemOnce = true;
            Destroy(other.gameObject);
            manager.GetCrystal();
            Invoke("ItemD", 0.6f);
        }
    }

    void ItemD(){
        itemOnce = false;
    }
}
