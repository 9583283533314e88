/*
 * Runs a run of five missions. On each scene load it picks a random mission, shows its start
 * panel, and waits for a joystick press to spawn the player and enemies. Update then checks the
 * chosen mission's goal each frame and calls Success or Failed, which freeze play, switch to a sub
 * camera and record the result. The static dayNumber, missionTotalNumber and missionResults
 * survive scene loads, so Next can advance the day and reload. After the fifth mission, ToFinal
 * scores every result, assigns a rank and updates a ten-entry leaderboard kept in PlayerPrefs.
 * Other scripts report kills, damage and crystals through the public methods, and the boost meter
 * controls whether the player can jump.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Taltetix.FPSFramework;

public class GameManager2 : MonoBehaviour
{
    public DobleBar boostBar1;
    public GameObject player;
    public GameObject enemyMaster;
    public GameObject creatureMaster;
    public GameObject[] bgm;
    /// <summary>
    /// Holds the mission type chosen for each day, indexed by dayNumber. It is static so it
    /// persists across scene loads, and CalculateFinalResult reads it to pick each day's entry in
    /// the point tables.
    /// </summary>
    private static int[] missionTotalNumber = new int[5];
    public GameObject missionPanel;
    public GameObject missionText;
    public AudioClip buttonSound;
   
    public GameObject missionActNumberText;
    public GameObject missionNeedNumberText;
    public GameObject missionActNumberText2;
    public GameObject missionNeedNumberText2;
    public GameObject missionStartPanel;
    public GameObject missionFailedPanel;
    public GameObject missionSuccessPanel;
    
    public AudioClip missionStartSound;
    public GameObject subcamera;
    public GameObject missionHeadText;
    public GameObject pointObject;
    public AudioClip getCrystalSound;
    public GameObject crystalMaster;
    
    public GameObject totalPointText;
    public GameObject rankingStatusText;
    public GameObject[] rankingText;


    /// <summary>
    /// This is the number of days that CalculateFinalResult scores. It indexes the five-element
    /// static arrays, so it must stay at or below 5.
    /// </summary>
    public int totalMissions = 5;


    public GameObject rankPanel;

    /// <summary>
    /// Gives the points for a successful mission, indexed by mission type 0 to 4. randomRange at
    /// the same index gives the spread, so a type 3 win scores 200 plus a value from -40 to 40.
    /// </summary>
    private int[] basePoints = { 150, 120, 100, 200, 300 }; 
    private string finalRank = "";
    private int[] randomRange = { 30, 25, 20, 40, 50 };
    /// <summary>
    /// Records each day's outcome, 1 for success and 0 for failure. Success and Failed write it at
    /// index dayNumber, and only entries above zero earn points.
    /// </summary>
    private static int[] missionResults = new int[5];
    private List<int> rankings = new List<int>();
    /// <summary>
    /// Holds the leaderboard scores, in descending order once UpdateRanking has run. LoadRanking
    /// and DisplayRanking pad it with zeros up to MaxRanking entries.
    /// </summary>
    private List<int> topPoints = new List<int>();

    public AudioClip damageSound;
    public GameObject controller1;
    public GameObject controller2;

    public float timeRemaining;
    public TextMeshProUGUI countdownText;
    public AudioSource beepSound;
    public AudioClip beepEndSound;
    private bool beepEndOnce;
    /// <summary>
    /// This is the countdown value at which the next beep plays. It starts one second below the
    /// mission time and drops by one after each beep, giving one beep per second.
    /// </summary>
    private float nextBeepTime;

    private bool control1;
    private bool finalOK;
    private AudioListener camL;
    private float pointDistance;
    /// <summary>
    /// Zero-based index of the current mission. It is static so Next can advance it across scene
    /// reloads, and a value of 0 tells Start to clear the per-day arrays.
    /// </summary>
    public static int dayNumber;
    private bool success;
    private bool missionEnd;
    private Animator startPanelAnim;
    private Animator failedPanelAnim;
    private Animator successPanelAnim;
    private bool questEnd;
    private AudioSource audioSource;
    /// <summary>
    /// Debounces joystick presses: it is set when a press is handled and cleared by ButtonDelay 0.6
    /// seconds later.
    /// </summary>
    private bool buttonOnce;
    /// <summary>
    /// Mission types are 0 defeat enemies, 1 crystals plus creatures on a timer, 2 creatures then
    /// reach a point on a timer, 3 deal damage, and 4 defeat enemies within a limit on damage
    /// taken.
    /// </summary>
    private int missionType;
    private int enemyDestroyNeedNumber;
    private int enemyDestroyNumber;
    private int crystalGetNeedNumber;
    private int crystalGetNumber;
    private float pointReachTime;
    private bool pointReach;
    private float enemyDamageNeedNumber;
    private float enemyDamageNumber;
    private float playerDamageNeedNumber;
    private float playerDamageNumber;
    private int enemyType;
    private int missionNumber;
    private bool gameStart;
    private float boostNumber;
    private FirstPersonController playerA;
    /// <summary>
    /// Failed sets this when the player's health is zero or below, so the continue press leads to
    /// GameOver instead of the next day.
    /// </summary>
    private bool gameOverOK;
    private int totalPurgeEssence;
    private const int MaxRanking = 10;
    void Start()
    {
        // A run begins with dayNumber 0, so the stored mission types and results from an earlier
        // run are cleared here. Later days keep them for scoring.
        if(dayNumber == 0){
            for (int i = 0; i < missionTotalNumber.Length; i++)
            {
                missionTotalNumber[i] = 0;
                missionResults[i] = 0;
            }
        }
        controller1.SetActive(true);
        controller2.SetActive(false);
        LoadRanking();
        rankPanel.SetActive(false);
        crystalMaster.SetActive(false);
        // The sub camera's AudioListener stays off while the player is active. Success and Failed
        // enable it when they hide the player.
        camL = subcamera.GetComponent<AudioListener>();
        camL.enabled = false;
        subcamera.SetActive(false);
        enemyMaster.SetActive(false);
        creatureMaster.SetActive(false);
        missionNeedNumberText.SetActive(false);
        missionActNumberText.SetActive(false);
        missionActNumberText2.SetActive(false);
        missionNeedNumberText2.SetActive(false);
        countdownText.gameObject.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        missionStartPanel.SetActive(false);
        missionFailedPanel.SetActive(false);
        missionSuccessPanel.SetActive(false);
        startPanelAnim = missionStartPanel.GetComponent<Animator>();
        failedPanelAnim = missionFailedPanel.GetComponent<Animator>();
        successPanelAnim = missionSuccessPanel.GetComponent<Animator>();
        bgm[0].SetActive(false);
        bgm[1].SetActive(false);
        bgm[2].SetActive(false);
        bgm[3].SetActive(false);

        
       
        playerA = player.GetComponent<FirstPersonController>();
        // Boost starts full, and UseBoost and GainBoost keep it within 0 to 100.
        boostNumber = 100;

        
        // The mission is chosen and its start panel shown three seconds after the scene starts.
        Invoke("Mission", 3f); 

    }

   
    void Update()
    {   
        // Checked every frame: an empty boost meter blocks jumping through the player's
        // controller, and any remaining boost re-enables it.
        if(boostNumber == 0){
            playerA.JumpOff();
        }else{
            playerA.JumpOn();
        }

        // Starting needs the start panel to be visible, so the press only works after Mission has
        // run. gameStart then prevents a second start.
        if(!gameStart && missionStartPanel.activeSelf && Input.GetKeyDown(KeyCode.Joystick1Button2) && !buttonOnce){
            buttonOnce = true;
            audioSource.PlayOneShot(buttonSound);
            gameStart = true;
            if(missionType == 2){
                // Type 2 places the target point on a random object tagged Dummy1, so the scene
                // needs at least one such object.
                GameObject[] groundObjects = GameObject.FindGameObjectsWithTag("Dummy1");
                int randomIndex = Random.Range(0, groundObjects.Length);
                GameObject objectToPlace = groundObjects[randomIndex];
                Instantiate(pointObject, objectToPlace.transform.position, transform.rotation);
            }
            if(missionType == 1){
                crystalMaster.SetActive(true);
            }
             missionStartPanel.SetActive(false);
            startPanelAnim.SetBool("Open", false);    
            bgm[0].SetActive(true);
            bgm[1].SetActive(false);
            bgm[2].SetActive(false);
            bgm[3].SetActive(false);
            
            player.SetActive(true);
            enemyMaster.SetActive(true);
            creatureMaster.SetActive(true);
            Invoke("ButtonDelay", 0.6f);
        }
        // After a result panel, this press continues the run after two seconds: a dead player goes
        // to GameOver, the fifth day (dayNumber 4) goes to the final tally, and other days advance
        // through Next.
        if(missionEnd && Input.GetKeyDown(KeyCode.Joystick1Button2) && !buttonOnce){
            buttonOnce = true;
            audioSource.PlayOneShot(buttonSound);
            missionFailedPanel.SetActive(false);
            missionSuccessPanel.SetActive(false);
            Invoke("ButtonDelay", 0.6f);
            if(!gameOverOK){
            if(dayNumber == 4){
                Invoke("ToFinal", 2f);
            }else{
                Invoke("Next", 2f);
            }
            }else{
                Invoke("GameOver", 2f);
            }
        }

        if(finalOK && Input.GetKeyDown(KeyCode.Joystick1Button2) && !buttonOnce){
            buttonOnce = true;
            audioSource.PlayOneShot(buttonSound);
            // A score of 1200 or more, the same threshold as rank S in DetermineRank, leads to the
            // ending scene. buttonOnce is not cleared here, so only the first press is taken.
            if(totalPurgeEssence >= 1200){
                Invoke("ToEnding", 2f);
            }else{
                Invoke("GameEnd", 2f);
            }
        }

        // Applied every frame, so only the controller object matching control1 is shown.
        if(!control1){
            controller1.SetActive(true);
            controller2.SetActive(false);
        }else{
            controller1.SetActive(false);
            controller2.SetActive(true);
        }

        // Each branch sets buttonOnce, so the second check fails in the same frame and one press
        // flips control1 only once.
        if(Input.GetKeyDown(KeyCode.Joystick1Button8) && !buttonOnce && !control1){
             buttonOnce = true;
            control1 = true;
            Invoke("ButtonDelay", 0.6f);
        }
        if(Input.GetKeyDown(KeyCode.Joystick1Button8) && !buttonOnce && control1){
             buttonOnce = true;
            control1 = false;
            Invoke("ButtonDelay", 0.6f);
        }
        boostBar1.UpdateBar(boostNumber, 100f);
        // Types 0, 1, 3 and 4 update their counters and test their goal here each frame. Type 2
        // has its own block below.
        if(gameStart && missionType == 0 || gameStart && missionType == 1 || gameStart && missionType == 3 || gameStart && missionType == 4){
            if(missionType == 0||missionType == 4){
            missionNeedNumberText.GetComponent<TextMeshProUGUI>().text = enemyDestroyNeedNumber.ToString();
            missionActNumberText.GetComponent<TextMeshProUGUI>().text = enemyDestroyNumber.ToString();
            if(enemyDestroyNumber >= enemyDestroyNeedNumber){
                Success();
            }
            }
            if(missionType == 1){
                missionNeedNumberText.GetComponent<TextMeshProUGUI>().text = crystalGetNeedNumber.ToString();
                missionActNumberText.GetComponent<TextMeshProUGUI>().text = crystalGetNumber.ToString();
                missionNeedNumberText2.GetComponent<TextMeshProUGUI>().text = enemyDestroyNeedNumber.ToString();
                missionActNumberText2.GetComponent<TextMeshProUGUI>().text = enemyDestroyNumber.ToString();
                // Type 1 needs both goals met at once, for example 3 of 3 crystals and 2 of 2
                // creatures. Repeat calls to Success return early through missionEnd.
                if(crystalGetNumber >= crystalGetNeedNumber && enemyDestroyNeedNumber <= enemyDestroyNumber){
                Success();
                }
                
                missionNeedNumberText2.SetActive(true);
                missionActNumberText2.SetActive(true);
            }
            if(missionType == 3){
                // Damage totals are floats, so they are shown rounded to whole numbers.
                missionNeedNumberText.GetComponent<TextMeshProUGUI>().text = enemyDamageNeedNumber.ToString("f0");
                missionActNumberText.GetComponent<TextMeshProUGUI>().text = enemyDamageNumber.ToString("f0");
                if(enemyDamageNumber >= enemyDamageNeedNumber){
                Success();
            }
            }
            
            missionActNumberText.SetActive(true);
            missionNeedNumberText.SetActive(true);
        }

        if(gameStart && missionType == 2){
            missionNeedNumberText.GetComponent<TextMeshProUGUI>().text = enemyDestroyNeedNumber.ToString();
            missionActNumberText.GetComponent<TextMeshProUGUI>().text = enemyDestroyNumber.ToString();
            missionActNumberText.SetActive(true);
            missionNeedNumberText.SetActive(true);
            // The point is looked up by tag each frame. Success needs the player within 2 units of
            // it and the kill goal already met.
            GameObject point = GameObject.FindGameObjectWithTag("Point");
            if(player != null && point != null){
            pointDistance = Vector3.Distance(player.transform.position, point.transform.position);
            if(pointDistance < 2 && enemyDestroyNumber >= enemyDestroyNeedNumber){
                Destroy(point);
                Success();
            }
            }
        }

        // The timer runs only for types 1 and 2, and it stops once a result or the final screen is
        // reached.
        if(!missionEnd && !finalOK){
        if( gameStart && missionType == 1 || gameStart && missionType == 2){
            countdownText.gameObject.SetActive(true);
             if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
            // With 100 seconds set, nextBeepTime starts at 99, so the first beep plays when the
            // countdown reaches 99 and then once every second after that.
            if (timeRemaining <= nextBeepTime)
            {
                beepSound.Play();
                nextBeepTime -= 1.0f;
            }
            DisplayTime(timeRemaining);
        }
        else
        {
            // questEnd lets the end sound play only once. The first Failed call sets missionEnd,
            // which stops this block on later frames.
            if(!questEnd){
            questEnd = true;
            timeRemaining = 0;
            if(!beepEndOnce){
                beepEndOnce = true;
                audioSource.PlayOneShot(beepEndSound);
            }
            }
            timeRemaining = 0;
            Failed();
            Debug.Log("Time's up!");
        }
        }
        }
    }


       
    

    void ToEnding(){
        SceneManager.LoadScene("EndingA");
    }

    /// <summary>
    /// Resets the day so the next Start begins a fresh run, then loads the title scene.
    /// </summary>
    void GameOver(){
        dayNumber = 0;
        SceneManager.LoadScene("Title");
    }


    
    public int DayNumber(){
        return dayNumber;
    }
    
    




    /// <summary>
    /// finalOK makes this run only once. dayNumber is reset before scoring, and clearing missionEnd
    /// stops the continue press in Update from firing again.
    /// </summary>
    void ToFinal(){
            if (!finalOK)
            {
                dayNumber = 0;
                missionEnd = false;
                finalOK = true;
                rankPanel.SetActive(true);
                CalculateFinalResult();
            }
    }

    void ButtonDelay(){
        buttonOnce = false;
    }

    /// <summary>
    /// Advances to the next day and reloads the title scene. The static fields carry the day and
    /// results over.
    /// </summary>
    void Next(){
        dayNumber += 1;
        if(dayNumber >= 1){
            
            SceneManager.LoadScene("Title");
        }
    }

    
    

    /// <summary>
    /// Counts a kill only when the destroyed object's name matches the mission's enemy type, using
    /// the "(Clone)" suffix that Instantiate adds. Type 3 missions ignore kills.
    /// </summary>
    public void EnemyDestroy(GameObject obj){
        if(missionType == 0 || missionType == 4 || missionType == 2 || missionType == 1){
            if(enemyType == 0 && obj.name == "BlackGod(Clone)"){
                enemyDestroyNumber++;
            }
            if(enemyType == 1 && obj.name == "Enemy5(Clone)"){
                enemyDestroyNumber++;
            }
        }
    }

    /// <summary>
    /// Adds each hit's damage. Reaching the needed total ends a type 3 mission at once, without
    /// waiting for the check in Update.
    /// </summary>
    public void EnemyDamage(float dam){
        if(missionType == 3){
        enemyDamageNumber += dam;
        if(enemyDamageNumber >= enemyDamageNeedNumber){
            Success();
        }
        }
    }
    /// <summary>
    /// Only type 4 tracks damage taken. Reaching the limit, for example 8 damage against a limit of
    /// 8, fails the mission.
    /// </summary>
    public void PlayerDamage(float dam){
        if(missionType == 4){
        playerDamageNumber += dam;
        if(playerDamageNumber >= playerDamageNeedNumber){
            audioSource.PlayOneShot(damageSound);
            Failed();
        }
        }
    }

    void Success(){
        // missionEnd stops a success from following a failure or repeating. The player is found
        // again by tag before it is hidden.
        if(!missionEnd){
        if(!success){
            player = GameObject.FindGameObjectWithTag("Player");
            success = true;
            missionEnd = true;
            bgm[0].SetActive(false);
            bgm[1].SetActive(false);
            bgm[2].SetActive(true);
            bgm[3].SetActive(false);
            camL.enabled = true;
            float hp = player.GetComponent<SimplePlayerHealth>().PHealth();
            // Stores the player's current health in PlayerPrefs under HPMax before the player is
            // deactivated.
            PlayerPrefs.SetFloat("HPMax", hp);
            // The sub camera takes the player's position and rotation, so the view stays where
            // play stopped.
            subcamera.transform.position = player.transform.position;
            subcamera.transform.rotation = player.transform.rotation;
            subcamera.SetActive(true);
            enemyMaster.SetActive(false);
            creatureMaster.SetActive(false);
            player.SetActive(false);
            missionSuccessPanel.SetActive(true);
            successPanelAnim.SetBool("Open", true);
            // Records the win for this day so CalculateFinalResult can score it later.
            missionResults[dayNumber] = 1;
        }
        }
    }

    /// <summary>
    /// Shuts play down the same way as Success, but health at or below zero also marks a game over.
    /// </summary>
    public void Failed(){
        if(!missionEnd){
            player = GameObject.FindGameObjectWithTag("Player");
            missionEnd = true;
            bgm[0].SetActive(false);
            bgm[1].SetActive(false);
            bgm[2].SetActive(true);
            bgm[3].SetActive(false);
            camL.enabled = true;
            float hp = player.GetComponent<SimplePlayerHealth>().PHealth();
            if(hp <= 0){
                gameOverOK = true;
            }
            subcamera.transform.position = player.transform.position;
            subcamera.transform.rotation = player.transform.rotation;
            subcamera.SetActive(true);
            enemyMaster.SetActive(false);
            creatureMaster.SetActive(false);
            player.SetActive(false);
            missionFailedPanel.SetActive(true);
            failedPanelAnim.SetBool("Open", true);
            missionResults[dayNumber] = 0;
        }
    }

    void GameEnd(){
        
        SceneManager.LoadScene("Title");
    }

    /// <summary>
    /// Adding one second makes the display round up: 59.4 seconds left becomes 60.4 and shows
    /// 01:00, and 0.5 shows 00:01.
    /// </summary>
    void DisplayTime(float timeToDisplay)
    {
        timeToDisplay += 1;
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);  
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);
        countdownText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Each jump costs 20, so full boost allows five jumps. The value is clamped at 0.
    /// </summary>
    public void UseBoost(){
        boostNumber -= 20;
        if(boostNumber <= 0){
            boostNumber = 0;
        }
        boostBar1.UpdateBar(boostNumber, 100f);
    }

    /// <summary>
    /// Adds 10 and clamps at 100. The bar is refreshed right away as well as in Update.
    /// </summary>
    public void GainBoost(){
        boostNumber += 10;
        if(boostNumber >= 100){
            boostNumber = 100;
        }
        boostBar1.UpdateBar(boostNumber, 100f);
    }

    public float BoostNumber(){
        return boostNumber;
    }



    /// <summary>
    /// Invoked once from Start. Random.Range with ints excludes the upper bound, so missionType is
    /// 0 to 4.
    /// </summary>
    void Mission()
    {   
        audioSource.PlayOneShot(missionStartSound);
        bgm[0].SetActive(false);
        bgm[1].SetActive(true);
        bgm[2].SetActive(false);
        bgm[3].SetActive(false);
        missionHeadText.GetComponent<TextMeshProUGUI>().text ="Mission " + (dayNumber + 1).ToString();
        missionStartPanel.SetActive(true);
        startPanelAnim.SetBool("Open", true);
        missionType = Random.Range(0, 5);
       
        

        if (missionType == 0)
        {
            enemyType = Random.Range(0, 2);
            if(enemyType == 0){
                // The colossal-enemy goal is 1 or 2 kills, and the creature goal below is 2 to 4.
                enemyDestroyNeedNumber = Random.Range(1, 3);

                missionText.GetComponent<TextMeshProUGUI>().text = "Defeat " + enemyDestroyNeedNumber.ToString() + " Colossal Enemy";
            }else{
                enemyDestroyNeedNumber = Random.Range(2, 5);

                missionText.GetComponent<TextMeshProUGUI>().text = "Defeat " + enemyDestroyNeedNumber.ToString() + " Creatures";
            }
                missionText.SetActive(true);
            
        }
        if (missionType == 1)
        {
            crystalGetNeedNumber = Random.Range(3, 5);
            // Sets a time limit of 90 to 139 seconds, 3 or 4 crystals, and 1 or 2 creatures.
            pointReachTime = Random.Range(90, 140);

            timeRemaining = pointReachTime;
            nextBeepTime = timeRemaining - 1;

            enemyType = 1;
            enemyDestroyNeedNumber = Random.Range(1, 3);

            missionText.GetComponent<TextMeshProUGUI>().text = "Defeat " + enemyDestroyNeedNumber.ToString() + " Creatures and Collect " + crystalGetNeedNumber.ToString() + " Crystals in Time";
            missionText.SetActive(true);
        }

        if (missionType == 2)
        {
            // Sets a time limit of 160 to 199 seconds.
            pointReachTime = Random.Range(160, 200);
            
            timeRemaining = pointReachTime;
            nextBeepTime = timeRemaining - 1;

            enemyType = 1;
            enemyDestroyNeedNumber = Random.Range(1, 3);

            missionText.GetComponent<TextMeshProUGUI>().text = "Defeat " + enemyDestroyNeedNumber.ToString() + " Creatures and Reach the point in time";
            missionText.SetActive(true);
        }
        if (missionType == 3)
        {
            // The damage goal is a whole number from 70 to 89, stored as a float.
            enemyDamageNeedNumber = Random.Range(70, 90);

            missionText.GetComponent<TextMeshProUGUI>().text = "Deal " + enemyDamageNeedNumber.ToString() + " Damage";
            missionText.SetActive(true);
        }
         if (missionType == 4)
        {
            enemyType = Random.Range(0, 2);
            if(enemyType == 0){
                enemyDestroyNeedNumber = 1;
                // The damage allowance is 30 to 39 for one colossal enemy, or 4 to 11 for 2 to 4
                // creatures.
                playerDamageNeedNumber = Random.Range(30, 40);

                missionText.GetComponent<TextMeshProUGUI>().text = "Defeat " + enemyDestroyNeedNumber.ToString() + " Colossal Enemy within " + playerDamageNeedNumber.ToString() + " Damage";
                missionText.SetActive(true);
            }
            if(enemyType == 1){
                enemyDestroyNeedNumber = Random.Range(2, 5);
                playerDamageNeedNumber = Random.Range(4, 12);

                missionText.GetComponent<TextMeshProUGUI>().text = "Defeat " + enemyDestroyNeedNumber.ToString() + " Creatures within " + playerDamageNeedNumber.ToString() + " Damage";
                missionText.SetActive(true);
            }
        }
        // Stores today's type so the final tally can look up its base points.
        missionTotalNumber[dayNumber] = missionType;
        
    }

    

    /// <summary>
    /// Crystals are counted only in type 1 missions.
    /// </summary>
    public void GetCrystal(){
        audioSource.PlayOneShot(getCrystalSound);
        if(missionType == 1){
            audioSource.PlayOneShot(getCrystalSound);
            crystalGetNumber++;
        }
    }


    public void CalculateFinalResult()
    {
        totalPurgeEssence = 0;
        
        for (int i = 0; i < totalMissions; i++)
        {
            int missionType = missionTotalNumber[i];
            
            if (missionResults[i] > 0)
            {
                int basePoint = basePoints[missionType];
                // A type 3 win draws Random.Range(-40, 41) and earns 160 to 240. Mathf.Max keeps
                // any result from going negative, and failed days add nothing.
                int randomValue = Random.Range(-randomRange[missionType], randomRange[missionType] + 1);
                int earnedPoints = Mathf.Max(0, basePoint + randomValue);
                
                totalPurgeEssence += earnedPoints;
            }
        }

        DetermineRank();

        Debug.Log("Total Purge Essence: " + totalPurgeEssence);
        Debug.Log("Final Rank: " + finalRank);
        totalPointText.GetComponent<TextMeshProUGUI>().text = totalPurgeEssence.ToString();
        rankingStatusText.GetComponent<TextMeshProUGUI>().text = finalRank;
        UpdateRanking(totalPurgeEssence);
    }

    /// <summary>
    /// Thresholds are checked from the top: 950 points is below 1000 but at least 800, so it gets
    /// rank B.
    /// </summary>
    private void DetermineRank()
    {
        
        if (totalPurgeEssence >= 1200) finalRank = "S";
        else if (totalPurgeEssence >= 1000) finalRank = "A";
        else if (totalPurgeEssence >= 800) finalRank = "B";
        else if (totalPurgeEssence >= 500) finalRank = "C";
        else finalRank = "D";
    }

    /// <summary>
    /// The list already holds MaxRanking entries padded with zeros, so adding one and sorting
    /// descending gives eleven, and the lowest is dropped. For example, 900, 500 and zeros plus 700
    /// gives 900, 700, 500 and zeros.
    /// </summary>
    public void UpdateRanking(int playerPoints)
    {
        topPoints.Add(playerPoints);
        topPoints.Sort((a, b) => b.CompareTo(a));
        if (topPoints.Count > MaxRanking)
            topPoints.RemoveRange(MaxRanking, topPoints.Count - MaxRanking);
        SaveRanking();
        DisplayRanking();
    }

    public void DisplayRanking()
    {
        Debug.Log("=== Purge Essence Leaderboard ===");
        // Padding makes topPoints[i] exist for every index below MaxRanking. Indexes beyond
        // rankingText's length are not written to the screen.
        while (topPoints.Count < MaxRanking)
        topPoints.Add(0);
        for (int i = 0; i < MaxRanking; i++)
        {   
            if(rankingText != null && i < rankingText.Length){
                rankingText[i].GetComponent<TextMeshProUGUI>().text = topPoints[i].ToString();
            }
            Debug.Log($"{i + 1}: {topPoints[i]}");
        }
    }

    /// <summary>
    /// Writes one key per rank, PurgeEssence_0 to PurgeEssence_9, and deletes the keys for any
    /// slots the list does not fill.
    /// </summary>
    private void SaveRanking()
    {
        for (int i = 0; i < MaxRanking; i++)
        {
            string key = "PurgeEssence_" + i;
            if (i < topPoints.Count)
                PlayerPrefs.SetInt(key, topPoints[i]);
            else
                PlayerPrefs.DeleteKey(key);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads whichever of the ten keys exist, keeping their stored order, then pads with zeros so
    /// later indexing stays in range.
    /// </summary>
    private void LoadRanking()
    {
        topPoints.Clear();
        for (int i = 0; i < MaxRanking; i++)
        {
            string key = "PurgeEssence_" + i;
            if (PlayerPrefs.HasKey(key))
                topPoints.Add(PlayerPrefs.GetInt(key));
        }
        while (topPoints.Count < MaxRanking)
        topPoints.Add(0);
    }
 
}
