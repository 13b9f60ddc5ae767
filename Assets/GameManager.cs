/*
 * Runs one mission as a singleton. A GameStatus state machine drives a per-frame timer,
 * tap-to-move and tap-to-attack input, and the end sequences. Start caches the Canvasmanager,
 * SaveGame and BattleMetronom singletons, and the other methods reach them through those fields.
 * Other components report events through the Register methods, which update money, kill counts,
 * equipment wear and the menu texts via SetGameMenuText. Timeout, exit, boss death and player
 * death each set ending and finish in EndGame, whose tip comes from weapon and armor wear.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake is the one other scripts reach.
    /// </summary>
    public static GameManager instance { get; private set; }

    public Canvasmanager cm;
    private SaveGame sg;
    private BattleMetronom bm;
    public GameObject theElevator;
    /// <summary>
    /// In Update, running advances the timer and reads taps, and overtime only advances the timer.
    /// Beginning, paused and ending do nothing per frame.
    /// </summary>
    public GameStatus myState = GameStatus.beginning;
    public float totalTime = 480f;
    /// <summary>
    /// Elapsed mission seconds. Reset sets it to 0, and each running frame compares it against
    /// _gameTime.
    /// </summary>
    private float gameTimer;
    /// <summary>
    /// Mission length in seconds. StartGame replaces it with SaveGame.MissionTime, and GameTime
    /// exposes it.
    /// </summary>
    private float _gameTime = 480f;

    /// <summary>
    /// One counter per tag ENE1 to ENE6, at index 0 to 5. RegisterKill indexes it directly, so its
    /// type must be 0 to 5.
    /// </summary>
    public int[] killCount = new int[6];
    public Item itemInSlot1;
    public Item itemInSlot2;

    public float repairpricefactor = 0.5f;

    public Transform thePlayer;
    public PrototypePlayer thePlayerScript;

    /// <summary>
    /// Copied from SaveGame.playermoney in Reset.
    /// </summary>
    public int totalmoney;
    public int totalNewSpendings;
    public int newMoneyChests;
    public int newmoneyEnemies;
    /// <summary>
    /// Sum of chest and enemy rewards. Reset sets it to 0, while ResetGUI restarts it from
    /// SaveGame.MoneyEarned.
    /// </summary>
    public int totalNewMoney;
    public int usedsmoothies;

    public DragCamera dg;

    /// <summary>
    /// Stored by RegisterPlayerExitAttempt and consumed by RegisterExitConfirmation once the exit
    /// menu is confirmed.
    /// </summary>
    private Vector3 tempExitPoint;
    private Animation tempExitAnimation;

    public UnityEngine.UI.Text restTimer;

    /// <summary>
    /// While true, Update keeps re-pathing the player to activeEnemy. Tapping an enemy sets it;
    /// tapping floor or calling loseEnemy clears it.
    /// </summary>
    public bool followEnemy;
    private GameObject activeEnemy;

    private Quaternion targetRotation;

    private AudioSource endMenuSound;
    public AudioSource[] sourceArray;

    public GameObject endEffect;

    public Texture2D walkTexture;
    public Texture2D attackTexture;

    public string TipText { get; private set; }

    /// <summary>
    /// Bit mask passed to the tap raycast in Update; only colliders on its layers can be picked.
    /// </summary>
    private int layerMask = 68608;

    private GameObject vignette;

    private int rotateSpeed = 5;

    private GameObject HealthbarGUI;

    /// <summary>
    /// BossDeath clears this and keeps turning the player toward the main camera each frame until
    /// it is true again.
    /// </summary>
    public bool rotReached = false;

    public float GameTime
    {
        get
        {
            return _gameTime;
        }
    }

    public enum GameStatus
    {
        beginning,
        running,
        paused,
        overtime,
        ending
    }

    /// <summary>
    /// Returns 0 for an empty slot, so UseItem can test the count without a null check.
    /// </summary>
    public int ItemCountInSlot1
    {
        get
        {
            if (itemInSlot1 != null)
            {
                return itemInSlot1.ammount;
            }
            return 0;
        }
    }

    public int itemCountInSlot2
    {
        get
        {
            if (itemInSlot2 != null)
            {
                return itemInSlot2.ammount;
            }
            return 0;
        }
    }

    /// <summary>
    /// Looked up from SaveGame on every access, so each read gives the currently equipped weapon.
    /// </summary>
    public Item MainWeapon
    {
        get
        {
            return SaveGame.instance.GetEquipedItemWithType((int)Item.ItemType.Weapon);
        }
    }
    public Item MainArmor
    {
        get
        {
            return SaveGame.instance.GetEquipedItemWithType((int)Item.ItemType.Armor);
        }
    }
    public Item VanityItem
    {
        get
        {
            return SaveGame.instance.GetEquipedItemWithType((int)Item.ItemType.Vanity);
        }
    }

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        myState = GameStatus.beginning;
        cm = Canvasmanager.instance;
        sg = SaveGame.instance;
        bm = BattleMetronom.instance;
        myState = GameStatus.beginning;

        if (cm != null)
        {
            cm.UpdateCanvasReferences();
        }

        if (sg != null)
        {
            // Fills the two quick slots from the equipped consumables.
            SetUpItems();
        }

        cm.SetUpConsumables();

        theElevator = GameObject.FindWithTag("ELV");
        // ShowVignette uses this; when no VIG object exists it skips the animation.
        vignette = GameObject.FindGameObjectWithTag("VIG");
    }

    private void Update()
    {
        switch (myState)
        {
            case GameStatus.beginning:
                break;
            case GameStatus.running:
                
                gameTimer += Time.deltaTime;
                if (cm != null)
                {
                    cm.SetGameMenuText((int)TextType.time, gameTimer);
                }

                // Once the timer reaches the mission length, TimeOver runs toward the ELT object.
                // It sets ending before its first yield, so later frames do not start it again.
                if (gameTimer >= _gameTime)
                {
                    GameObject elevatorTarget = GameObject.FindWithTag("ELT");
                    StartCoroutine(TimeOver(elevatorTarget.transform.position));
                }

                // Chase mode: while the path has not reached the enemy, the destination is
                // refreshed to the enemy's current position every frame, and the move marker stays
                // on the enemy with the attack texture.
                if (followEnemy)
                {
                    if (activeEnemy != null)
                    {
                        if (!thePlayerScript.myAstarMovement.TargetReached)
                        {
                            thePlayerScript.myAstarMovement.SetDestination(activeEnemy.transform.position, true);
                        }
                    }

                    if (thePlayerScript.moveQuad != null)
                    {
                        thePlayerScript.moveQuad.position = activeEnemy.transform.position;
                        thePlayerScript.moveQuad.GetComponent<MeshRenderer>().material.mainTexture = attackTexture;
                    }
                }

                // A tap is handled when the first touch ends, only while the camera is not being
                // dragged and no UI element is under the pointer. The ray goes up to 3000 units
                // against layerMask.
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        if (!dg.dragging)
                        {
                            if (!IsPointerOverUIObject())
                            {
                                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                RaycastHit hit;
                                if (Physics.Raycast(ray, out hit, 3000, layerMask))
                                {
                                    // Any ENE tag or the boss tag BSS selects an attack target,
                                    // FLR is a walk target, and any other hit is ignored.
                                    if (hit.transform.gameObject.tag == "ENE" || hit.transform.gameObject.tag == "ENE1" || hit.transform.gameObject.tag == "ENE2" || hit.transform.gameObject.tag == "ENE3" || hit.transform.gameObject.tag == "ENE4" || hit.transform.gameObject.tag == "ENE5" || hit.transform.gameObject.tag == "ENE6" || hit.transform.gameObject.tag == "BSS")
                                    {
                                        PrototypeEnemy enemyScript = hit.transform.gameObject.GetComponent<PrototypeEnemy>();
                                        // Invisible enemies cannot be selected.
                                        if (!enemyScript.isInvisible)
                                        {
                                            if (thePlayerScript.moveQuad != null)
                                            {
                                                thePlayerScript.moveQuad.position = hit.transform.position;
                                                thePlayerScript.moveQuad.GetComponent<MeshRenderer>().material.mainTexture = attackTexture;
                                            }
                                            thePlayerScript.targetSelected = true;
                                            followEnemy = true;
                                            thePlayerScript.myAstarMovement.targetIsEnemy = true;
                                            activeEnemy = hit.transform.gameObject;
                                            // The enemy stopping distance from PrototypePlayer
                                            // feeds all four path distances.
                                            SetPlayerMovement(thePlayerScript.endReachedEnemy);

                                            thePlayerScript.myAstarMovement.SetDestination(hit.transform.gameObject.transform.position, true);
                                            thePlayerScript.myAstarMovement.Resume();

                                            // Tells the battle metronome which target was chosen.
                                            BattleMetronom.instance.PlayerSelectsTarget(hit.transform.gameObject);

                                            thePlayerScript.moving = true;
                                        }
                                    }
                                    else if (hit.transform.gameObject.tag == "FLR")
                                    {
                                        // set the animation so it is not battle view
                                        thePlayerScript.theAnimation.SetBool("BattleActive", false);

                                        if (thePlayerScript.moveQuad != null)
                                        {
                                            thePlayerScript.moveTarget = hit.point;
                                            followEnemy = false;
                                            // The marker sits 0.1 units above the hit point.
                                            thePlayerScript.moveQuad.position = hit.point + new Vector3(0f, 0.1f, 0f);
                                            thePlayerScript.moveQuad.GetComponent<MeshRenderer>().material.mainTexture = walkTexture;
                                        }

                                        thePlayerScript.targetSelected = false;

                                        SetPlayerMovement(thePlayerScript.endReachedNormal);

                                        thePlayerScript.myAstarMovement.targetIsEnemy = false;
                                        thePlayerScript.moving = true;
                                        thePlayerScript.myAstarMovement.SetDestination(thePlayerScript.moveTarget, true);
                                        thePlayerScript.myAstarMovement.Resume();
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            // Overtime only counts time; no input or timeout check runs.
            case GameStatus.overtime:
                gameTimer += Time.deltaTime;
                break;
            case GameStatus.ending:
                break;
        }
    }

    /// <summary>
    /// Raycasts the current EventSystem at the pointer position. Any hit counts as over UI, so taps
    /// on menus do not move the player.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        var eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Timeout sequence: stop, play the Overtime pose and the vignette for 2 seconds, then release
    /// the camera lock and walk to the given point for 2 seconds before the end screen.
    /// </summary>
    IEnumerator TimeOver(Vector3 thePosition)
    {
        myState = GameStatus.ending;

        thePlayerScript.targetSelected = false;
        thePlayerScript.myAstarMovement.StopPlayer();
        thePlayerScript.myAstarMovement.targetReached = true;
        thePlayerScript.theAnimation.SetBool("Overtime", true);

        Debug.Log("GM: Time Over Stand Still Running");
        
        ShowVignette();

        yield return new WaitForSeconds(2f);

        Debug.Log("GM: Time Over Start Running");
        
        dg.keepInLock = false;
        thePlayerScript.theAnimation.SetBool("Overtime", false);
        thePlayerScript.myAstarMovement.SetDestination(thePosition, true);
        thePlayerScript.myAstarMovement.Resume();

        yield return new WaitForSeconds(2f);

        EndGame(false, false);
    }

    /// <summary>
    /// Derives the path distances from one stopping distance plus half the speed modifier. For
    /// example, endReachedDistance 2 and spdMod 1 give slowdown 3.5, next waypoint 3.6 and
    /// look-ahead 4.0.
    /// </summary>
    private void SetPlayerMovement(float endReachedDistance)
    {
        float spdMod = thePlayerScript.spdMod;
        thePlayerScript.myAstarMovement.endReachedDistance = endReachedDistance;
        thePlayerScript.myAstarMovement.slowdownDistance = endReachedDistance + 1f + (spdMod / 2f);
        thePlayerScript.myAstarMovement.pickNextWaypointDist = endReachedDistance + 1.1f + (spdMod / 2f);
        thePlayerScript.myAstarMovement.forwardLook = endReachedDistance + 1.5f + (spdMod / 2f);
    }

    /// <summary>
    /// Drops the chase target and parks the player by setting its destination to its own position
    /// before stopping. It is ignored once the mission is ending, so end sequences keep their
    /// paths.
    /// </summary>
    public void loseEnemy()
    {
        if (myState != GameStatus.ending)
        {
            followEnemy = false;
            activeEnemy = null;
            thePlayerScript.targetSelected = false;
            thePlayerScript.myAstarMovement.SetDestination(thePlayer.transform.position, true);
            thePlayerScript.myAstarMovement.StopPlayer();
        }
    }

    /// <summary>
    /// Entry sequence: play OpenElevator on the ELV object, wait half a second, walk to the given
    /// point and poll each frame until the player stops. It then makes that object an exit, plays
    /// VictorySmall, sets running, and reports the mission start with a gender string.
    /// </summary>
    IEnumerator StartAnimation(Vector3 thePosition)
    {
        theElevator = GameObject.FindWithTag("ELV");

        if (theElevator != null)
        {
            Animation theAnim = theElevator.GetComponent<Animation>();
            theAnim.clip = theAnim.GetClip("OpenElevator");
            theAnim.Play();
        }

        yield return new WaitForSeconds(.5f);

        thePlayerScript.myAstarMovement.SetDestination(thePosition, true);
        thePlayerScript.myAstarMovement.Resume();

        while (thePlayerScript.AmIStillMoving())
        {
            yield return new WaitForEndOfFrame();
        }

        if (theElevator != null)
        {
            theElevator.GetComponent<Elevator>().MakeItAnExit();
        }

        thePlayerScript.theAnimation.SetBool("VictorySmall", true);

        // A tutorial or menu opened during the walk-in stays paused; HideATutorial or BackToGame
        // set running later.
        if (instance.myState != GameStatus.paused)
        {
            myState = GameStatus.running;
        }

        string myGender = "male";
        if (!thePlayerScript.maleFemale)
        {
            myGender = "female";
        }

        FacebookController.Instance.SendMissionStart(myGender);
    }

    /// <summary>
    /// Plays the exit animation while walking to the stored point, then ends the mission after 2
    /// seconds with neither boss nor player kill.
    /// </summary>
    IEnumerator ExitAnimation(Vector3 thePosition, Animation theExitAnim)
    {
        myState = GameStatus.ending;

        thePlayerScript.myAstarMovement.SetDestination(thePosition, true);
        thePlayerScript.myAstarMovement.Resume();

        theExitAnim.Play();

        yield return new WaitForSeconds(2f);

        EndGame(false, false);
    }

    /// <summary>
    /// Stops pathing and parks the move marker at (1000, 0.1, 1000). It then turns the player
    /// toward the MainCamera object each frame until rotReached, waits 3 seconds and ends with
    /// bosskill true.
    /// </summary>
    IEnumerator BossDeath()
    {
        myState = GameStatus.ending;
        rotReached = false;

        // make sure player stops moving
        thePlayerScript.myAstarMovement.targetReached = true;
        thePlayerScript.myAstarMovement.targetIsEnemy = false;
        thePlayerScript.myAstarMovement.Stop();
        thePlayerScript.moveQuad.position = new Vector3(1000f, 0.1f, 1000f);
        thePlayerScript.targetSelected = false;

        while (!rotReached)
        {
            GameObject playerTargetCamera = GameObject.FindWithTag("MainCamera");
            thePlayerScript.RotateTowards(playerTargetCamera.transform);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(3f);

        EndGame(true, false);
    }

    /// <summary>
    /// Dispatches on the dead object's tag. For PLR it stops the metronome, zeroes health, resets,
    /// shows the vignette, waits 6 seconds and ends with playerkill. For BSS it plays the victory
    /// pose, clears the path and hands over to BossDeath. ENE1 to ENE6 count kills. The waits only
    /// run when this is started with StartCoroutine.
    /// </summary>
    public IEnumerator RegisterDeath(GameObject theChara)
    {
        if (theChara.tag == "PLR")
        {
            bm.activated = false;
            bm.ToggleMetronom(false);

            thePlayerScript.hitPoints = 0;
            cm.SetGameMenuText((int)TextType.playerhealth, thePlayerScript.hitPoints);
            // Reset clears the timer, kill counts and session money counters.
            Reset();

            ShowVignette();

            yield return new WaitForSeconds(6f);

            EndGame(false, true);
        }

        if (theChara.tag == "BSS")
        {
            thePlayerScript.theAnimation.SetBool("VictoryBig", true);
            
            thePlayerScript.myAstarMovement.ResetPath();

            myState = GameStatus.ending;

            bm.activated = false;
            bm.ToggleMetronom(false);

            ShowVignette();

            StartCoroutine(BossDeath());
        }

        if (theChara.tag == "ENE1" || theChara.tag == "ENE2" || theChara.tag == "ENE3" || theChara.tag == "ENE4" || theChara.tag == "ENE5" || theChara.tag == "ENE6")
        {
            switch (theChara.tag)
            {
                case "ENE1":
                    killCount[0]++;
                    break;
                case "ENE2":
                    killCount[1]++;
                    break;
                case "ENE3":
                    killCount[2]++;
                    break;
                case "ENE4":
                    killCount[3]++;
                    break;
                case "ENE5":
                    killCount[4]++;
                    break;
                case "ENE6":
                    killCount[5]++;
                    break;
            }
        }
        yield break;
    }

    /// <summary>
    /// Locks the drag camera on its target, plays the VIG animation when present and hides every
    /// child of the HBP object. Missing objects are skipped.
    /// </summary>
    private void ShowVignette()
    {
        Animation theVignetteAnimation = null;

        if (vignette != null)
        {
            theVignetteAnimation = vignette.GetComponent<Animation>();
        }

        dg.lockOnTarget = true;

        if (theVignetteAnimation != null)
        {
            theVignetteAnimation.Play();
        }

        HealthbarGUI = GameObject.FindGameObjectWithTag("HBP");

        if (HealthbarGUI == null) return;

        for (int i = 0; i < HealthbarGUI.transform.childCount; i++)
        {
            if (HealthbarGUI.transform.GetChild(i) != null)
            {
                HealthbarGUI.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds the reward to the total and to either the chest or the enemy tally, then refreshes all
    /// three texts. For example, a chest of 50 then an enemy drop of 20 show 70 total, 50 from
    /// chests and 20 from enemies.
    /// </summary>
    public void RegisterMoneyReward(int ammount, bool isChest)
    {
        totalNewMoney += ammount;
        if (isChest)
        {
            newMoneyChests += ammount;
        }
        else
        {
            newmoneyEnemies += ammount;
        }

        cm.SetGameMenuText((int)TextType.money_gained_new, totalNewMoney);
        cm.SetGameMenuText((int)TextType.monster_loot, newmoneyEnemies);
        cm.SetGameMenuText((int)TextType.loot_chest, newMoneyChests);
    }

    /// <summary>
    /// Accumulates session spending; the shown total adds the shop spending already recorded in
    /// SaveGame.
    /// </summary>
    public void RegisterMoneyLoss(int ammount)
    {
        totalNewSpendings += ammount;
        cm.SetGameMenuText((int)TextType.total_money_spent, sg.SpentInShop + totalNewSpendings);
        cm.SetGameMenuText((int)TextType.total_money_spent_level, sg.SpentInLevel);
    }

    /// <summary>
    /// Each attack wears the equipped weapon once through Item.Use, then shows its durability and
    /// the repair cost SaveGame gives for it.
    /// </summary>
    public void RegisterAttack()
    {
        MainWeapon.Use();
        if (cm != null)
        {
            cm.SetGameMenuText((int)TextType.gun_durability, MainWeapon.curDurability);
        }
        cm.SetGameMenuText((int)TextType.repaircost1, SaveGame.instance.GetRepairCost(MainWeapon.myID));
    }

    /// <summary>
    /// Each hit taken wears the armor and refreshes the armor, repair cost and health texts. Hits
    /// during ending are ignored.
    /// </summary>
    public void RegisterHit()
    {
        if (myState != GameStatus.ending)
        {
            MainArmor.Use();
            cm.SetGameMenuText((int)TextType.armor_durability, MainArmor.curDurability);
            cm.SetGameMenuText((int)TextType.repaircost2, SaveGame.instance.GetRepairCost(MainArmor.myID));
            if (cm != null)
            {
                cm.SetGameMenuText((int)TextType.playerhealth, thePlayerScript.hitPoints);
            }
        }
    }

    /// <summary>
    /// type indexes killCount directly, so only 0 to 5 are in range.
    /// </summary>
    public void RegisterKill(int type)
    {
        killCount[type]++;
    }

    /// <summary>
    /// Pauses the mission, stops the player and opens the walkexit menu. The exit point and
    /// animation are kept for RegisterExitConfirmation, so a confirmation must follow an attempt.
    /// </summary>
    public void RegisterPlayerExitAttempt(IExitPoint exitScript, Animation exitAnim)
    {
        if (myState != GameStatus.ending)
        {
            myState = GameStatus.paused;
            thePlayerScript.myAstarMovement.Stop();
            tempExitPoint = exitScript.ExitTarget.position;
            tempExitAnimation = exitAnim;
            cm.DisplayMenu((int)Canvasmanager.MenuType.walkexit);
        }
    }

    /// <summary>
    /// Pauses and stops the player, then opens the small shop for that machine; BackToGame resumes.
    /// </summary>
    public void RegisterPlayerShopAttempt(VendingMachine themachine)
    {
        if (myState != GameStatus.ending)
        {
            myState = GameStatus.paused;
            thePlayerScript.myAstarMovement.Stop();
            cm.SmallShopSetup(themachine);
        }
    }

    public void RegisterExitConfirmation()
    {
        myState = GameStatus.ending;
        StartCoroutine(ExitAnimation(tempExitPoint, tempExitAnimation));
    }

    /// <summary>
    /// Starts the walk-in toward the ELT object; StartAnimation sets running at its end.
    /// </summary>
    public void RegisterIntroCamEnd()
    {
        GameObject elevatorTarget = GameObject.FindWithTag("ELT");
        StartCoroutine(StartAnimation(elevatorTarget.transform.position));
    }

    public void BackToGame()
    {
        myState = GameStatus.running;
        cm.DisplayMenu((int)Canvasmanager.MenuType.game);
    }

    public void ToMainMenu()
    {
        Reset();
        myState = GameStatus.beginning;
    }

    /// <summary>
    /// Prepares a new mission: it takes the mission length from SaveGame, clears counters and
    /// texts, shows the starting durability and turns the metronome on. It does not change myState.
    /// </summary>
    public void StartGame()
    {
        _gameTime = SaveGame.instance.MissionTime;
        Reset();
        ResetGUI();
        SetStartValuesUI();
        bm.ToggleMetronom(true);
        cm.SetGameMenuText((int)TextType.total_money_spent, sg.SpentInShop);
        cm.SetGameMenuText((int)TextType.money_gained_new, sg.MoneyEarned);
    }

    private void SetStartValuesUI()
    {
        if (cm != null)
        {
            cm.SetGameMenuText((int)TextType.time, gameTimer);
            cm.SetGameMenuText((int)TextType.gun_durability, MainWeapon.curDurability);
            cm.SetGameMenuText((int)TextType.armor_durability, MainArmor.curDurability);
            cm.SetGameMenuText((int)TextType.repaircost1, sg.GetRepairCost(MainWeapon.myID));
            cm.SetGameMenuText((int)TextType.repaircost2, sg.GetRepairCost(MainArmor.myID));
        }
    }

    /// <summary>
    /// Shows the end screen, stops the metronome and plays the first sourceArray clip, so that
    /// array needs at least one element. It then computes the wear-based tip, sets up EndScreen and
    /// records the result in SaveGame.
    /// </summary>
    public void EndGame(bool bosskill, bool playerkill)
    {
        cm.DisplayMenu((int)Canvasmanager.MenuType.endscreen);
        myState = GameStatus.ending;
        bm.ToggleMetronom(false);
        endMenuSound = sourceArray[0];
        endMenuSound.Play();

        // Each wear cost is the factor times the price per durability point times the points lost.
        // For example, 0.5 × (100/50) × 10 is 10. The ratio rounds weapon wear over armor wear,
        // and is 0 while the armor is unworn.
        float weaponDepreciation = repairpricefactor * ((MainWeapon.defaultPrice / MainWeapon.maxDurability) * (MainWeapon.maxDurability - MainWeapon.curDurability));
        float armorDepreciation = repairpricefactor * ((MainArmor.defaultPrice / MainArmor.maxDurability) * (MainArmor.maxDurability - MainArmor.curDurability));
        // For example, weapon wear 10 and armor wear 4 give 2.5, which Mathf.RoundToInt rounds to
        // the even 2.
        var depreRatio = armorDepreciation > 0f ? Mathf.RoundToInt(weaponDepreciation / armorDepreciation) : 0;

        // TipCalculator chooses the text from the death flag and the ratio; an empty result hides
        // the tip box.
        TipText = TipCalculator.Calculate(playerkill, depreRatio);

        // show the tip on the end screen
        if (string.IsNullOrEmpty(TipText))
        {
            cm.SetTip(false, string.Empty);
        }
        else
        {
            cm.SetTip(true, TipText);
        }

        EndScreen.Instance.Setup(bosskill, playerkill);

        ResetGUI();
        sg.UpdateMissionFinish(cm.currentActiveMission, bosskill, playerkill);
    }

    /// <summary>
    /// Clears the per-mission money fields in SaveGame before saving. It then loads level 0 through
    /// the Canvasmanager, or restarts the mission directly when there is none.
    /// </summary>
    public void SaveAndQuit()
    {
        myState = GameStatus.ending;
        SaveGame.instance.MoneyLastMission = 0;

        SaveGame.instance.SpentInShop = 0;
        SaveGame.instance.SpentInLevel = 0;
        SaveGame.instance.MoneyAfterShopping = 0;

        sg.Save();

        if (cm != null)
        {
            cm.SwitchToLevel(0);
        }
        else
        {
            StartGame();
        }
    }

    /// <summary>
    /// Public entry that refreshes the quick slots after the equipped consumables change.
    /// </summary>
    public void UpdateItems()
    {
        SetUpItems();
    }

    /// <summary>
    /// Slot 1 takes the first equipped consumable and slot 2 the second. A missing one leaves its
    /// slot null, and any beyond two are not slotted.
    /// </summary>
    private void SetUpItems()
    {
        Item[] items = sg.EquipedConsumables.ToArray();

        if (items.Length > 0)
        {
            itemInSlot1 = items[0];
        }
        else
        {
            itemInSlot1 = null;
        }

        if (items.Length > 1)
        {
            itemInSlot2 = items[1];
        }
        else
        {
            itemInSlot2 = null;
        }
    }

    /// <summary>
    /// Uses the slot's item through the player when its count is above 0, then shows and returns
    /// the count read afterwards. Any slot number other than 1 is treated as slot 2.
    /// </summary>
    public int UseItem(int itemslot)
    {
        if (itemslot == 1)
        {
            if (ItemCountInSlot1 > 0)
            {
                thePlayerScript.UseItem(itemInSlot1, itemslot);
            }
            cm.SetGameMenuText((int)TextType.quickItem1, ItemCountInSlot1);
            return ItemCountInSlot1;
        }
        else
        {
            if (itemCountInSlot2 > 0)
            {
                thePlayerScript.UseItem(itemInSlot2, itemslot);
            }
            cm.SetGameMenuText((int)TextType.quickItem2, itemCountInSlot2);
            return itemCountInSlot2;
        }
    }

    /// <summary>
    /// Pausing stops the timer and tap handling in Update.
    /// </summary>
    public void ShowATutorial()
    {
        myState = GameStatus.paused;
    }

    public void HideATutorial()
    {
        myState = GameStatus.running;
    }

    /// <summary>
    /// Clears the timer and kill counts. The money counters and quick slots are reset only when
    /// SaveGame was found in Start.
    /// </summary>
    public void Reset()
    {
        gameTimer = 0f;
        for (int i = 0; i < killCount.Length; i++)
        {
            killCount[i] = 0;
        }

        if (sg != null)
        {
            SetUpItems();
            newmoneyEnemies = 0;
            newMoneyChests = 0;
            totalNewMoney = 0;
            totalNewSpendings = 0;
            totalmoney = sg.playermoney;
        }
    }

    /// <summary>
    /// Rewrites the in-game texts to start values: full health and durability, shop and earned
    /// totals from SaveGame, and the mission length as time. It also clears key cards and
    /// count-ups. Without a Canvasmanager it does nothing.
    /// </summary>
    public void ResetGUI()
    {
        if (cm != null)
        {
            int totalSpentMoney = sg.SpentInShop;
            // The new-money total starts again from the saved earnings.
            totalNewMoney = sg.MoneyEarned;
            totalNewSpendings = 0;
            cm.SetGameMenuText((int)TextType.total_money_spent, totalSpentMoney);
            cm.SetGameMenuText((int)TextType.money_spent_shop, sg.SpentInShop);
            cm.SetGameMenuText((int)TextType.total_money_spent_level, totalNewSpendings);
            cm.SetGameMenuText((int)TextType.money_gained_new, totalNewMoney);
            cm.SetGameMenuText((int)TextType.money_gained_total, sg.MoneyEarned);
            cm.SetGameMenuText((int)TextType.monster_loot, newmoneyEnemies);
            cm.SetGameMenuText((int)TextType.loot_chest, newMoneyChests);
            cm.SetGameMenuText((int)TextType.playerhealth, thePlayerScript.maxHitPoints);
            cm.SetGameMenuText((int)TextType.gun_durability, MainWeapon.maxDurability);
            cm.SetGameMenuText((int)TextType.armor_durability, MainArmor.maxDurability);
            cm.SetGameMenuText((int)TextType.money_gained_from_last, sg.MoneyLastMission);
            cm.SetGameMenuText((int)TextType.money_gained_from_til_last, sg.MoneyAfterShopping);
            cm.SetGameMenuText((int)TextType.time, GameTime);
            cm.SetGameMenuText((int)TextType.repaircost1, sg.GetRepairCost(MainWeapon.myID));
            cm.SetGameMenuText((int)TextType.repaircost2, sg.GetRepairCost(MainArmor.myID));
            cm.DeleteAllKeyCards();
            cm.PurgeAllCountUps();
        }
    }
}
