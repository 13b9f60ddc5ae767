/*
 * Runs one enemy as a per-frame state machine over idle, approaching, battle and retreating. It
 * moves through an AIPath and takes turns through a shared BattleMetronom. Each Update refreshes
 * the range flag, then runs the branch for myState, which sets animator bools, pathfinding
 * destinations and the move sound. The metronom cues MetronomSaysAttack, which picks a melee,
 * special or ranged attack and fires an Animator trigger; animation events (AnimatorSaysAttack,
 * AnimatorSaysRockets, AnimatorSaysLaser, AnimatorStartSpecial, AnimatorEndSpecial) then report
 * damage or spawn bullets, rockets, mines and lasers. The flags blockAttack, moving,
 * isRotatedToPlayer and specialActive are shared by Update, these callbacks and the coroutines,
 * and each can stop an attack from starting or a new path from being set. Enemies with noClose
 * fade a shared material, fire from a distance and hop between positions tagged "SPP"; damage
 * arrives through MetronomSaysHit and ends in Die.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrototypeEnemy : MonoBehaviour {
	private GameManager gm;

	/// <summary>
	/// The enemy's own behaviour states. doNothing is entered only from MetronomTurnedOff, and its
	/// branch in Update does nothing.
	/// </summary>
	public enum PlayerState
	{ idle, alarmed, approaching, battle, retreating, doNothing};

	public bool debugThis;
	public PlayerState myState;
	/// <summary>
	/// Subtracted from each incoming attack in MetronomSaysHit, with damage floored at zero: an
	/// attack of 5 against def 2 removes 3 hit points, and an attack of 1 removes none.
	/// </summary>
	public int def;
	
	[Header("Base Variables")]
	public int hitPoints = 3;
	public int atk = 1;
	/// <summary>
	/// Becomes the AIPath speed in Start and AnimatorEndSpecial; AnimatorStartSpecial multiplies it
	/// by spSpdMultiplier for the dash.
	/// </summary>
	public int spd = 1;
	/// <summary>
	/// Distance handed to the metronom's IsMyTargetInMyRange to decide whether a melee strike can
	/// land and whether a chase should stop.
	/// </summary>
	public float reach = 1f;
	/// <summary>
	/// detectionAngle is a half-angle measured from transform.forward, so 60 covers a 120° cone.
	/// Outside idle it grows by one degree per frame until it reaches alarmedAngle, so with the
	/// defaults it goes from 60 to 95 in 35 frames.
	/// </summary>
	[Header("Detection Variables")]
	public float detectionAngle = 60;
	public float idleAngle = 60;
	public float alarmedAngle = 95;
	/// <summary>
	/// Half-angle used by CheckPlayerAttackAngle; a melee hit is reported to the metronom only when
	/// the player lies within it.
	/// </summary>
	public float attackAngle = 45;
	/// <summary>
	/// In RotateToPlayer each frame turns about rotationSpeed degrees, so a 20° turn at speed 2
	/// takes ten frames.
	/// </summary>
	public float rotationSpeed = 2f;
	/// <summary>
	/// Start replaces this with half the x scale of rangeSphere, turning the sphere's diameter into
	/// a radius: a scale of 20 gives a range of 10.
	/// </summary>
	[HideInInspector]         public float detectRange = 10;
	public bool detected = true;

	[Header("State Values")]
	public bool inrange = false;
	public bool following = false;
	public bool moving = false;
	public bool hasMetronomSlot = false;
	/// <summary>
	/// Indexed by bufferSwitcher in SendPreBufferTime. It needs an entry for each value
	/// bufferSwitcher takes here: 0 for a close chase, 1 for ranged standing or a melee special,
	/// and 2 for a ranged special.
	/// </summary>
	public float[] preBufferTimes;
	/// <summary>
	/// Selects which preBufferTimes entry is sent to the metronom; it is reassigned whenever the
	/// enemy switches between close, ranged and special behaviour.
	/// </summary>
	private int bufferSwitcher;
	
	
	public GameObject reward;

	/// <summary>
	/// internAtk holds the damage of the attack now in progress. It is set to atk or spAtk just
	/// before an Attack trigger and read later by AnimatorSaysAttack and the projectile coroutines.
	/// </summary>
	[Header("Ranged & Special Variables")]
	private int internAtk = 0;
	/// <summary>
	/// Counts finished melee attacks (incremented in AnimatorSaysAttack). When it reaches
	/// metronomCharge, the next cue in AttackNonRangedSpecial starts the special instead of a
	/// normal strike.
	/// </summary>
	public int metronomCounter = 0;
	/// <summary>
	/// Number of finished melee attacks needed before a melee special starts; with 3, the fourth
	/// cue in reach begins the special.
	/// </summary>
	public int metronomCharge = 3;
	public int spAtk = 5;
	public int spSpdMultiplier = 1;
	/// <summary>
	/// Number of metronom cues spent charging after the melee special is armed. The special fires
	/// on the cue after the counter reaches this value.
	/// </summary>
	public int specialCharge = 3;
	public int specialChargeShort = 2;
	
	public float mineInterval = 0.1f;
	public float mineLifetime = 4f;
	
	[Header("Special Variables")]
	public bool hasSpecial = false;
	public bool hasRangedSpecial = false;
	public bool specialActive = false;
	public GameObject specialEffect1;
	public GameObject specialEffect2;
	public Transform[] specialLocation;
	/// <summary>
	/// Counts charge cues during a melee special and is reset whenever a special starts or ends;
	/// AttackNonRangedSpecial moves it past specialCharge so that later cues do nothing.
	/// </summary>
	private int specialCounter;
	private int locationSwitch;
	private GameObject activeEffect;
	/// <summary>
	/// Set when an attack animation or special begins and cleared by animation events or at the
	/// last spawn of a projectile coroutine. While it is set, Update does not send the enemy after
	/// the player, and AttackNonRangedSpecial treats cues as charge beats.
	/// </summary>
	public bool blockAttack;
	private Vector3 effectLocation;
	
	public GameObject minePrefab;
	public int mineAmount = 1;
	public Transform mineOrigin;
	


	[Header("Ranged Variables")]
	public bool isRanged;
	/// <summary>
	/// Counts ranged cues; in AttackRangedNonSpecial a shot fires once it reaches
	/// metronomChargeRanged, and in AttackRangedSpecial reaching that value arms the special.
	/// </summary>
	public int metronomCounterRanged;
	public int metronomChargeRanged = 3;
	/// <summary>
	/// Outer bound of the ranged band checked by CheckRangedAttack. Start copies detectRange into
	/// it when a rangeSphere is set, so both ranges match.
	/// </summary>
	private float rangedRange = 10;
	/// <summary>
	/// Inner bound of the ranged band: a player at or inside this distance fails CheckRangedAttack
	/// and counts as close.
	/// </summary>
	public float closeRange = 5;
	public float bulletSpeed = 3f;
	public int bulletsAmount = 1;
	//Bullet tightness
	public float bulletSpread = 0f;
	/// <summary>
	/// Starting yaw offset for the first bullet of a burst; each later bullet adds bulletSpread.
	/// For example, -10 with a spread of 10 and 3 bullets gives yaws of -10, 0 and 10 degrees.
	/// </summary>
	public float bulletXRotation = 0f;
	private float bulletInternRotation;
	public float bulletInterval = 0.1f;
	public float bulletLifetime = 4f;

	public Transform bulletOrigin;
	public Transform bulletOrigin2;

	public GameObject muzzleEffect;

	public GameObject bulletPrefab;
	
	/// <summary>
	/// Radius used by CheckCloseAttack. An armed melee special widens it to rangedRange, and
	/// AnimatorStartSpecial and AnimatorEndSpecial set it back to closeRange.
	/// </summary>
	private float currentCloseRange = 5;
	
	
	//for rockets
	public int rocketAmount = 1;
	public Transform rocketOrigin;
	public GameObject rocketEffect;
	public GameObject rocketPrefab;
	
	//for laser
	public GameObject laserPrefab;
	public GameObject laserEffect;
	/// <summary>
	/// False while a RotateToPlayer coroutine is turning the enemy. Update only starts a new
	/// rotation when it is true, so two rotations don't run at once.
	/// </summary>
	public bool reached = true;
	public bool isRotatedToPlayer;
	public bool rangedAndClose;

	public float rayLength = 5;
	
	private GameObject laserObject;
	private GameObject laserObject2;
	private LineRenderer lineRenderer;
	public Transform laserOrigin;
	public Color lineColor = Color.red;
	private Transform destination;
	
	private Ray ray;

	[Header("Spider Variables")]
	public GameObject[] spiderArray;
	public bool noClose;
	/// <summary>
	/// Counts hits taken, including hits that do no damage. A noClose enemy relocates once this
	/// reaches maxHits and then resets it.
	/// </summary>
	private int currentHits;
	public int maxHits = 3;
	public Material transparentMat;
	public float alphaTime = 3f;
	public bool isInvisible;
	/// <summary>
	/// Index of the last spot chosen by FindNewPlace. It starts at 0, so the first pick avoids
	/// index 0 whenever there is more than one spot.
	/// </summary>
	private int oldPlaceNumber;
	private int newPlaceNumber;

	private AnimationEvent attackEvent;
	
	public float lowVisibility = 0.008f;
	
	/// <summary>
	/// Holds the endReachedDistance set on the AIPath at Start, so chases can restore it after
	/// retreats and relocations set it to 0.5 or 1.
	/// </summary>
	private float tempEndReachedDistance = 2f;
	
	/// <summary>
	/// Defaults used by Spawnreward when the enemy's tag matches none of ENE1 to ENE6.
	/// </summary>
	[HideInInspector] 	public int numberOfRewardPiles = 3;
	[HideInInspector] 	public int numberofCoinsPerPile = 1;
	private Transform locTransform;

	[Header("Other Variables")]
	public Transform rangeSphere;
	[HideInInspector] 	public Vector3 myStartPosition;
	public Vector3 myTarget;
	[HideInInspector] 	public UIHealthBar myBar;
	public drawFieldOfView myField;
	[HideInInspector] public UICardVis myCard;
	[HideInInspector] public bool hasCard = false;
	[HideInInspector] public AIPath myAstarMovement;
  [HideInInspector] public Pathfinding.RVO.RVOController rvoController;
  [HideInInspector] public Seeker thisSeeker;
	[HideInInspector] public BattleMetronom theMetronom;
	[HideInInspector] public PrototypePlayer playerScript;
	[HideInInspector] public Transform player;
	public Animator theAnimation;
	public EnemyEventManager soundScript;
	public GameObject explosionEffect;

	public bool paused = false;
	
	/// <summary>
	/// Raised first thing in Die, before any teardown or destruction.
	/// </summary>
	public event System.Action OnEnemyDying;
	
#region Base Stuff

	/// <summary>
	/// Needs an AIPath, an RVOController and a Seeker on this object, an object tagged "PLR" unless
	/// player is preset, and, for ranged enemies, a LineRenderer.
	/// </summary>
	void Start () 
	{
		myStartPosition = transform.position;
		myField.angle_fov = detectionAngle;
		gm = GameManager.instance;

		if(rangeSphere != null)
		{
			// localScale.x is the sphere's diameter, so halving it gives the radius used for
			// detection and for the outer ranged limit.
			detectRange = rangeSphere.localScale.x / 2;
			rangedRange = detectRange;
		}

		// A health bar is taken from HealthBarManager only when an object tagged "HBP" exists;
		// otherwise myBar stays null, and every use elsewhere checks for that.
		GameObject hpCanvas = GameObject.FindGameObjectWithTag("HBP");
		
		if(hpCanvas != null)
		{
			myBar = HealthBarManager.Instance.GetNewBar();
			myBar.SetupBar(hitPoints, transform);
			myBar.DrawSlider(hitPoints);
		}
		
        myAstarMovement = gameObject.GetComponent<AIPath>();
        rvoController = gameObject.GetComponent<Pathfinding.RVO.RVOController>();
        thisSeeker = gameObject.GetComponent<Seeker>();
        
        myAstarMovement.speed = spd;
        
        currentCloseRange = closeRange;
        
        bulletInternRotation = bulletXRotation;
        
        locTransform = transform;

        // Player and its script are looked up by tag only when no player was assigned beforehand.
        if(player == null)
        {
        	player = GameObject.FindGameObjectWithTag("PLR").transform;
        	playerScript = GameObject.FindGameObjectWithTag("PLR").gameObject.GetComponent<PrototypePlayer>();
        }
        
        // Ranged enemies start with the aim line hidden and bufferSwitcher at 1, the ranged entry
        // of preBufferTimes.
        if(isRanged)
        {
        	lineRenderer = GetComponent<LineRenderer>();
        	lineRenderer.SetPosition(0, laserOrigin.position);
        	lineRenderer.enabled = false;
        	lineRenderer.SetColors(lineColor, lineColor);
        	
        	bufferSwitcher = 1;
        }
		
		// noClose enemies fade to lowVisibility at once and collect every "SPP"-tagged object as a
		// relocation spot for FindNewPlace.
		if(noClose)
		{
			if(debugThis)
			{
				print("PE: " + name + ", Start --> low Visibility");
			}

			StartCoroutine(Visibility(lowVisibility));

			spiderArray = GameObject.FindGameObjectsWithTag("SPP");
		}

		// Read after the AIPath is cached so the inspector value can be restored later.
		tempEndReachedDistance = myAstarMovement.endReachedDistance;
	}

	/// <summary>
	/// Releases this enemy's health bar and card, if any, when the object is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		if(myBar != null)
		{
			myBar.TearDown();
		}

		if(myCard != null)
		{
			myCard.TearDown();
		}
		
	}

	/// <summary>
	/// Awake runs before Start, so the metronom is found before any state logic or registration
	/// uses it.
	/// </summary>
	void Awake()
	{
		if(theMetronom == null)
		{
			theMetronom = GameObject.FindGameObjectWithTag("MET").GetComponent<BattleMetronom>();
		}
	}
	
	/// <summary>
	/// Per-frame driver. It handles pause first, refreshes inrange, runs the branch for myState,
	/// then sets moving from AmIStillMoving.
	/// </summary>
	void Update()
	{
		// While the game is paused the path is stopped once and the whole frame is skipped,
		// including the moving refresh at the end.
		if(gm.myState == GameManager.GameStatus.paused)
		{
			if(!paused)
			{
				myAstarMovement.Stop();
				paused = true;
			}
			return;
		}
			else
			{
				// A status other than paused lets the frame run, but only running clears the flag
				// and resumes the path.
				if(paused && gm.myState == GameManager.GameStatus.running)
				{
					myAstarMovement.Resume();
					paused = false;
				}
				
			}

		// Keeps the drawn field of view matching detectionAngle as it widens.
		myField.angle_fov = detectionAngle;

		if(CheckPlayerDetectRange() == true)
		{
			inrange = true;
		}
			else
			{
				inrange = false;
			}
		


		// The branch for the current state may change myState, but the new state's branch runs
		// only on the next frame.
		switch (myState)
		{	//idle. Standing in place, if player gets into range, move to it and register with metronom to wait for cue
			case PlayerState.idle:
				
				// The player must be both inside the cone and inside detectRange; an invisible
				// player fails the range test.
				if(CheckPlayerDetectAngle() == true && CheckPlayerDetectRange() == true)
				{
					// Without a slot the enemy asks the metronom for one. A melee enemy then moves
					// to approaching even if it was refused, while a noClose enemy goes straight
					// to battle.
					if(hasMetronomSlot == false)
					{
						if(noClose == false)
						{
							hasMetronomSlot = theMetronom.AskMetronomForEnemySlot(gameObject, player.gameObject);
							theAnimation.SetBool("Move", true);

							if(soundScript.moveSoundON == false)
							{
								soundScript.MoveSound(true);
							}

							myAstarMovement.Resume();

							if(debugThis)
							{
								print(name + " --> approaching (had NO slot)");
							}

							myState = PlayerState.approaching;
						}
							else
						if(noClose == true)
						{
							if(debugThis)
							{
								print("PE: " + name + ", Update with PlayerState idle --> low Visibility");
							}

							// StartCoroutine runs the fade's first step right away, which sets
							// isInvisible, so the same check further down doesn't start a second
							// fade in this frame.
							if(isInvisible == false)
							{
								StartCoroutine(Visibility(lowVisibility));
							}

							hasMetronomSlot = theMetronom.AskMetronomForEnemySlot(gameObject, player.gameObject);
						
							if(debugThis)
							{
								print("Spider --> battle (had NO slot)");
							}
							isRotatedToPlayer = false;
							myState = PlayerState.battle;
						}
					}

					// Runs in the same frame as a successful request above as well, so a melee
					// enemy that was just granted a slot gets its destination set at once.
					if(hasMetronomSlot == true)
					{
						if(noClose == false && blockAttack == false)
						{
							if(isRanged == false)
							{
								// moving is raised only when a chase starts; following records
								// that the chase is under way.
								if(following == false)
								{
									moving = true;
								}
							
								theAnimation.SetBool("Move", true);
							if(debugThis)
							{
								print("PE, IDLE - SetDestination Player");
							}
								// Retreats set endReachedDistance to 0.5, so the chase restores
								// the original stopping distance before targeting the player.
								myAstarMovement.endReachedDistance = tempEndReachedDistance;
								myAstarMovement.SetDestination(player.position);
								myAstarMovement.Resume();
								
								if(soundScript.moveSoundON == false)
								{
									soundScript.MoveSound(true);
								}
							
								following = true;

								myState = PlayerState.approaching;
							}
								else
							if(isRanged == true)
							{
								if(debugThis)
								{
									print("PE: IDLE ranged --> battle (had slot)");
								}

								// A ranged enemy with a slot stops and stands. The battle branch
								// decides each frame whether it shoots, closes in or leaves.
								theAnimation.SetBool("Move", false);
								theAnimation.SetBool("Ranged", true);
								myAstarMovement.Stop();
							myAstarMovement.targetReached = true;
							moving = false;

							isRotatedToPlayer = false;
							myState = PlayerState.battle;
						}
						}
							else
						if(noClose == true)
						{
							if(debugThis)
							{
								print("PE: " + name + ", Update with PlayerState idle --> low Visibility");
							}

							if(isInvisible == false)
							{
								StartCoroutine(Visibility(lowVisibility));
							}
							moving = false;

							if(debugThis)
							{
								print("Spider --> battle (had slot)");
							}
							isRotatedToPlayer = false;
							myState = PlayerState.battle;
						}
					}

				}
			break;
			//Following the player in a certain range but not close enough and not on cue to attack
			case PlayerState.approaching:
				// Widening the cone while engaged makes the player harder to lose, up to
				// alarmedAngle.
				if(detectionAngle < alarmedAngle)
				{
					detectionAngle ++;
				}
				
				// Losing the player from detection range gives up the metronom slot and sends the
				// enemy home in retreating.
				if(CheckPlayerDetectRange() == false)
				{
					hasMetronomSlot = false;
					
					theMetronom.DeregisterWithMetronom(gameObject);

					if(hasSpecial == true && specialActive == true)
					{
						theAnimation.SetBool("SpecialPre", false);
						theAnimation.SetBool("Special", false);
					}

					if(following == true)
					{
						moving = true;
					}
					following = false;
					
					if(isRanged == true)
					{
						isRotatedToPlayer = false;
						lineRenderer.enabled = false;
						theAnimation.SetBool("Ranged", true);
						bufferSwitcher = 1;
					}
					
					theAnimation.SetBool("Move", true);

					if(debugThis)
					{
						print("PE, APPROACHING - SetDestination Start");
					}

					// Clearing targetReached makes AmIStillMoving report movement until the path
					// home is finished.
					myAstarMovement.targetReached = false;
					myAstarMovement.endReachedDistance = 0.5f;
					myAstarMovement.SetDestination(myStartPosition, true);
					myAstarMovement.Resume();
					
					if(soundScript.moveSoundON == false)
					{
						soundScript.MoveSound(true);
					}
					
					myState = PlayerState.retreating;
				}
					else
				{
						// A melee enemy re-targets the player's current position every frame while
						// approaching.
						if(isRanged == false && blockAttack == false)
					{
						myAstarMovement.targetReached = false;
						myAstarMovement.endReachedDistance = tempEndReachedDistance;
						myAstarMovement.SetDestination(player.position);
					}
						else
					if(isRanged == true)
					{
						if(debugThis)
						{
							print(name + ": in Range @ approach, not in range");
						}

						// Inside detection range, CheckRangedAttack fails either because the
						// player is within closeRange or, when rangedRange differs from
						// detectRange, because the player is past rangedRange. Either way the else
						// branch chases the player as a melee enemy.
						if(CheckRangedAttack() == true)
						{
							if(debugThis)
							{
								print(name + ": in Range @ approach & in range --> battle");
							}

							theAnimation.SetBool("Move", false);
							theAnimation.SetBool("Ranged", true);
							myAstarMovement.Stop();
							myAstarMovement.targetReached = true;
							bufferSwitcher = 1;
							moving = false;

							if(debugThis)
							{
								print("PE: SoundStop @ Ranged not approaching -->Battle" );
							}

							soundScript.MoveSound(false);

							isRotatedToPlayer = false;
							myState = PlayerState.battle;
						}
							else
						{
							// Close chase: the Ranged bool is turned off and bufferSwitcher is set
							// to 0. The state still becomes battle, where the ranged branch keeps
							// moving toward the player.
							if(debugThis)
							{
								print(name + ": in Range @ approach & in close range --> battle");
							}

							theAnimation.SetBool("Move", true);
							theAnimation.SetBool("Ranged", false);
							moving = true;
							bufferSwitcher = 0;
							myAstarMovement.endReachedDistance = tempEndReachedDistance;
							myAstarMovement.SetDestination(player.position);

							if(debugThis)
							{
								print ("PE: SoundStop @ Ranged Approaching -->Battle");
							}
							
							if(soundScript.moveSoundON == false)
							{
								soundScript.MoveSound(true);
							}
							isRotatedToPlayer = false;
							myState = PlayerState.battle;
						}
							
					}
				}
				
				// Checked after the branches above for every enemy type: reaching melee reach
				// stops the path and enters battle.
				if(theMetronom.IsMyTargetInMyRange(gameObject, reach) == true)
				{
					if(debugThis)
					{
						print("@Enemy @Approaching !AmIStillMoving");	
					}
					theAnimation.SetBool("Move", false);
				myAstarMovement.Stop();
					myAstarMovement.targetReached = true;
					soundScript.MoveSound(false);
					moving = false;
					
					isRotatedToPlayer = false;
					myState = PlayerState.battle;
				}
				break;
			//Close enough to strike, waiting for metronom to cue attack
			case PlayerState.battle:
				if(detectionAngle < alarmedAngle)
				{
					detectionAngle ++;
				}
				
				
				if(isRanged == false)
				{
					// A rotation starts only when the enemy stands still and no other rotation is
					// running. It sets isRotatedToPlayer, which melee attacks need.
					if(isRotatedToPlayer == false && reached == true && moving == false)
				{
					StartCoroutine(RotateToPlayer());
				}
					// The animator still shows Move after arriving in reach, so movement is
					// stopped here and the enemy turns to face the player again.
					if(theMetronom.IsMyTargetInMyRange(gameObject, reach) == true && theAnimation.GetBool("Move") == true && moving == false)
					{
						if(debugThis)
						{
							print("@Enemy @Approaching !AmIStillMoving");	
						}
						
						theAnimation.SetBool("Move", false);
						myAstarMovement.Stop();
						soundScript.MoveSound(false);
						isRotatedToPlayer = false;
					}
					// The player left melee reach and no attack is under way, so the enemy chases
					// again through approaching.
					if(theMetronom.IsMyTargetInMyRange(gameObject, reach) == false && blockAttack == false)
					{
						if(debugThis)
						{
							print("PE, BATTLE - SetDestination Player, " + name + " --> player out of range !isRanged)");
						}

						myAstarMovement.endReachedDistance = tempEndReachedDistance;
						myAstarMovement.SetDestination(player.position);
						myAstarMovement.Resume();

						if(following == false)
						{
							moving = true;
						}
						following = true;
						
						theAnimation.SetBool("Move", true);
						
						if(soundScript.moveSoundON == false)
						{
							soundScript.MoveSound(true);
						}


						if(debugThis)
						{
							print(name + " --> approaching (battle out of range !isRanged)");
						}

						myState = PlayerState.approaching;
					}
				}
					else
				if(isRanged == true)
				{
					// Updates the aim line every battle frame before the range checks below.
					ShootRay();

					if(isRotatedToPlayer == false && reached == true && moving == false)
				{
					StartCoroutine(RotateToPlayer());
				}
					
					// The player is neither in the ranged band nor close, which means farther than
					// rangedRange or invisible. The enemy hides its line and goes home, or, with
					// noClose, fades out and keeps its position.
					if(CheckRangedAttack() == false && CheckCloseAttack() == false && blockAttack == false)
					{
						if(debugThis)
						{
							print(name + ": Player went away @ battle");
						}

						theAnimation.SetBool("Move", true);
						theAnimation.SetBool("Ranged", true);
						
						bufferSwitcher = 1;
						
						if(soundScript.moveSoundON == false)
						{
							soundScript.MoveSound(true);
						}
						
						lineRenderer.enabled = false;
						
						isRotatedToPlayer = false;

							// Only enemies without noClose walk back to myStartPosition; noClose
							// enemies only fade.
							if(noClose == false)
							{
							myAstarMovement.targetReached = false;
							myAstarMovement.endReachedDistance = 0.5f;
							myAstarMovement.SetDestination(myStartPosition, true);
							myAstarMovement.Resume();
						}
							else
						if(noClose == true)
						{
							if(debugThis)
							{
								print("PE: " + name + ", Update with PlayerState battle --> low Visibility");
							}
							if(isInvisible == false)
							{
								StartCoroutine(Visibility(lowVisibility));
							}
						}

						if(debugThis)
						{
							print(name + " --> retreating (battle out of range isRanged)");
						}

						myState = PlayerState.retreating;
					}
						else
					if(noClose == false)
					{
						
						// The player is close but outside melee reach, so the enemy switches to a
						// melee chase: preBufferTimes entry 0, special charge reset, path to the
						// player.
						if(CheckRangedAttack() == false && CheckCloseAttack() == true && theMetronom.IsMyTargetInMyRange(gameObject, reach) == false && blockAttack == false)
						{
							if(debugThis)
							{
								print(name + " is in close Range, moving closer");
							}

							theAnimation.SetBool("Ranged", false);
							theAnimation.SetBool("Move", true);

							if(soundScript.moveSoundON == false)
							{
								soundScript.MoveSound(true);
							}

							bufferSwitcher = 0;
							specialCounter = 0;

							if(following == false)
							{
								moving = true;
							}
							following = true;
							
							lineRenderer.enabled = false;
							
							isRotatedToPlayer = false;
							if(debugThis)
							{
								print("PE, BATTLE close - SetDestination Player");
							}

							myAstarMovement.endReachedDistance = tempEndReachedDistance;
							myAstarMovement.SetDestination(player.position);
							myAstarMovement.Resume();
							
							// The state becomes approaching only if the AIPath doesn't already
							// report the target as reached. Otherwise the enemy stays in battle.
							if(myAstarMovement.targetReached == false)
							{
								if(debugThis)
								{
									print(name + " --> approaching (battle in close Range isRanged)");
								}

								myState = PlayerState.approaching;
							}
						}
							else
						if(CheckRangedAttack() == true && CheckCloseAttack() == false && theMetronom.IsMyTargetInMyRange(gameObject, reach) == false && blockAttack == false && moving == true && specialActive == false)
						{
							if(debugThis)
							{
								print("PE: movin but should not @ Ranged Battle -->Battle" );
							}

							// The player is back in the ranged band while the enemy is still
							// walking, so it stops and stands to shoot, unless a special is
							// active.
							theAnimation.SetBool("Move", false);
							theAnimation.SetBool("Ranged", true);
							myAstarMovement.Stop();
						myAstarMovement.targetReached = true;
							bufferSwitcher = 1;
							specialCounter = 0;
							soundScript.MoveSound(false);
							moving = false;
							isRotatedToPlayer = false;
							myState = PlayerState.battle;
						}
						
						// Close and within reach while the Move bool is still set: the walk
						// animation and path stop so a melee attack can land.
						if(CheckRangedAttack() == false && CheckCloseAttack() == true && theMetronom.IsMyTargetInMyRange(gameObject, reach) == true && theAnimation.GetBool("Move") == true)
						{
							if(debugThis)
							{
								print("@Enemy @Approaching !AmIStillMoving");	
							}

							theAnimation.SetBool("Move", false);
							myAstarMovement.targetReached = true;
							myAstarMovement.Stop();
							soundScript.MoveSound(false);
							
							isRotatedToPlayer = false;
						}
					}
						else
					if(noClose == true && CheckRangedAttack() == false && CheckCloseAttack() == true)
					{
						// A noClose enemy with the player close hides its aim line and resets
						// facing. When invisible it hops to another spot.
						lineRenderer.enabled = false;
						if(isRotatedToPlayer == true)
						{
							isRotatedToPlayer = false;
							reached = true;
						}
						if(isInvisible == true)
						{
							theAnimation.SetBool("Move", true);
							myAstarMovement.endReachedDistance = 1f;
							myAstarMovement.SetDestination(FindNewPlace(), true);
							myAstarMovement.Resume();
							myState = PlayerState.retreating;
						}

						// The hitPoints check keeps an enemy that is dying from relocating.
						// Reaching maxHits releases its slot, fades it and sends it to a random
						// spot.
						if(currentHits >= maxHits && hitPoints > 0)
						{
							currentHits = 0;

							theMetronom.DeregisterWithMetronom(gameObject);
							hasMetronomSlot = false;
							
							gm.loseEnemy();

							if(debugThis)
							{
								print("Spider --> Retreat");
							}
							
							moving = true;

							if(debugThis)
							{
								print("PE: " + name + ", Update with PlayerState battle, Hits= " + currentHits + "--> low Visibility");
							}

							StartCoroutine(Visibility(lowVisibility));
							theAnimation.SetBool("Move", true);
							myAstarMovement.endReachedDistance = 1f;
							myAstarMovement.SetDestination(FindNewPlace(), true);
							myAstarMovement.Resume();

							myState = PlayerState.retreating;
						}
					}
					
				}
				
				break;
			//Went back to start from following the player, moving on from there
			case PlayerState.retreating:
				if(detectionAngle < alarmedAngle)
				{
					detectionAngle ++;
				}


				// A retreating enemy without noClose turns back if it sees the player again,
				// asking for a slot when it holds none.
				if(noClose == false && CheckPlayerDetectAngle() == true && CheckPlayerDetectRange() == true)
				{
					if(hasMetronomSlot == false)
					{
						hasMetronomSlot = theMetronom.AskMetronomForEnemySlot(gameObject, player.gameObject);
						if(debugThis)
						{
							print(name + " --> approaching (from Retreating, !hasMetronomSlot)");
						}

						myState = PlayerState.approaching;
					}

					if(hasMetronomSlot == true && blockAttack == false)
					{
						if(debugThis)
						{
							print("PE, RETREATING - SetDestination Player");
						}
						myAstarMovement.endReachedDistance = tempEndReachedDistance;
						myAstarMovement.SetDestination(player.position);

						if(following == false)
						{
							moving = true;
						}
						following = true;

						myState = PlayerState.approaching;
					}
				}
				// Arrival home: the enemy stops, releases any slot and turns toward the player.
				// RotateToPlayer would also reset retreating to idle once it finishes turning.
				if(AmIStillMoving() == false)
				{
					if(debugThis)
					{
						print(name + " arrived at start position");
					}

					theAnimation.SetBool("Move", false);
					myAstarMovement.Stop();
					moving = false;

					if(debugThis)
					{
						print("PE: SoundStop @ Retreating -->Idle");
					}

					soundScript.MoveSound(false);
					StartCoroutine(RotateToPlayer());
					if(hasMetronomSlot == true)
					{
						theMetronom.DeregisterWithMetronom(gameObject);
						hasMetronomSlot = false;
					}
					myState = PlayerState.idle;
				}
				break;
			
			case PlayerState.doNothing:
				break;
			
			default:
				break;
		}
		
		// Runs for every state, so moving and the move sound follow the real path progress
		// whatever branch ran above.
		if(AmIStillMoving() == true)
		{
			moving = true;
		}
		else
		{
			soundScript.MoveSound(false);
			moving = false;
		}
	}
#endregion
#region Public Functions
	/// <summary>
	/// Called by the metronom on an attack cue. It acts only in battle, only while the enemy stands
	/// still and only when the player is visible.
	/// </summary>
	public void MetronomSaysAttack()
	{
		if(debugThis){
		print("PE: MetronomSaysAttack, "+name+", moving= " + moving);}
		if(myState == PlayerState.battle && moving == false && playerScript.isInvisible == false)
		{
			if(isRanged == false)
			{
				if(hasSpecial == false)
				{
					AttackNonRangedNonSpecial();
				}
					else
				if(hasSpecial == true)
				{
					AttackNonRangedSpecial();
				}
			}
				else
			if(isRanged == true)
			{
				if(debugThis)
				{
					print("PE: MetronomSaysAttack, " + name + " isRanged");
				}

				if(debugThis)
				{
					print("PE: MetronomSaysAttack, " + name + " checkRangedAttack= " + CheckRangedAttack());
				}
				
				// Outside the ranged band a ranged enemy uses its melee attacks, switching the
				// animator out of Ranged first.
				if(CheckRangedAttack() == false)
				{
					theAnimation.SetBool("Ranged", false);
					if(hasSpecial == false)
					{
						AttackNonRangedNonSpecial();
					}
						else
					if(hasSpecial == true)
					{
						AttackNonRangedSpecial();
					}
				}
					else
				if(CheckRangedAttack() == true)
				{
					theAnimation.SetBool("Ranged", true);
					if(hasRangedSpecial == false)
					{
						// An enemy without a ranged special that is in the middle of a melee
						// special keeps sending cues there, so the special's charge count goes on.
						if(hasSpecial == true && specialActive == true)
						{
							AttackNonRangedSpecial();
						}
							else
						{
							AttackRangedNonSpecial();
						}
					}
						else
					if(hasRangedSpecial == true)
					{
						AttackRangedSpecial();
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts a normal melee swing only when the player is in reach and the enemy faces them.
	/// blockAttack stays set until AnimatorSaysAttack clears it at the hit frame.
	/// </summary>
	private void AttackNonRangedNonSpecial()
	{
		if(debugThis)
		{
			print("PE: MetronomSaysAttack, " + name + ", AttackNonRangedNonSpecial");
		}

		if(theMetronom.IsMyTargetInMyRange(gameObject, reach) == true && isRotatedToPlayer == true)
		{
			myAstarMovement.targetReached = true;
			internAtk = atk;
			blockAttack = true;
			theAnimation.SetTrigger("Attack");
		}
	}
	
	private void AttackNonRangedSpecial()
	{
		if(debugThis)
		{
		print("PE: MetronomSaysAttack, "+name+", AttackNonRangedSpecial");}
		// Example with metronomCharge 3 and specialCharge 3: three normal hits raise
		// metronomCounter to 3, and the next cue arms the special and sets blockAttack. The next
		// three cues raise specialCounter from 0 to 3, and the one after fires the special with
		// spAtk. Later cues do nothing until AnimatorEndSpecial clears blockAttack.
		if(theMetronom.IsMyTargetInMyRange(gameObject, reach) == true && blockAttack == false)
		{
			// Arming the special stops the path and sets bufferSwitcher to 1; AnimatorStartSpecial
			// performs the dash that follows.
			if(metronomCounter >= metronomCharge)
			{
				if(debugThis)
				{
					print(name + " Prepare Special Attack, Counter = " + metronomCounter + " / " + metronomCharge);
				}
				
				theAnimation.SetBool("SpecialPre", true);
				specialActive = true;
				bufferSwitcher = 1;
				
				StartCoroutine(RotateToPlayer());
				metronomCounter = 0;
				specialCounter = 0;
				blockAttack = true;
				
				myAstarMovement.Stop();
			}
				else
			if(metronomCounter < metronomCharge)
			{
				
				if(debugThis)
				{
					print(name + " Normal Attack, Counter = " + metronomCounter + " / " + metronomCharge);
				}
				// A normal strike also needs the enemy to face the player. Otherwise the cue
				// passes and the counter doesn't grow.
				if(isRotatedToPlayer == true)
				{
					internAtk = atk;
					if(specialEffect1 != null)
					{
						activeEffect = specialEffect1;
					}
					theAnimation.SetTrigger("Attack");
				}
			}
		}
			else
		if(blockAttack == true)
		{
			// Entered whenever blockAttack is set, even with the player out of reach, so cues keep
			// counting as charge beats.
			if(specialCounter < specialCharge)
			{
				if(debugThis)
				{
					print(name + " charging DURING special attack, Special Counter = " + specialCounter + " / " + specialCharge);
				}
				specialCounter ++;
			}
				else
			{	
				// The equality check makes the special fire once; the increment after it moves the
				// counter past specialCharge.
				if(specialCounter == specialCharge)
				{
					if(debugThis)
					{
						print(name + " special attack now, Special Counter = " + specialCounter + " / " + specialCharge);
					}
					if(specialEffect2 != null)
					{
						activeEffect = specialEffect2;
					}
					internAtk = spAtk;
					// Widening the close radius to rangedRange keeps CheckCloseAttack true, so the
					// special's hit still registers over a longer distance.
					currentCloseRange = rangedRange;
					specialCounter ++;
					theAnimation.SetBool("Special", true);
					theAnimation.SetTrigger("Attack");
				}
			}
			
		}
		
	}
	//Ranged versions
	
	private void AttackRangedNonSpecial()
	{metronomCounterRanged ++;
		if(debugThis)
		{
		print("PE: MetronomSaysAttack, "+name+", AttackRangedNonSpecial, Counter= " + metronomCounterRanged + " / " + metronomChargeRanged);}
		// Every cue raises the counter. A shot fires once the counter has reached
		// metronomChargeRanged and the enemy faces the player: with a charge of 3, cues one and
		// two only count and the third fires and resets. If the enemy isn't facing on the third,
		// it fires on the first later cue where it is.
		if(isRotatedToPlayer == true && metronomCounterRanged >= metronomChargeRanged)
		{
			if(debugThis)
			{
			print("PE: MetronomSaysAttack, "+name+", AttackNonRangedSpecial");}
			blockAttack = true;
			internAtk = atk;
			if(isInvisible == true && noClose == true)
			{
				if(debugThis){
				print("PE: MetronomSaysAttack, "+name+", -->Visible");}
				StartCoroutine(Visibility(1f));
			}
			theAnimation.SetTrigger("Attack");
			metronomCounterRanged = 0;
		}
	}
	
	/// <summary>
	/// Below the charge, each cue counts and fires a normal shot if the enemy faces the player.
	/// With a charge of 3, cues at counts 0, 1 and 2 shoot, and the cue at count 3 arms the special
	/// with spAtk and preBufferTimes entry 2.
	/// </summary>
	private void AttackRangedSpecial()
	{
		if(debugThis)
		{
		print("PE: MetronomSaysAttack, "+name+", AttackRangedSpecial");}
		if(metronomCounterRanged < metronomChargeRanged)
		{
			metronomCounterRanged ++;
			if(isRotatedToPlayer == true)
			{
				blockAttack = true;
				internAtk = atk;
				if(isInvisible == true && noClose == true)
				{
					if(debugThis){
					print("PE: MetronomSaysAttack, "+name+", AttackRangedSpecial-->Visible");}
					StartCoroutine(Visibility(1f));
				}
				theAnimation.SetTrigger("Attack");
			}
			if(debugThis)
			{
				print("PE: MetronomSaysAttack FAR, " + name + " charging DURING special attack, Special Counter = " + metronomCounterRanged + " / " + metronomChargeRanged);
			}
		}
			else
		if(metronomCounterRanged >= metronomChargeRanged)
		{
			if(debugThis)
			{
				print("PE: MetronomSaysAttack FAR, " + name + " special attack now, Special Counter = " + metronomCounterRanged + " / " + metronomChargeRanged);
			}
			if(specialEffect2 != null)
			{
				activeEffect = specialEffect2;
			}
			internAtk = spAtk;
			specialCounter = 0;
			bufferSwitcher = 2;
			specialActive = true;
			
			metronomCounterRanged = 0;
		}
		// Once specialActive is set, every cue here triggers the special attack animation until an
		// animation event or coroutine ends the special.
		if(specialActive == true)
		{
			theAnimation.SetBool("Special", true);
			theAnimation.SetTrigger("Attack");
		}
		
	}
	
	/// <summary>
	/// Animation event at the hit frame. The Ranged bool or noClose selects the projectile path;
	/// otherwise damage is reported to the metronom directly.
	/// </summary>
	public void AnimatorSaysAttack()
	{	if(debugThis){
		print("PE: AnimatorSaysAttack, " + name);}
		// The bullet coroutine runs its first volley at once. The checks below then decide whether
		// to hand over to melee and update the special counters.
		if(theAnimation.GetBool("Ranged") == true || noClose == true)
		{
			if(debugThis){
			print("PE: AnimatorSaysAttack, " + name + ", Ranged Attack, bufferSwitcher=" + bufferSwitcher);}
				StartCoroutine(BulletSpawn());

				// The player came within close range, so the enemy drops the Ranged bool and
				// returns to the close entry of preBufferTimes. With rangedAndClose it also
				// reports a hit to the metronom.
				if(CheckCloseAttack() == true)
				{
					if(debugThis)
					{
						print("PE: AnimatorSaysAttack, " + name + "Change to NO RANGE, Range = " + currentCloseRange);
					}
					if(rangedAndClose == true)
					{
					theMetronom.AskMetronomForAttack(gameObject, internAtk);
					}
					theAnimation.SetBool("Ranged", false);
					
					bufferSwitcher = 0;
					blockAttack = false;
				}
				
				// Skipped while SpecialPre is set. Otherwise both counters grow and any active
				// special ends here.
				if(hasSpecial == true && theAnimation.GetBool("SpecialPre") == false)
				{
					if(debugThis)
					{
					print("PE: AnimatorSaysAttack, "+name+"hasSpecial"); }
					metronomCounter ++;
					metronomCounterRanged ++;
					blockAttack = false;
					isRotatedToPlayer = false;
					if(specialActive == true)
					{
						specialCounter = 0;
						theAnimation.SetBool("Special", false);
						bufferSwitcher = 0;
						specialActive = false;
					}
				}
			
			
		}
		
			else
		if(theAnimation.GetBool("Ranged") == false && noClose == false &&theAnimation.GetBool("SpecialPre") == false)
		{
			// Melee hit frame, also skipped while SpecialPre is set; hasSpecial enemies count the
			// hit toward metronomCharge.
			if(debugThis)
			{
				print("PE: AnimatorSaysAttack, " + name + ", NO RANGE");
			}
				if(hasSpecial == true)
				{
					metronomCounter ++;
				}
			// Damage is reported only if the player is still within the close radius and inside
			// attackAngle at this frame, so a player who steps aside takes no damage.
			if(CheckCloseAttack() == true && CheckPlayerAttackAngle() == true)
			{
				if(debugThis)
				{
					print(name + "Registering Attack");
				}
				theMetronom.AskMetronomForAttack(gameObject, internAtk);

			}
			
			
			if(debugThis)
			{
				print("PE: " + name + ", AnimatorSaysAttack --> low Visibility");
			}

			if(isInvisible == false)
			{
				StartCoroutine(Visibility(lowVisibility));
			}
			blockAttack = false;
			isRotatedToPlayer = false;
		}
	}
	
	/// <summary>
	/// Clears the special state right after starting the rockets, so the end-of-special call at the
	/// end of RocketSpawn is skipped unless specialActive is set again meanwhile.
	/// </summary>
	public void AnimatorSaysRockets()
	{
		if(debugThis)
		{
			print("PE: AnimatorSaysRockets");
		}
		
		StartCoroutine(RocketSpawn());
		
		
		specialCounter = 0;
		theAnimation.SetBool("Special", false);
		bufferSwitcher = 0;
		specialActive = false;
		isRotatedToPlayer = false;
	}
	
	/// <summary>
	/// triggerValue 1 spawns one laser and effect at each bullet origin and parents the lasers
	/// there so they follow the aim. triggerValue 0 destroys that pair and ends the special, and
	/// other values do nothing. The fields hold only the latest pair.
	/// </summary>
	public void AnimatorSaysLaser(int triggerValue)
	{
		if(debugThis)
		{
			print("PE: AnimatorSaysLaser");
		}
		
		if(triggerValue == 1)
		{
			Vector3 instantiationPos = bulletOrigin.position;
			Quaternion instantiationRot = bulletOrigin.rotation;
			
			Vector3 instantiationPos2 = bulletOrigin2.position;
			Quaternion instantiationRot2 = bulletOrigin2.rotation;
			
			GameObject newLaserEffect = Instantiate(laserEffect, instantiationPos, instantiationRot);
			GameObject newLaserEffect2 = Instantiate(laserEffect, instantiationPos2, instantiationRot2);
			
			laserObject = Instantiate(laserPrefab, instantiationPos, instantiationRot);
			laserObject2 = Instantiate(laserPrefab, instantiationPos2, instantiationRot2);
			
			foreach(LaserShot shotScript in new LaserShot[]{laserObject.GetComponent<LaserShot>(), laserObject2.GetComponent<LaserShot>()})
			{
				shotScript.initiator = gameObject;
				shotScript.SetUp(internAtk, 0f);
			}
			
			// Lasers are parented to the origins, unlike bullets, so they turn with the enemy for
			// as long as they last.
			laserObject.transform.SetParent(bulletOrigin);
			laserObject2.transform.SetParent(bulletOrigin2);
			
		}
			else
		if(triggerValue == 0)
		{
			Destroy(laserObject);
			Destroy(laserObject2);
			
			specialCounter = 0;
			theAnimation.SetBool("Special", false);
			bufferSwitcher = 0;
			specialActive = false;
			isRotatedToPlayer = false;
		}
		
	}
	
	/// <summary>
	/// Animation event that begins the special. With spd 1 and spSpdMultiplier 3 the speed becomes
	/// 3 and the dash below runs; with a multiplier of 1 the speed doesn't exceed spd, so only the
	/// bools change.
	/// </summary>
	public void AnimatorStartSpecial()
	{
		myAstarMovement.speed = spd * spSpdMultiplier;
		theAnimation.SetBool("Ranged", false);
		if(debugThis)
		{
			print("PE: AnimatorStartSpecial, myAstarMovement = " + myAstarMovement.speed);
		}
			if(myAstarMovement.speed > spd)
			{
				currentCloseRange = closeRange;
				if(debugThis)
				{
					print(name + " setting special attack destination");
				}

				myAstarMovement.endReachedDistance = 0.5f;
				// The dash target is a point 7 units straight ahead, reached within 0.5 units, and
				// mines drop along the way.
				myAstarMovement.SetDestination(transform.position + transform.forward * 7, true);

				if(debugThis)
				{
					print(name + " resuming pathfinding");
				}

				// While paused the path isn't resumed here; Update resumes it when the game runs
				// again.
				if(paused == false)
				{
					myAstarMovement.Resume();
				}
				
				StartCoroutine(MineSpawn());
			}
		
		theAnimation.SetBool("SpecialPre", false);
		
	}
	
	/// <summary>
	/// Restores every value a special changes: speed, close radius, blockAttack, counters and
	/// animator state. Any queued Attack trigger is cleared.
	/// </summary>
	public void AnimatorEndSpecial()
	{
		theAnimation.SetBool("Special", false);
		specialActive = false;
		bufferSwitcher = 0;
		activeEffect = specialEffect1;
		blockAttack = false;
		myAstarMovement.speed = spd;
		currentCloseRange = closeRange;
		
		theAnimation.ResetTrigger("Attack");
		
		metronomCounter = 0;
		// With the default metronomChargeRanged of 3, the value 4 already meets the charge, so the
		// next ranged cue acts at once.
		metronomCounterRanged = 4;
		
		if(debugThis)
		{
			print(name + " resuming pathfinding");
		}

		if(paused == false)
		{
			myAstarMovement.Resume();
		}
	}
	
#endregion
#region Attack Coroutines
	
	/// <summary>
	/// Fires bulletsAmount volleys, bulletInterval apart, from bulletOrigin and, if set,
	/// bulletOrigin2. Each bullet is destroyed after bulletLifetime.
	/// </summary>
	private IEnumerator BulletSpawn()
	{
		bool allSpawned = false;
	
		
		if(allSpawned == false)
		{
			for(int i = 0; i < bulletsAmount; i++)
			{
				// While paused the coroutine waits frame by frame, so volleys don't spawn during a
				// pause.
				while(paused == true)
				{
					yield return new WaitForEndOfFrame();
				}

				Vector3 instantiationPos = bulletOrigin.position;
				Quaternion preInstantiationRot = bulletOrigin.rotation * Quaternion.Euler(0, bulletInternRotation, 0f);
				// Only the yaw of the rotated origin is kept, so bullets fly level whatever the
				// origin's pitch or roll.
				Quaternion instantiationRot = Quaternion.Euler(0, preInstantiationRot.eulerAngles.y, 0f);
				
				GameObject newMuzzle = Instantiate(muzzleEffect, instantiationPos, instantiationRot);
				GameObject newShot = Instantiate(bulletPrefab, instantiationPos, instantiationRot);
				Destroy(newShot, bulletLifetime);
				
				BulletShot shotScript = newShot.GetComponent<BulletShot>();
				shotScript.initiator = gameObject;
				shotScript.SetUp(internAtk, bulletSpeed);
				if(newShot == null)
				{
					Debug.Log("Shot is missing");
				}
				
				// Bullets are parented to the enemy's parent, not the enemy, so they don't move or
				// turn with it.
				newShot.transform.SetParent(transform.parent);
				
				if(bulletOrigin2 != null)
				{
					Vector3 instantiationPos2 = bulletOrigin2.position;
					Quaternion preInstantiationRot2 = bulletOrigin2.rotation * Quaternion.Euler(0, bulletInternRotation, 0f);
					Quaternion instantiationRot2 = Quaternion.Euler(0, preInstantiationRot2.eulerAngles.y, 0f);
					
					GameObject newMuzzle2 = Instantiate(muzzleEffect, instantiationPos2, instantiationRot2);
					GameObject newShot2 = Instantiate(bulletPrefab, instantiationPos2, instantiationRot2);
					Destroy(newShot2, bulletLifetime);
					
					BulletShot shotScript2 = newShot2.GetComponent<BulletShot>();
					shotScript2.initiator = gameObject;
					shotScript2.SetUp(internAtk, bulletSpeed);
					if(newShot2 == null)
					{
						Debug.Log("Shot 2 is missing");
				}
					
					newShot2.transform.SetParent(transform.parent);
				}
				
				// The spread accumulates per volley. After the last volley, the yaw offset is
				// restored and blockAttack is cleared, even before the final interval wait.
				bulletInternRotation += bulletSpread;
				if(i >= bulletsAmount-1)
				{
					bulletInternRotation = bulletXRotation;
					blockAttack = false;
					allSpawned = true;
				}
				
				yield return new WaitForSeconds(bulletInterval);
				
			}
			
		}
		// After the burst the enemy must turn to the player again before its next melee strike,
		// and a ranged special that is still active ends here.
		isRotatedToPlayer = false;
		if(hasSpecial == true && specialActive == true && isRanged == true)
		{
			AnimatorEndSpecial();
		}
	}
	
	/// <summary>
	/// Spawns rocketAmount rockets, bulletInterval apart. The effect plays at rocketOrigin while
	/// each rocket spawns at the player's current position.
	/// </summary>
	private IEnumerator RocketSpawn()
	{
		bool allSpawned = false;
	
		
		if(allSpawned == false)
		{
			for(int i = 0; i < rocketAmount; i++)
			{
				while(paused == true)
				{
					yield return new WaitForEndOfFrame();
				}
				Vector3 rocketEffectPosition = rocketOrigin.position;
				Vector3 rocketTarget = player.position;
				Quaternion instantiationRot = rocketOrigin.rotation;
				
				
				
				GameObject newRocketEffect = Instantiate(rocketEffect, rocketEffectPosition, instantiationRot);
				GameObject newRocket = Instantiate(rocketPrefab, player.position, Quaternion.identity);
				
				
				RocketShotMain shotScript = newRocket.GetComponent<RocketShotMain>();
				shotScript.initiator = gameObject;
				shotScript.SetUp(internAtk, bulletSpeed);
				
				
					newRocket.transform.SetParent(transform.parent);
					
				
				if(i >= rocketAmount-1)
				{
					blockAttack = false;
					allSpawned = true;
					if(debugThis)
					{
						print(name + " all shots fired");
					}
				}
				
				yield return new WaitForSeconds(bulletInterval);
				
			}
			
		}
		
		isRotatedToPlayer = false;
		if(hasSpecial == true && specialActive == true && isRanged == true)
		{
			AnimatorEndSpecial();
		}
	}
	
	private IEnumerator MineSpawn()
	{
		bool allSpawned = false;
	
		
		if(allSpawned == false)
		{
			for(int i = 0; i < mineAmount; i++)
			{
				while(paused == true)
				{
					yield return new WaitForEndOfFrame();
				}

				// Mines drop at mineOrigin's position at spawn time, mineInterval apart, and are
				// destroyed after mineLifetime.
				Vector3 instantiationPos = mineOrigin.position;
				
				GameObject newMine = Instantiate(minePrefab, instantiationPos, Quaternion.identity);
				Destroy(newMine, mineLifetime);
				
				
				BulletShot shotScript = newMine.GetComponent<BulletShot>();
				shotScript.initiator = gameObject;
				// A speed of 0 keeps the mine where it was dropped.
				shotScript.SetUp(internAtk, 0f);
				if(newMine == null)
				{
					Debug.Log("Shot is missing");
				}
				
				newMine.transform.SetParent(transform.parent);
				
				
				
				
				if(i >= mineAmount-1)
				{
					blockAttack = false;
					allSpawned = true;
				}
				
				yield return new WaitForSeconds(mineInterval);
				
			}
			
		}
		isRotatedToPlayer = false;
		if(hasSpecial == true && specialActive == true && isRanged == true)
		{
			AnimatorEndSpecial();
		}
	}
#endregion

	/// <summary>
	/// The enemy counts as moving while the RVO velocity is nonzero or the AIPath hasn't reached
	/// its target. Without an AIPath it reports moving.
	/// </summary>
	public bool AmIStillMoving()
	{
		if(myAstarMovement != null)
		{
			// Exact zero velocity is required; any tiny residual velocity still counts as moving.
			if(rvoController.velocity.sqrMagnitude == 0)
			{
				if(myAstarMovement.targetReached == false)
				{
					return true;
				}
					else
					{
						soundScript.MoveSound(false);
						return false;
					}
			}
				else
				{
					return true;//<<--Moving towards target
				}
		}
			else
			{
				return true;
			}
	}

	/// <summary>
	/// True when the player is visible and at most detectRange away; a missing player or an
	/// invisible one gives false.
	/// </summary>
	public bool CheckPlayerDetectRange()
	{
		if(player != null)
		{
			if(playerScript.isInvisible == false)
			{
				float distance = (player.position - transform.position).magnitude;
				if(distance <= detectRange)
				{
					return true;
				}
				
				return false;
			}
				else
				{
					return false;
				}
		}
			else
				{
					return false;
				}
	}
	/// <summary>
	/// True only for a visible player strictly beyond closeRange and at most rangedRange away. With
	/// 5 and 10, distance 5 gives false and distances 5.1 and 10 give true. It uses closeRange, not
	/// the widened currentCloseRange.
	/// </summary>
	public bool CheckRangedAttack()//for rangs
	{
		if(player != null)
		{
			if(playerScript.isInvisible == false)
			{
				float distance = (player.position - transform.position).magnitude;
				if(distance <= rangedRange && distance > closeRange)
				{
					return true;
				}
				return false;
			}
				else
				{
					return false;
				}
		}
			else
				{
					return false;
				}
	
	}
	
	/// <summary>
	/// Uses currentCloseRange, so during an armed melee special the close test reaches out to
	/// rangedRange.
	/// </summary>
	public bool CheckCloseAttack()//for rangs
	{
		if(player != null)
		{
			if(playerScript.isInvisible == false)
			{
				float distance = (player.position - transform.position).magnitude;
				if(distance <= currentCloseRange)
				{
					return true;
				}
				return false;
			}
				else
				{
					return false;
				}
		}
			else
				{
					return false;
				}
	
	}
	
	public bool CheckPlayerDetectAngle()
	{
		if(player != null)
		{
			float playerAngle  = Vector3.Angle(transform.forward, player.position - transform.position);
			// Vector3.Angle returns 0 to 180 degrees, and the strict comparison excludes a player
			// exactly on the cone's edge.
			if(playerAngle < detectionAngle)
			{
				return true;
			}
			
			return false;
		}
			else
				{
					return false;
				}

	}
	
	/// <summary>
	/// Compares the player's direction with attackAngle; the melee hit in AnimatorSaysAttack needs
	/// this to be true.
	/// </summary>
	public bool CheckPlayerAttackAngle()
	{
		if(player == null && debugThis)
		{
			print(name + " has no Player");
		}
		float playerAngle = Vector3.Angle(transform.forward, player.position - transform.position);
		if(playerAngle < attackAngle)
		{
			return true;
		}
		
		return false;

	}

	public void SendPreBufferTime(int timeSlot)
	{
			if(preBufferTimes.Length == 0)
			{
				bufferSwitcher = 0;
			}
			// Writes the lead time for the current behaviour into the metronom's preBuffers at the
			// given slot, chosen by bufferSwitcher.
			theMetronom.preBuffers[timeSlot] = preBufferTimes[bufferSwitcher];
	}
	
	/// <summary>
	/// The enemy walks back to its start position and enters doNothing, where Update only refreshes
	/// range and movement flags.
	/// </summary>
	public void MetronomTurnedOff()
	{
		moving = true;

		if(paused == false)
		{
			myAstarMovement.Resume();
		}

		myAstarMovement.endReachedDistance = 0.5f;
		myAstarMovement.SetDestination(myStartPosition, true);
		myState = PlayerState.doNothing;
	}
	
	
	public void MetronomSaysHit(int enemyAtk)
	{
		// A hit outside battle also asks for a slot. Enemies without noClose jump straight into
		// battle, even from idle.
		if(myState != PlayerState.battle)
		{
			if(theMetronom.AskMetronomForEnemySlot(gameObject, player.gameObject))
				hasMetronomSlot = true;
			
			if(noClose == false)
			{
				
				isRotatedToPlayer = false;
				myState = PlayerState.battle;
			}
		}
		// For example, enemyAtk 5 with def 2 removes 3 points, and enemyAtk 1 with def 2 removes
		// none.
		hitPoints -= Mathf.Max(enemyAtk - def, 0);

		if(myBar != null)
			myBar.DrawSlider(hitPoints);

			// Counted on every hit, so zero-damage hits still move a noClose enemy toward
			// relocation.
			currentHits ++;
		
		if(hitPoints <= 0)
		{
			theMetronom.DeregisterWithMetronom(gameObject);
			Die();
		}
	}
	
	/// <summary>
	/// Order of steps: listeners, game manager, a death effect 2 units up that lasts 4 seconds, the
	/// metronom, and then destruction.
	/// </summary>
	private void Die()
	{
    	if(debugThis)
    	{
    		print(name + " DIED");
    	}
    	if(OnEnemyDying != null)
    	{
    		OnEnemyDying();
    	}
    	
    	gm.followEnemy = false;
    	
    	GameObject newDeathEffect = Instantiate(explosionEffect, transform.position + new Vector3(0, 2f, 0), Quaternion.identity);
    	Destroy(newDeathEffect, 4);
    	
    	gm.StartCoroutine(gm.RegisterDeath(gameObject));


		theMetronom.ActorDied(gameObject);
    	// Only objects not tagged "BSS" drop rewards and are destroyed at once; objects tagged
    	// "BSS" are destroyed after one second with no reward.
    	if(gameObject.tag != "BSS")
    	{
    		Spawnreward();
    		Destroy(gameObject);
    	}
			else
    	{
    		if(debugThis)
    		{
    			print(name + " Boss dies in 1 Second");
    		}
    		Destroy(gameObject, 1f);
    	}
	}
	
	/// <summary>
	/// Turns the enemy on the horizontal plane toward the player, a step per frame, until it faces
	/// them. It then sets isRotatedToPlayer and turns a retreating state into idle.
	/// </summary>
	private IEnumerator RotateToPlayer()
	{
		reached = false;
		while(reached == false)
		{
			while(paused == true)
			{
				yield return new WaitForEndOfFrame();
			}
			// LookAt is used only to compute the target rotation, and the start rotation is put
			// back before lerping.
			Quaternion startRotation = transform.rotation;
			Vector3 playerPos2D = new Vector3(player.position.x, transform.position.y, player.position.z);
			transform.LookAt(playerPos2D); 
			
			Quaternion targetRotation = transform.rotation;
			transform.rotation = startRotation;
			float totalAngle = Vector3.Angle(transform.forward, (playerPos2D - transform.position).normalized);
			// The lerp fraction equals rotationSpeed divided by the remaining angle, so each frame
			// turns about rotationSpeed degrees. When the enemy already faces the player the angle
			// is 0, the float division gives infinity, Min clamps it to 1, and the turn ends on
			// the first frame.
			float angleFactor = 1 / totalAngle * rotationSpeed;
			angleFactor = Mathf.Min(1, angleFactor);
			
			transform.rotation = Quaternion.Lerp(startRotation, targetRotation, angleFactor);
			// The turn completes on the frame where the remaining angle is at most rotationSpeed.
			if(angleFactor >= 1)
			{
				reached = true;
				isRotatedToPlayer = true;
				if(myState == PlayerState.retreating)
				{
					myState = PlayerState.idle;
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}
	private void RotateTowards(Transform target)
	{
		Vector3 lookDir = (target.position - transform.position).normalized;	
		Quaternion targetRotation = Quaternion.LookRotation(lookDir);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
	}
	
	/// <summary>
	/// In battle, draws the aim line from laserOrigin along the enemy's forward for rayLength. The
	/// line ends early at the first collider hit.
	/// </summary>
	private void ShootRay()
	{
		if(myState == PlayerState.battle)
		{
			ray.origin = laserOrigin.transform.position;
			ray.direction = transform.forward;
				
			Debug.DrawRay(ray.origin, ray.direction * rayLength, Color.red);
			
			// The line is switched on only while the Ranged bool is set and no attack is in
			// progress.
			if(lineRenderer.enabled == false && theAnimation.GetBool("Ranged") == true && blockAttack == false)
			{
				lineRenderer.enabled = true;
			}
			
			lineRenderer.SetPosition(0, laserOrigin.position);
			
			RaycastHit hit;
			if(Physics.Raycast(ray.origin, ray.direction, out hit, rayLength))
			{
				Vector3 hitPosition = hit.collider.transform.root.transform.position;
				lineRenderer.SetPosition(1, hit.point);
				
				
			}
			else
			{
				lineRenderer.SetPosition(1, laserOrigin.position + transform.forward * rayLength);
			}
		}
		
	}
	
	/// <summary>
	/// Picks a random index from spiderArray and re-rolls while it matches the previous pick,
	/// unless there is only one spot. Random.Range with ints excludes the upper bound.
	/// </summary>
	Vector3 FindNewPlace()
	{
		int newSpiderPlace = UnityEngine.Random.Range(0, spiderArray.Length);
		
		while(newSpiderPlace == oldPlaceNumber && spiderArray.Length > 1)
		{
			newSpiderPlace = UnityEngine.Random.Range(0, spiderArray.Length);
		}
		
		if(debugThis)
		{
			print("PE: FindNewPlace, newPlaceNumber= " + newSpiderPlace);
		}
		oldPlaceNumber = newSpiderPlace;
		
		
		Transform newTarget = spiderArray[newSpiderPlace].transform;
		return newTarget.position;
		
	}
	
	/// <summary>
	/// Fades the shared transparentMat and its outline, plus the aim line colour, from the
	/// material's current alpha to targetAlpha. For enemies without noClose it waits one frame and
	/// changes nothing.
	/// </summary>
	private IEnumerator Visibility(float targetAlpha)
	{
		if(noClose == true)
		{
		float alpha = transparentMat.color.a;
		// Fades over 51 steps (t = 0, 0.02 … 1.0). When the current alpha differs from the target,
		// each step waits a fiftieth of alphaTime, so with alphaTime 3 a full fade takes about 3
		// seconds of game time. It is one shared material, so every enemy using transparentMat
		// fades together.
		for(float t = 0.0f; t <= 1.0f; t += 0.02f)
		{
			while(paused == true)
				{
					yield return new WaitForEndOfFrame();
				}
			Color newColor = transparentMat.color;
			Color newOutLineColor = transparentMat.GetColor("_OutlineColor");
			newColor.a = Mathf.Lerp(alpha, targetAlpha, t);
			newOutLineColor.a = Mathf.Lerp(alpha, targetAlpha, t);
			lineColor.a = Mathf.Lerp(alpha, targetAlpha, t);
			
			// The visibility flag and health bar switch on the first step of the fade, not at its
			// end.
			if(targetAlpha != 1f)
			{
				if(myBar != null)
					myBar.ToggleVisibility(false);
				isInvisible = true;
			}
				else
			if(targetAlpha == 1f)
			{
				if(myBar != null)
					myBar.ToggleVisibility(true);
				isInvisible = false;
			}
			
			transparentMat.color = newColor;
			transparentMat.SetColor("_OutlineColor", newOutLineColor);
			
			lineRenderer.SetColors (lineColor, lineColor);
			
			
			// When the material already has the target alpha, each step takes one frame instead of
			// a timed wait.
			if(alpha != targetAlpha)
			{
				yield return new WaitForSeconds(alphaTime * 0.02f);
			}
				else
			{
				yield return null;
			}
		}
		}
		else
		if(noClose == false)
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Called with an index into specialLocation. It spawns activeEffect there, or half a unit
	/// above the enemy when that slot is null, and destroys the effect after 3 seconds.
	/// </summary>
	public void EffectInstantiator(int locationSwitch)
	{
		if(specialLocation[locationSwitch] != null)
		{
			effectLocation = specialLocation[locationSwitch].position;
		}
			else
		{
			effectLocation = transform.position + new Vector3(0, 0.5f, 0);
		}
		
		GameObject newSpecialEffect = Instantiate (activeEffect, effectLocation, Quaternion.identity);
		Destroy(newSpecialEffect, 3);
	}
	
	private void Spawnreward()
	{
		// Tags ENE1 to ENE6 take their pile count and total reward from FactSheet entries 0 to 5.
		// The coins per pile use integer division, so a total of 10 over 3 piles gives 3 coins per
		// pile.
		if(gameObject.tag == "ENE1")
		{
			numberOfRewardPiles = FactSheet.EnemyRewardPiles[0];
			numberofCoinsPerPile = FactSheet.EnemyRewards[0] / FactSheet.EnemyRewardPiles[0];
		}
		if(gameObject.tag == "ENE2")
		{
			numberOfRewardPiles = FactSheet.EnemyRewardPiles[1];
			numberofCoinsPerPile = FactSheet.EnemyRewards[1] / FactSheet.EnemyRewardPiles[1];
		}
		if(gameObject.tag == "ENE3")
		{
			numberOfRewardPiles = FactSheet.EnemyRewardPiles[2];
			numberofCoinsPerPile = FactSheet.EnemyRewards[2] / FactSheet.EnemyRewardPiles[2];
		}
		if(gameObject.tag == "ENE4")
		{
			numberOfRewardPiles = FactSheet.EnemyRewardPiles[3];
			numberofCoinsPerPile = FactSheet.EnemyRewards[3] / FactSheet.EnemyRewardPiles[3];
		}
		if(gameObject.tag == "ENE5")
		{
			numberOfRewardPiles = FactSheet.EnemyRewardPiles[4];
			numberofCoinsPerPile = FactSheet.EnemyRewards[4] / FactSheet.EnemyRewardPiles[4];
		}
		if(gameObject.tag == "ENE6")
		{
			numberOfRewardPiles = FactSheet.EnemyRewardPiles[5];
			numberofCoinsPerPile = FactSheet.EnemyRewards[5] / FactSheet.EnemyRewardPiles[5];
		}
		if (reward != null)
		{
			
			for(int i = 0; i < numberOfRewardPiles; i++)
			{
				// Piles sit on a unit circle around the enemy at equal angles: with 3 piles they
				// land at 0°, 120° and 240°, the first straight along +z.
				Vector3 position = transform.position + new Vector3(	1 * Mathf.Sin((2 * Mathf.PI / numberOfRewardPiles) * i),
																	0f,
																	1 * Mathf.Cos((2 * Mathf.PI / numberOfRewardPiles) * i)
																	);
				GameObject newReward = Instantiate(reward, position, Quaternion.identity);
				
				LootPile pileScript = newReward.GetComponent<LootPile>();
				if(pileScript != null)
				{
				pileScript.SetUpLootPile(numberofCoinsPerPile);
				}
			}
		}
	}
	
	/// <summary>
	/// Searches the animator's clips by exact name and returns the first match, or null when none
	/// matches.
	/// </summary>
	public AnimationClip GetAnimationClip(string name)
    {
        foreach (AnimationClip clip in theAnimation.runtimeAnimatorController.animationClips)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
    
    public float GetAnimationEventTime (AnimationClip bigClip)
    {
        
        if (!bigClip)
        return 0.0f;
        
        if(debugThis)
        {
        	print(bigClip.name);
        }
        
        if(bigClip.events.Length > 0 && bigClip.events[0] != null)
        {
        	if(debugThis)
        	{
        		print("there is an event");
        	}
        	Debug.Log(bigClip.events.Length);
        	Debug.Log(bigClip.events.Rank);
        	Debug.Log(bigClip.events[0].time);
        	return 0.0f;
        }

        return 0.0f;
    }
    
    private IEnumerator Charge(float localChargeTime)
	{
		bool reached = false;
		float currentTime = 0f;
		bool isCharged = false;
		
		while(reached == false)
		{
			while(paused == true)
				{
					yield return new WaitForEndOfFrame();
				}
			localChargeTime -= Time.deltaTime;
			if(localChargeTime < 0)
			{
				reached = true;
			}
			yield return new WaitForEndOfFrame();
		}
		isCharged = true;
		if(debugThis)
		{
			print("Charged");
		}
		yield return null;
	}
}
