using UnityEngine;
using Pathfinding;

public class EnemyEventManager : MonoBehaviour
{
	private AudioSource moveSound;
	public bool moveSoundON;
	private AudioSource specialSound;
	private float localPitch;
	private AudioSource actionSound;
	private AudioSource[] sourceArray;
	
	public GameObject parentObject;




	// Use this for initialization
	void Start ()
	{
		// The sound indices used below assume at least six AudioSources on the parent object.
		sourceArray = parentObject.GetComponents<AudioSource>();

		//generate a local pitch offset - will be the same for all sounds but different from other event managers
		localPitch = 0.9f+0.2f *Random.value;
	}



	public void MoveSound (bool isMoving)//to play and stop the engine sound
	{
		moveSound = sourceArray[0];
		moveSound.pitch = localPitch;
		if (isMoving)
		{
			moveSoundON = true;
			moveSound.Play ();
		}
		else
		{
			moveSoundON = false;
			moveSound.Stop ();
		}
	}

	public void SpecialSound (bool isLoading)//for longer sounds of specials like *birning* or *charging for lazor*
	{
		specialSound = sourceArray[5];
		specialSound.pitch = localPitch;
		if (isLoading) specialSound.Play ();
		else specialSound.Stop ();

	}

	private void ActionSound (int audioID)//for sounds to be played once, no need to stop
	{
		actionSound = sourceArray[audioID];
		actionSound.pitch = 0.9f+0.2f *Random.value;
		actionSound.Play ();
	}

	/// <summary>
	/// The calls below use SendMessage, so the parent must have methods with these exact names.
	/// </summary>
	private void ActionEffect (int effectID)//lets the parent spawn an effect
	{
		parentObject.SendMessage("EffectInstantiator", effectID);
	}

	void ActionAttack ()//tells the parent to attack
	{
		parentObject.SendMessage("AnimatorSaysAttack");
	}

	void ActionRockets ()
	{
		parentObject.SendMessage("AnimatorSaysRockets");
	}

	void ActionLaser (int triggerValue)
	{
		parentObject.SendMessage("AnimatorSaysLaser", triggerValue);
	}

	void SpecialEnd ()
	{
		parentObject.SendMessage("AnimatorEndSpecial");
	}

	void SpecialStart ()
	{
		parentObject.SendMessage("AnimatorStartSpecial");
	}
	public void ExplosionSound()
	{
		actionSound = sourceArray[3];
		actionSound.pitch = 0.9f+0.2f *Random.value;
		actionSound.Play();	
	}
}
