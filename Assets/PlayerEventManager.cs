/*
 * Plays the character's step and action sounds with a random pitch, using the AudioSources found
 * on two referenced objects. It also forwards attack events to the player script by message.
 */
using UnityEngine;

public class PlayerEventManager : MonoBehaviour {

	public PrototypePlayer pp;
	
	public GameObject characterActionAudio;		//- reference
	public GameObject characterStepAudio;		//- reference

	private AudioSource stepSound;				//sound instance
	private AudioSource actionSound;			//sound instance
	
	private AudioSource[] sourceArraySteps;		//audiosources
	private AudioSource[] sourceArrayAction;

	void Start(){
		if(characterStepAudio != null)
			sourceArraySteps = characterStepAudio.GetComponents<AudioSource>();
		if(characterActionAudio != null)
			sourceArrayAction = characterActionAudio.GetComponents<AudioSource>();
	}
	
	public void DeathCall(){
	}
	
	public void HitEffect(int audioID){
		ActionSound(audioID);
	}
	
	private void FootStepSound(){
		// Picks one of the first three step sources, since the integer Random.Range excludes 3,
		// and sets the pitch between 0.9 and 1.1.
		stepSound = sourceArraySteps[Random.Range(0,3)];
		stepSound.pitch = 0.9f + (0.2f*Random.value);
		stepSound.Play();
	}
	
	private void ActionSound(int audioID){
		// audioID indexes the action sources directly.
		actionSound = sourceArrayAction[audioID];
		actionSound.pitch = 0.9f + (0.2f*Random.value);
		actionSound.Play();
	}
	
	private void ActionAttack(int audioID){
		// Calls AnimatorSaysAttack by name on pp's object; audioID is not used.
		pp.SendMessage("AnimatorSaysAttack");
	}
	
	
}
