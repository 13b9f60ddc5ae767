/*
 * Drives the player character in battle. Start copies stats from the save into local fields and,
 * when a metronome is assigned, registers with it and sets up pathing and the health bar. Each
 * frame, Update mirrors the game's pause state onto the path follower, detects the end of a move
 * and starts a first strike once the selected target is in reach and enough time has passed. The
 * metronome and animator then call back in: MetronomSaysAttack replays the attack trigger,
 * AnimatorSaysAttack deals damage through the metronome, and MetronomSaysHit takes damage until
 * Die spawns loot and ends the game. Consumable items raise stats or change visibility for a
 * duration counted only while unpaused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding.RVO;

public class PrototypePlayer : MonoBehaviour {

    public bool debugThis = false;

    /// <summary>
    /// Starts true so that the first unpaused frame in Update calls Resume on the path follower.
    /// After that it flips only when the game state changes, and CustomWaitForSeconds reads it to
    /// hold item timers during a pause.
    /// </summary>
    bool paused = true;

    // Public
    public Vector3 moveTarget;
    public BattleMetronom theMetronom;
    public GameManager gm;
    public SaveGame save;
    public int maxHitPoints = 18;
    public int hitPoints = 18;
    public int atk = 1;
    public int spd = 1;

    public bool menuActive = false;
    public int def;
    public int lvl;
    /// <summary>
    /// Holds the current speed bonus from UseBonus and drops back to 0 when the bonus ends; spd
    /// itself is raised and lowered separately.
    /// </summary>
    [HideInInspector] public int spdMod;
    public float endReachedNormal = 0.5f;
    public float endReachedEnemy = 4f;
    /// <summary>
    /// Range passed to the metronome's range check before any attack; SendPreBufferTime uses reach
    /// + 3 as the distance beyond which a new first strike is allowed.
    /// </summary>
    public float reach = 2;

    /// <summary>
    /// Time.time of the last damage sent in AnimatorSaysAttack. Update needs more than one
    /// metronome tact since then before a new first strike, and SendPreBufferTime measures from it.
    /// </summary>
    private float attackTime = 0;
    /// <summary>
    /// Set when Update starts an opening attack so that it fires once. SendPreBufferTime clears it
    /// when more than a tact has passed since the last attack or the target is beyond reach + 3.
    /// </summary>
    public bool firstStrike;
    // Switch for the Remote Control
    public float[] preBufferTimes;
    /// <summary>
    /// Used as an index into preBufferTimes, so it must stay below that array's length.
    /// </summary>
    public int bufferSwitcher = 0; // 0 = normal, 1 = pause, 2 = double speed

    /// <summary>
    /// One flag per bonus type passed to UseBonus (0 attack, 1 defense, 2 speed, 3 all); only
    /// indices 0 to 3 are used. Because "all" has its own flag, it can stack with a single-stat
    /// bonus.
    /// </summary>
    private bool[] bonusActive = new bool[8];

    // Target etc
    public bool targetSelected;
    public bool moving;
 
    // Visuals
    public Transform attackQuad;
    public Transform moveQuad;

    public float rotationSpeed = 9f;

    // Scripts
    public AIPath myAstarMovement;
    public RVOController rvoController;
    public Seeker thisSeeker;
    public PlayerGraphicsManager PGM;

    public ParticleSystem defenseParticles;
    public ParticleSystem attackParticles;
    public ParticleSystem speedParticles;

    [Header("Graphics Variables")]
    public UIHealthBar myBar;
    public bool maleFemale;
    public GameObject playerModelMale;
    public GameObject playerModelFemale;
    public Animator playerAnimatorMale;
    public Animator playerAnimatorFemale;
    public Animator theAnimation;
    public GameObject activeEnemy;

    /// Cards
    public List<GameObject> cardEnemies = new List<GameObject>();


    [Header("Death Variables")]
    public GameObject coinDummy;
    public Transform[] lootplaces;
    /// <summary>
    /// Die divides the enemies' money total by this value with integer division to get the number
    /// of loot piles, capped at maxLoot.
    /// </summary>
    public int lootDivider = 10;
    public  int maxLoot = 9;
    /// <summary>
    /// Duration in seconds of each loot pile's flight in AnimateLoot, not a velocity; flyHeight is
    /// the peak of the arc above the straight line.
    /// </summary>
    float flySpeed = 0.5f;
    float flyHeight = 1.5f;
    /// <summary>
    /// Set by Die. It stops Update's logic and keeps repeated lethal hits from running Die again.
    /// </summary>
    bool isDead;

    [Header("Visibility Variables")]
    public bool isInvisible;
    public float alphaTime = 3f;
    public GameObject invisibleHeadMale;
    public GameObject invisibleHeadFemale;
    public GameObject hairMainMale;
    public GameObject hairMainFemale;
    public float lowVisibility = 0.1f;

    [HideInInspector] public bool startingToMove;

    /// <summary>
    /// Read from the equipped weapon in the SaveGame singleton on every access rather than cached,
    /// so a change of equipment applies to the next attack.
    /// </summary>
    public int ATKBonus
    {
        get { return SaveGame.instance.GetEquipedItemWithType((int)Item.ItemType.Weapon).abilityATKmod; }
    }
    /// <summary>
    /// Same lookup for the equipped armor; MetronomSaysHit adds it to def for each hit taken.
    /// </summary>
    public int DEFBonus
    {
        get { return SaveGame.instance.GetEquipedItemWithType((int)Item.ItemType.Armor).abilityDEFmod; }
    }

    /// <summary>
    /// With no metronome assigned, the battle setup is skipped, but gender and animator selection
    /// still run. On a battlefield, hit points always start full from the save's max HP. The health
    /// bar is created only when a save exists, and MetronomSaysHit and UseHealing draw on the myBar
    /// set here.
    /// </summary>
    void Start () {
        if(save == null) save = SaveGame.instance; // in case we start from later scene (DEBUGGING)



        gm = GameManager.instance;

        // If the script did start on a Battlefield--> Player is anywhere. If the script did start on the Architect Screen --> Player no metronom
        if(theMetronom != null) {
            theMetronom.PlayerIsInTheHouse(this.gameObject);

            myAstarMovement = this.GetComponent<AIPath>();
            rvoController = this.GetComponent<RVOController>();
            thisSeeker     = this.GetComponent<Seeker>();

            // We are on a Battlefield
            if(save != null) {
                maxHitPoints = save.PlayerMaxHP;
                hitPoints = save.PlayerMaxHP; ;
                atk = save.PlayerATK;
                def = save.PlayerDef;
                spd = save.PlayerSPD;
                lvl = save.playerlvl;
            } else { // testing
                if(debugThis) print("Could not find SaveGame!!!! only for testing");
                maxHitPoints = 40;
                hitPoints = 20;
                atk = 2;
                def = 2;
                spd = 2;
                lvl = 1;
            }
            // Path-follow speed is the integer speed stat itself; UseBonus changes both together.
            myAstarMovement.speed = spd;


            // Setting up my UI Bar
            if(save != null) {
                myBar = HealthBarManager.Instance.GetNewPlayerBar();
                myBar.SetupBar(hitPoints, this.transform);
                myBar.DrawSlider(hitPoints);
            }
        }

        // Male Female Setter for the BattleScene
        MaleFemale();

        // Gather the correct Animator component
        if(maleFemale) {
            // This must run after MaleFemale, because maleFemale decides which of the two
            // animators receives every later trigger.
            theAnimation = playerAnimatorMale;
        } else theAnimation = playerAnimatorFemale;


        // If we are on the Battlefield
        if(!menuActive)
            PGM.DoInitialize();
    }

    /// <summary>
    /// Releases the health bar taken from HealthBarManager in Start; myBar stays null when no save
    /// existed, hence the check.
    /// </summary>
    public void OnDestroy() {
        if(myBar != null) {
            myBar.TearDown();
        }
    }

	/// <summary>
	/// Gender 0 in the current save slot means male; without any save, the inspector value of
	/// maleFemale is kept.
	/// </summary>
	public void MaleFemale() {
        if(save == null) save = SaveGame.instance;
        if( save != null ) {
            if(save.GetGender(save.CurrentSaveSlot) == 0){
                maleFemale = true; // male
            } else maleFemale = false; // female
        }

    }

    void Update () {

        // R reloads the current scene at any time, even during a pause or after death.
        if(Input.GetKeyUp(KeyCode.R)) {
            Application.LoadLevel(Application.loadedLevel); //DEBUG
        }

        if(!isDead) {

            // Animator walk speed is the squared RVO velocity divided by path speed; for example,
            // velocity 2 at speed 2 gives 4 / 2 = 2.
            if(theAnimation !=null && rvoController != null ) theAnimation.SetFloat("WalkSpeed", rvoController.velocity.sqrMagnitude / myAstarMovement.speed);

            // PAUSED
            if(gm.myState == GameManager.GameStatus.paused) {

                // Stop is called only on the transition into pause. Returning here also skips the
                // move and attack checks for the whole pause.
                if(!paused) {
                    myAstarMovement.Stop();
                    paused = true;
                }

                return;
            }

            // unPAUSED
            if(paused && gm.myState != GameManager.GameStatus.paused) {
                myAstarMovement.Resume();
                paused = false;
            }

            // If we are moving, check if we are still moving
            if(moving && !AmIStillMoving()){

                if(debugThis) print("PP: Update, moving && !AmIStillMoving()");

                // A finished move clears moving. The move marker is parked far off the map unless
                // a target is selected, in which case it stays where it is.
                moving = false;
                myAstarMovement.StopPlayer();

                if(moveQuad != null && !targetSelected)
                    moveQuad.position = new Vector3(1000f, 0.1f, 1000f);
            }


            // Check if we have to begin the first Strike
            if(targetSelected && theMetronom.IsMyTargetInMyRange(this.gameObject, reach) 
                && !moving && !firstStrike) { 

                if(debugThis) print("PP: Update, TargetinRange & !moving");

                // Stop before First Strike
                myAstarMovement.StopPlayer();

                // The opening attack waits until more than one tact has passed since the last
                // damage; with tact 1 s and the last hit at 10.4 s, it is allowed from just after
                // 11.4 s. firstStrike is set only for enemy targets, so for other targets this
                // check repeats each frame.
                if(Time.time - attackTime > theMetronom.tact) {
                    if(debugThis) print("PP: FirstStrike Attack Start");

                    if(myAstarMovement.targetIsEnemy) theAnimation.SetBool("BattleActive", true);

                    // if Invis then show head
                    if(isInvisible) StartCoroutine(VisibilityHead(0));

                    // Who is the target
                    if(myAstarMovement.targetIsEnemy) {
                        theAnimation.SetTrigger("Attack");
                        firstStrike = true;
                    }

                }
            }

        } // isDead?
    }


    // Stopped moving but still attacking
    public void MetronomSaysAttack() {

        // Replays the attack trigger on each call while standing still in range, independent of
        // firstStrike; the actual damage is applied later in AnimatorSaysAttack.
        if(targetSelected && theMetronom.IsMyTargetInMyRange(this.gameObject, reach) && !moving) {

            if(debugThis) print("PP: MetronomSaysAttack, TargetinRange & NOT Moving");

            // Who is the target
            if(myAstarMovement.targetIsEnemy) theAnimation.SetBool("BattleActive", true);

            // if Invis then show head
            if(isInvisible) StartCoroutine(VisibilityHead(0));

            if(myAstarMovement.targetIsEnemy) theAnimation.SetTrigger("Attack");
        }
    }

    /// <summary>
    /// The range is checked again because the target may have moved since the animation started.
    /// Damage sent is atk plus the weapon bonus, where atk already includes any active UseBonus
    /// increase; atk 1, a +3 potion and a +2 weapon send 6.
    /// </summary>
    public void AnimatorSaysAttack() {

        // Debug
        if(debugThis ) print("PP: AnimatorSaysAttack");

        if(theMetronom.IsMyTargetInMyRange(this.gameObject, reach)) {

            // Debug
            if(debugThis) print("PP: AnimatorSaysAttack, Enemy in Range");

            // if We are in range and our target is an enemy then Attack

            theMetronom.AskMetronomForAttack(this.gameObject, atk + ATKBonus);
            attackTime = Time.time;

            // Always writes slot 0 of the metronome's preBuffers.
            SendPreBufferTime(0);

            // Debug: Number of Hits
            gm.RegisterAttack();
        }

        
    }

    /// <summary>
    /// Chooses the metronome's pre-buffer for a slot from the time since the last attack. Within
    /// the current preBufferTimes entry, the entry itself is used; after more than a tact, 0 is
    /// used and firstStrike is cleared; in between, nothing is written. When called right after
    /// attackTime is set, elapsed time is 0, so the first branch applies for any nonnegative entry.
    /// </summary>
    public void SendPreBufferTime(int timeSlot) {
        if(Time.time - attackTime <= preBufferTimes[bufferSwitcher]) {
            if(debugThis) print("PP: SendPreBufferTime, normal buffer time");
            theMetronom.preBuffers[timeSlot] = preBufferTimes[bufferSwitcher];
        } else if(Time.time - attackTime > theMetronom.tact) {
            if(debugThis) print("PP: SendPreBufferTime, first Strike buffer time");
            firstStrike = false;
            theMetronom.preBuffers[timeSlot] = 0;
        }

        if(!theMetronom.IsMyTargetInMyRange(this.gameObject, reach + 3)) {
            if(debugThis) print("PP: SendPreBufferTime, Enemy far away, allow for First Strike");
            firstStrike = false;
        }
    }

    // Enemy is attacking
    public void MetronomSaysHit(int enemyAtk) {

        if(debugThis) print("PP: MetronomSaysHit, enemyAtk= "+enemyAtk);

        // Damage is clamped at zero so that a weak hit never heals: enemyAtk 5 against def 2 plus
        // armor 1 removes 2 points, while enemyAtk 2 removes none.
        theAnimation.SetTrigger("Hit");

        // Damage is computed Here, don't do it everywhere else!
        hitPoints = hitPoints - Mathf.Max(enemyAtk - (def + DEFBonus), 0);
        if(debugThis) print("PP: MetronomSaysHit, effective Damage= " + Mathf.Max(enemyAtk - (def + DEFBonus), 0));
        myBar.DrawSlider(hitPoints);

        // Debug: Number of Hits
        gm.RegisterHit();

        // The isDead check keeps a second lethal hit from running Die again.
        if(hitPoints <= 0 && !isDead ) {
            Die();
        }

    }

    // Attacked by Enemy
    public void Die() {

        // The game state is set to ending first. Then movement stops, the player leaves the
        // metronome, loot spawns and GameManager runs its death handling as a coroutine.
        isDead = true;
        gm.myState = GameManager.GameStatus.ending;

        theAnimation.SetBool("Death", true);
        myAstarMovement.StopPlayer();
        myAstarMovement.targetReached = true;
        theMetronom.DeregisterWithMetronom(gameObject);

        int lootAmmount;

        // The loot pile count is the enemies' money total divided by lootDivider with integer
        // division, capped at maxLoot: 45 with divider 10 gives 4, and 120 gives 12, which is
        // capped to 9. lootplaces needs at least that many entries, since SpawnLoot indexes it per
        // pile.
        if(gm.newmoneyEnemies / lootDivider >= maxLoot)
            lootAmmount = maxLoot;
        else
            lootAmmount = gm.newmoneyEnemies / lootDivider;

        if(debugThis) print("PP: Die, Loot Amount= "+lootAmmount);
        StartCoroutine(SpawnLoot(lootAmmount));

        theMetronom.ActorDied(this.gameObject);

        StartCoroutine(gm.RegisterDeath(this.gameObject));
    }

    /// <summary>
    /// Spawns one pile every 0.2 s at the player's position with its collider off, so it cannot be
    /// picked up mid-flight; AnimateLoot turns the collider back on at the landing spot. When a
    /// save exists, the pile is set up with the selected mission index plus one.
    /// </summary>
    public IEnumerator SpawnLoot(int ammount) {
        if(debugThis) print("PP: SpawnLoot Amount= " + ammount);

        for(int i=0; i < ammount; i++) {

            // A new Lootpile is spawned
            GameObject newLoot = Instantiate(coinDummy, transform.position, Quaternion.identity);

            LootPile lootPileScript = newLoot.GetComponent<LootPile>();
            if(save != null) lootPileScript.SetUpLootPile(save.selectedMissionToBuild + 1);
            newLoot.GetComponent<SphereCollider>().enabled = false;

            StartCoroutine(AnimateLoot(newLoot, transform.position, lootplaces[i].position, flySpeed));
            yield return new WaitForSeconds(0.2f);
        }
    }

    // Animate the spawning of the loot
    public IEnumerator AnimateLoot(GameObject theLoot, Vector3 startPosition, Vector3 endPosition, float speed) {
        float myTimer = 0;

        while(myTimer < speed) {

            // if theLoot == null cancel coroutine;      catching an exception that can happen, when the enemy is killed before its death animation has finished.
            if(theLoot == null) yield break;


            // Progress runs from 0 to 1 over speed seconds, and the height adds flyHeight *
            // sin(progress * pi), so the arc peaks at half time. With speed 0.5 and flyHeight 1.5,
            // at 0.25 s the progress is 0.5 and the pile is 1.5 above the line.
            float timepercentage = (1f / speed) * myTimer;
            Vector3 newPosition = Vector3.Lerp(startPosition, endPosition, timepercentage);
            float newy = newPosition.y + flyHeight * Mathf.Sin(timepercentage * Mathf.PI);
            Vector3 archPosition = new Vector3(newPosition.x, newy, newPosition.z);
            theLoot.transform.position = archPosition;


            yield return new WaitForEndOfFrame();

            myTimer += Time.deltaTime;
        }

        // if theLoot == null cancel coroutine;      catching an exception that can happen, when the enemy is killed before its death animation has finished.
        if(theLoot == null) yield break;

        // The last frame can stop short of full progress, so the pile is snapped to the end point
        // before its collider is re-enabled.
        theLoot.transform.position = endPosition;
        theLoot.GetComponent<SphereCollider>().enabled = true;
    }

    // Use an Item
    public void UseItem(Item itemToUse, int itemslot) {

        // The item count is decremented inside each handler rather than here; the Door case
        // decrements nothing in this class.
        theAnimation.SetTrigger("UseItem");

        // Door runs the item's own Use, All raises all three stats and CardFind reveals the enemy
        // cards.
        switch(itemToUse.myConsumType) {

            case Item.ConsumableType.Health: // HP refreshing
                UseHealing(itemToUse.itemBonus, itemslot);
                break;
            case Item.ConsumableType.Attack: // Attack increase
                StartCoroutine(UseBonus(0, itemToUse.itemBonus, itemToUse.itemTime, itemslot));
                break;
            case Item.ConsumableType.Defense: // Def increase
                StartCoroutine(UseBonus(1, itemToUse.itemBonus, itemToUse.itemTime, itemslot));
                break;
            case Item.ConsumableType.Speed: // Speed increase
                StartCoroutine(UseBonus(2, itemToUse.itemBonus, itemToUse.itemTime, itemslot));
                break;
            case Item.ConsumableType.Visibility:
                GoInvisible(itemToUse.itemTime, itemslot);
                break;
            case Item.ConsumableType.Home:
                StartCoroutine(GoHome(itemToUse.itemTime, itemslot));
                break;
            case Item.ConsumableType.Door:
                itemToUse.Use();
                break;
            case Item.ConsumableType.All:
                StartCoroutine(UseBonus(3, itemToUse.itemBonus, itemToUse.itemTime, itemslot));
                break;
            case Item.ConsumableType.CardFind:
                StartCoroutine(FindCard(itemToUse.itemTime, itemslot));
                break;
            
        }

    }
    /// <summary>
    /// Heals and caps at the maximum: 15 HP plus 10 with a max of 18 gives 18. Slots 1 and 2 map to
    /// the GameManager's two item slots; any other slot only prints an error and consumes nothing.
    /// </summary>
    public void UseHealing(int ammount, int itemslot) {
        if(debugThis) print("PP: " + name + " used Healing");
        hitPoints = hitPoints + ammount;
        if(hitPoints > maxHitPoints) hitPoints = maxHitPoints;

        if(itemslot == 1) gm.itemInSlot1.ammount--;
        else if(itemslot == 2) gm.itemInSlot2.ammount--;
        else{
            print("ERROR! Wrong Slot: "+ itemslot); //DEBUG
        }

        gm.cm.SetGameMenuText((int)TextType.playerhealth, hitPoints); // UPDATE Player Text
        myBar.DrawSlider(hitPoints);
    }
    /// <summary>
    /// Invisibility lasts as long as VisibilityHead runs; attacking starts VisibilityHead(0), which
    /// clears isInvisible about 0.3 s later.
    /// </summary>
    public void GoInvisible(int itemTime, int itemslot) {
        if(debugThis) print("PP: " + name + " use Invisibility START");
        isInvisible = true;

        if(itemslot == 1) gm.itemInSlot1.ammount--;
        else if(itemslot == 2) gm.itemInSlot2.ammount--;
        else print("ERROR! Wrong Slot: " + itemslot); //DEBUG

        StartCoroutine(VisibilityHead(itemTime));
    }
    /// <summary>
    /// After 0.3 s, swaps the hair for the invisible head on both models, waits itemTime, then
    /// swaps back and clears isInvisible. This wait uses WaitForSeconds instead of
    /// CustomWaitForSeconds, so it does not check paused. Only the two invisible heads are tested
    /// for null, so the hair objects must be assigned whenever those are.
    /// </summary>
    IEnumerator VisibilityHead(int itemTime) {

        yield return new WaitForSeconds(0.3f);

        // non-vis head appears
        if(invisibleHeadMale != null && invisibleHeadFemale != null) {
            invisibleHeadMale.SetActive(true);
            invisibleHeadFemale.SetActive(true);
            hairMainMale.SetActive(false);
            hairMainFemale.SetActive(false);
        }

        yield return new WaitForSeconds(itemTime);

        // non-vis head disapears
        if(invisibleHeadMale != null && invisibleHeadFemale != null) {
            hairMainMale.SetActive(true);
            hairMainFemale.SetActive(true);
            invisibleHeadMale.SetActive(false);
            invisibleHeadFemale.SetActive(false);
        }

        isInvisible = false;
        if(debugThis) print("PP: " + name + " use Invisibility FINISHED");
    }
    /// <summary>
    /// Consumes the item at once, waits itemTime of unpaused time, then ends the game through
    /// GameManager.EndGame(false, false).
    /// </summary>
    IEnumerator GoHome(int itemTime, int itemslot) {
        if(debugThis) print("PP: " + name + " used GoHome");

        if(itemslot == 1) gm.itemInSlot1.ammount--;
        else if(itemslot == 2) gm.itemInSlot2.ammount--;

        yield return StartCoroutine(CustomWaitForSeconds(itemTime));

        gm.EndGame(false, false);
    }
    /// <summary>
    /// Gives every non-null enemy in cardEnemies a new card from HealthBarManager, set up with that
    /// enemy's hit points and transform. The closing wait only delays the end of the coroutine;
    /// nothing runs after it.
    /// </summary>
    IEnumerator FindCard(int itemTime, int itemslot) {
        if(debugThis) print("PP: " + name + " use Item Type: CARD FINDER YEAH, cardEnemies lenghth= " + cardEnemies.Count);

        for(int i=0; i < cardEnemies.Count; i++) {
            if(cardEnemies[i] != null) {
                print("PP: " + name + " use Item Type: Card Finder on Enemy: "+ cardEnemies[i].transform.position);
                cardEnemies[i].gameObject.GetComponent<PrototypeEnemy>().myCard = HealthBarManager.Instance.GetNewCard();
                cardEnemies[i].gameObject.GetComponent<PrototypeEnemy>().myCard.SetupBar(
                cardEnemies[i].gameObject.GetComponent<PrototypeEnemy>().hitPoints, cardEnemies[i].gameObject.transform);
            }
        
        }

        if(itemslot == 1) gm.itemInSlot1.ammount--;
        else if(itemslot == 2) gm.itemInSlot2.ammount--;

        yield return StartCoroutine(CustomWaitForSeconds(itemTime));
    }
    /// <summary>
    /// Only one bonus per type runs at a time: a second use while the flag is set exits at once
    /// without consuming the item. Otherwise the stats are raised, the item is consumed, the bonus
    /// lasts itemTime of unpaused time, and then exactly ammount is subtracted again, so atk 1 with
    /// bonus 3 goes to 4 and back to 1.
    /// </summary>
    IEnumerator UseBonus(int bonusType, int ammount, int itemTime, int itemslot) {

        // Start Bonus
        if(!bonusActive[bonusType]) {

            if(debugThis) print("PP: " + name + " start Bonus");
            switch(bonusType) {

                case 0: //Attack
                    atk = atk + ammount;
                    attackParticles.Play();
                    if(debugThis) print("PP: " +name + " use Bonus, atk= "+ atk);
                    break;
                case 1: //Defence
                    def = def + ammount;
                    defenseParticles.Play();
                    if(debugThis) print("PP: " +name + " use Bonus, def= "+ def);
                    break;
                case 2: //Speed
                    spdMod = ammount;
                    spd = spd + ammount;
                    myAstarMovement.speed = spd;
                    speedParticles.Play();
                    if(debugThis) print("PP: " +name + " use Bonus, spd= "+ spd);
                    break;
                case 3:
                    atk = atk + ammount;
                    attackParticles.Play();

                    def = def + ammount;
                    defenseParticles.Play();

                    spdMod = ammount;
                    spd = spd + ammount;
                    myAstarMovement.speed = spd;
                    speedParticles.Play();
                    if(debugThis) print("PP: " +name + " use Bonus, spd, atk, def= "+ spd +"/"+ atk +"/"+ def);
                        break;
            }

            // Decrement the ammount of items after
            if(itemslot == 1) gm.itemInSlot1.ammount--;
            else if(itemslot == 2) gm.itemInSlot2.ammount--;
            else print("ERROR! Wrong Slot: " + itemslot); //DEBUG

            bonusActive[bonusType] = true;
        } // End Start Bonus

        // Ignorance of the Item Bonus
        else if(bonusActive[bonusType]) {

            if(debugThis) print("PP: " + name + "Bonus is active, do nothing");
            yield break;
        }

        yield return StartCoroutine(CustomWaitForSeconds(itemTime));

        // Remove Bonus
        if(bonusActive[bonusType]) {
            switch(bonusType) {
                case 0: // Attack
                    atk = atk - ammount;
                    attackParticles.Stop();
                    if(debugThis) print("PP: " +name + " used Bonus, atk= "+ atk);
                    break;
                case 1: // Defense
                    def = def - ammount;
                    defenseParticles.Stop();
                    if(debugThis) print("PP: " +name + " used Bonus, def= "+ def);
                    break;
                case 2: // Speed
                    spdMod = 0;
                    spd = spd - ammount;
                    myAstarMovement.speed = spd;
                    speedParticles.Stop();
                    if(debugThis) print("PP: " +name + " used Bonus, spd= "+ spd);
                    break;
                case 3:
                    atk = atk-ammount;
                    attackParticles.Stop();

                    def = def-ammount;
                    defenseParticles.Stop();

                    spdMod = 0;
                    spd = spd-ammount;
                    myAstarMovement.speed = spd;
                    speedParticles.Stop();
                    if(debugThis) print("PP: " +name + " used Bonus, spd, atk, def= "+ spd +"/"+ atk +"/"+ def);
                    break;
            }
            bonusActive[bonusType] = false;
        }
    }

    /// <summary>
    /// Counts Time.deltaTime only on frames where paused is false, so a game pause extends item
    /// durations. paused is kept current by Update, which stops updating it after death.
    /// </summary>
    private IEnumerator CustomWaitForSeconds(float waitingTime) {
        float timeWaited = 0f;
        while(timeWaited < waitingTime) {
            // Test if the Game goes on
            if(!paused) timeWaited = timeWaited + Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Finds the target rotation by calling LookAt on a point at the player's own height, restores
    /// the old rotation and lerps part of the way. The step is rotationSpeed divided by the
    /// remaining angle, capped at 1, so each call turns roughly rotationSpeed degrees: at 90
    /// degrees and speed 9 the step is 0.1. Once 9 degrees or less remain, it snaps to the target
    /// and sets gm.rotReached.
    /// </summary>
    public void RotateTowards(Transform target) {

        Quaternion oldRotation = transform.rotation;

        Vector3 lookVec = new Vector3(target.position.x, transform.position.y, target.position.z);
        transform.LookAt(lookVec);

        Quaternion newRotation = transform.rotation;
        transform.rotation = oldRotation;

        float angle = Vector3.Angle(transform.forward, (lookVec-transform.position).normalized);
        float lerpDelta = (1f/angle) * rotationSpeed;
        lerpDelta = Mathf.Min(1f, lerpDelta);

        transform.rotation = Quaternion.Lerp(oldRotation, newRotation, lerpDelta);

        if( lerpDelta >= 1f) {
            gm.rotReached = true;
        }
    }

    // Am I still Moving or did I reach the max distance to my target?
    public bool AmIStillMoving() {

        // Reports stopped only when the path target is reached, the RVO velocity is exactly zero
        // and canSearchAgain is true; every other combination counts as still moving.
        if(myAstarMovement.TargetReached) {
            if(rvoController.velocity.sqrMagnitude == 0f) {
                if(myAstarMovement.canSearchAgain == false) return true;
                else return false;
            } else return true;
        } else return true;

    }
}
