using UnityEngine;

/// <summary>
/// Shared rhythm with four slots: slot 0 for the player, slots 1 to 3 for enemies. Each slot fires
/// once per cycle of taktFrequenz seconds.
/// </summary>
public class BattleMetronom : MonoBehaviour {

	public static BattleMetronom instance { get; private set; }
	public float tact;
	public float taktFrequenz= 2.0f;
	public bool[] battleSlots = new bool[4];
	public GameObject[] battleSlotObjects = new GameObject[4];
	public GameObject[] battleSlotTargets = new GameObject[4];
	public float[] preBuffers = new float[4];
	public float[] overTimes = new float[4];
	public bool activated = true;
	private bool canTick=true;
	public GameObject[] effects;


	/// <summary>
	/// Singleton. The object awakened last becomes the instance.
	/// </summary>
	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
			
		//Metronom-Eigenschaft --> pausiren pausirt das Spiel
		if (GameManager.instance.myState == GameManager.GameStatus.paused) return;

	
		if (activated) {
			// The cycle restarts when tact reaches taktFrequenz, and slots may fire again.
			if(tact>=taktFrequenz){
				tact = 0;
				canTick=true;
			}
			tact+=Time.deltaTime;
				
			if(canTick){
				//battleSlots werden durchgegangen
				for(int i =0; i<battleSlots.Length;i++){
					
					//Anpassung des pre-Buffers
					overTimes[i] = ((taktFrequenz/4f)*(i+1))-preBuffers[i];
					
					//Time-Error wird abgefangen falls Wert kleiner Null.
					if(overTimes[i]<0){
						
						// Slot i fires at (taktFrequenz/4)*(i+1) minus its pre-buffer. With 2 s
						// and no buffer that is 0.5, 1.0, 1.5 and 2.0. A buffer larger than the
						// offset gives a negative value, counted back from the cycle end: slot 0
						// with buffer 0.8 gives -0.3 and fires at 1.7.
						if(tact>= taktFrequenz+overTimes[i] && !battleSlots[i]){
							
							// Empty slots are still marked, so the all-four check below can
							// complete the cycle.
							battleSlots[i]= true;
							
							if(battleSlotObjects[i]!=null){
								SendAttackRequest(i);
							}
						}
					}else{
						//Dieser Weg soll per default genutzt werden.
						if(tact >= ((taktFrequenz/4f)*(i+1))-preBuffers[i] && !battleSlots[i]){
							battleSlots[i]= true;
							
							if(battleSlotObjects[i]!=null){
								SendAttackRequest(i);
							}
						}
					}
	
				}
			}
			// After all four slots have fired, the flags clear and canTick stays off until tact
			// wraps. This keeps any slot from firing twice in one cycle.
			if(battleSlots[0] && battleSlots[1] && battleSlots[2] && battleSlots[3]){
				for(int i=0; i<battleSlots.Length;i++){
					battleSlots[i]=false;
					
					canTick = false;
				}
			}
		}
	}
	//Metronom wird zb von Player namentlich aufgemerksam gemacht
	public void PlayerIsInTheHouse(GameObject thePlayer){
		// Slot 0 is reserved for the player. Only the first registration is kept.
		if(battleSlotObjects[0]== null) {
			battleSlotObjects[0] = thePlayer;
		}
	}
	
	//Spieler Selektiert ein Target
		public void PlayerSelectsTarget(GameObject theTarget){
			// Slot 0 must already hold the player. Its pre-buffer is set to zero.
			battleSlotObjects[0].SendMessage("SendPreBufferTime", 0.0f);
			battleSlotTargets[0]= theTarget;
		}
		
		// Gegner kann hier von Aussen ganz oder zeitweise deactiviert werden.
	public void ToggleMetronom(bool activate){
		activated = activate;
		if(!activate){
			
			for(int i =0; i<battleSlots.Length;i++){
				if(battleSlotObjects[i]!=null){
					// Only non-player occupants are told that the metronome was switched off.
					if(battleSlotObjects[i].tag!="PLR"){
						battleSlotObjects[i].SendMessage("MetronomTurnedOff");
					}
				}
			}
		}
	}
	
	//GegnerTarget wird festgelegt
	
	//return false if wanted Target is dead or inactive.
	public bool AskMetronomForEnemySlot(GameObject theAttacker, GameObject wantedTarget){
		// Enemy slots start at 1. Returns false if the attacker already holds a slot or slots 1 to
		// 3 are full.
		for(int k = 1; k< battleSlotObjects.Length; k++){
			if(battleSlotObjects[k]== theAttacker){
				return false;
			}
		}
		for(int i = 1; i< battleSlotObjects.Length; i++){
			if(battleSlotObjects[i]== null){
				battleSlotObjects[i] = theAttacker;
				// The slot index itself is sent as the pre-buffer time.
				battleSlotObjects[i].SendMessage("SendPreBufferTime", i);
				battleSlotTargets[i]= wantedTarget;
				return true;
			}
		}	
		return false;
	}
	
	//GegnerAngriff wird von Zeit gesteuert.
	public void AskMetronomForAttack(GameObject theAttacker, int atk){
		for(int i = 0; i< battleSlotObjects.Length; i++){
			if(battleSlotObjects[i]== theAttacker){
				if(battleSlotTargets[i] !=null){
					// effects[0] spawns half a unit above the target.
					Instantiate(effects[0], battleSlotTargets[i].transform.position+(new Vector3 (0, 0.5f, 0)), Quaternion.identity);
					battleSlotTargets[i].SendMessage("MetronomSaysHit", atk);
				}

			}
		}
	}



	//Canvas prüft ob Gegner in Attack-Reichweite
	public bool IsMyTargetInMyRange(GameObject theAttacker, float range){
		for(int i = 0; i< battleSlotObjects.Length; i++){
			if(battleSlotObjects[i]== theAttacker){
				if(battleSlotTargets[i] !=null){

					// The range check is inclusive.
					if((battleSlotTargets[i].transform.position - theAttacker.transform.position).magnitude <=range){
						return true;
					}else{
						return false;
					}
				}
			}
		}	
		return false;
	}

	//Angriff wird von MetronomSelbst gestartet
	public void SendAttackRequest(int slot){
		battleSlotObjects[slot].SendMessage("MetronomSaysAttack");
	}
	
	//Gegner melden sich ab und werden gelöscht
	public void DeregisterWithMetronom(GameObject theAttacker){
		for(int i = 0; i< battleSlotObjects.Length; i++){
			if(battleSlotObjects[i]== theAttacker){
				battleSlotTargets[i]=null;
				battleSlotObjects[i]=null;
				
				// If the leaving object was the player's target, slot 0's target is cleared too.
				if(battleSlotTargets[0]==theAttacker){
					battleSlotTargets[0]=null;
				}
			}
		}
	}
	
	//Schnelle Methode bei Sterben
	public void ActorDied(GameObject theActor){
		// Clears the actor's own slot, and every slot that was targeting it.
		for(int i = 0;i< battleSlotObjects.Length; i++){
			if(battleSlotObjects[i] == theActor){
				battleSlotTargets[i]=null;
				battleSlotObjects[i]=null;
			}
		}
		for(int i = 0; i< battleSlotTargets.Length; i++){
			if(battleSlotTargets[i] == theActor){
				battleSlotTargets[i]=null;
			}
		}
	}
}
