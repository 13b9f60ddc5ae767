/*
 * Dresses the player model from the SaveGame. DoInitialize chooses the male or female model set,
 * then sets the hair, the skin texture and the equipped weapon, armor and cape. Later
 * Item.OnEquipping events redo only the equipment step, and only while the game is running.
 * DoInitialize must run first, because it sets sds, the materials and the cape model that the
 * other setters use. Item names are split on underscores, and the second and third parts are taken
 * as type and level.
 */
using UnityEngine;

public class PlayerGraphicsManager : MonoBehaviour {

//Bool if player is initialized
	public bool doInitialize;
	
	//This is place of truth
	private SaveGame sds;
	
	//This is our equipment
	public Item mainWeapon;
	public Item mainArmor;
	public Item vanityItem;
	public Item itemInSlot1;
	
	//Equipment displayed
	private string weaponType;
	private string weaponLevel;

	private string armorType;
	private string armorLevel;
	
	private string capeType;
	private string capeLevel;
	
	//Malefemale
	public bool isMale;
	
	//weapon and armor arrays
	private GameObject[] weaponArray;
	/// <summary>
	/// Holds the weapon objects found by the last SetWeapon; their renderers are hidden before the
	/// next weapon is shown.
	/// </summary>
	public GameObject[] previousWeaponArray;
	
	private GameObject[] armorArray;

	//Possible hairstyles
	private GameObject previousHairStyle;

	//Real renderers
	private MeshRenderer[] weaponRenderers;
	private MeshRenderer[] armorRenderers;
	
	//PlayerModels
	public GameObject playerModelMale;
	public GameObject playerModelFemale;
	public GameObject capeModelMale;
	public GameObject capeModelFemale;
	private GameObject capeModel;
	
	//Hairs
	public GameObject[] hairModelsFemale, hairModelsMale;
	
	//Suit
	public GameObject suitModelMale, suitModelFemale;
	private GameObject suitModel;
	
	//Head
	public GameObject headModelMale, headModelFemale;
	private GameObject headModel;
	
	//Textures
	public Material toonyMaterial;
	public Material earMaterial;
	
	//Player script
	public PrototypePlayer thePlayerScript;

	public void OnEnable () {
		
		// Subscribes only while enabled, so equipping changes redraw only an active player.
		Item.OnEquipping += ChangeEquipmentIngame;
	
	}
	
	public void OnDisable(){
		Item.OnEquipping -= ChangeEquipmentIngame;
	}
	
	public void DoInitialize(){
				
		sds = SaveGame.instance;
		
		if(sds == null) {
			Debug.LogError("Want to set player graphics, but can't get SaveGame");
			return;
		}
		 
		 // The player script decides the gender, and its result is copied into isMale before the
		 // models are switched.
		 thePlayerScript.MaleFemale();
		 isMale = thePlayerScript.maleFemale;
		 SetGender(isMale);
		 SetHair(isMale, sds.GetHairStyle(sds.CurrentSaveSlot));
		 SetSkin(sds.GetSkinColor(sds.CurrentSaveSlot));
		 DisplayEquipment();
	}
	
	void ChangeEquipmentIngame(){
		if(GameManager.instance.myState != GameManager.GameStatus.running){
			return;
		}
		
		DisplayEquipment();
	}
	
	void DisplayEquipment(){
		
		// Without a SaveGame nothing is read, so an equipping event before DoInitialize only logs
		// an error.
		if(sds != null) {
			mainWeapon = sds.GetEquipedItemWithType((int)Item.ItemType.Weapon);
			mainArmor = sds.GetEquipedItemWithType((int)Item.ItemType.Armor);
			vanityItem = sds.GetEquipedItemWithType((int)Item.ItemType.Vanity);
		} else {
			Debug.LogError("Want to set player graphics, but can't get SaveGame");
			return;
		}
		string capeBase = string.Empty;
		
		if(vanityItem != null)
			capeBase = vanityItem.myID;
		
		//Change Weapon
		if(mainWeapon != null) {
			SetWeapon(mainWeapon.name);
		}
		
		//Change armor and cape
		if(mainArmor != null) {
			SetArmor(mainArmor.name);
		}
		// The cape updates only when armor is equipped, and an empty capeBase hides it.
		if(mainArmor != null){
			SetCape(capeBase);
		}
		
	}
	
	void SetGender(bool malefemale){
		
		if(malefemale){
			
			
			playerModelFemale.gameObject.SetActive(false);
			playerModelMale.gameObject.SetActive(true);
			
			suitModel = suitModelMale;
			headModel = headModelMale;
			capeModel = capeModelMale;
			
		} else {
			
			playerModelFemale.gameObject.SetActive(true);
			playerModelMale.gameObject.SetActive(false);
			
			suitModel = suitModelFemale;
			headModel = headModelFemale;
			capeModel = capeModelFemale;
		}
		
		// Reading .material gives each renderer its own material instance, so later texture
		// changes affect only this model.
		toonyMaterial = suitModel.gameObject.GetComponent<SkinnedMeshRenderer>().material;
		earMaterial = headModel.gameObject.GetComponent<MeshRenderer>().material;
		
	}
	
	void SetHair(bool malefemale, int hairStyle){
		// Hides the last shown hair so that only one style stays active; hairStyle indexes the
		// chosen gender's array directly.
		if(previousHairStyle != null){
			previousHairStyle.SetActive(false);
		}
		
		if(malefemale){
			
			hairModelsMale[hairStyle].SetActive(true);
			previousHairStyle = hairModelsMale[hairStyle];
			
		} else {
			
			hairModelsFemale[hairStyle].SetActive(true);
			previousHairStyle = hairModelsFemale[hairStyle];
		}
	}
	
	void SetSkin(int skinTone){
		// Both genders load from Resources/Skins with the SK_MALE_0 prefix, so tone 2 loads
		// SK_MALE_02 onto both the body and the ear material.
		string skintext = "SK_MALE_0"+skinTone;
		toonyMaterial.SetTexture("_MainTex", Resources.Load("Skins/" + skintext) as Texture);
		earMaterial.SetTexture("_MainTex", Resources.Load("Skins/" + skintext) as Texture);
		
	}
	
	
	void SetWeapon(string weaponID){
		
		// Only the renderers are disabled, so the objects stay active, and FindGameObjectsWithTag,
		// which returns only active objects, can still find them later.
		if(previousWeaponArray != null){
			foreach(GameObject prev in previousWeaponArray){
				if (prev != null){
					weaponRenderers = prev.GetComponentsInChildren<MeshRenderer>();
					foreach(MeshRenderer renderer in weaponRenderers){
				
						renderer.enabled = false;
					
					}
				}
			}
		}
		
		// For an ID shaped like X_WTS_3, WTS is the tag searched for, and only child renderers
		// tagged W3 are shown.
		string[] parts = weaponID.Split(char.Parse("_"));
		weaponType = parts[1];
		weaponLevel = parts[2];
		
		weaponArray = GameObject.FindGameObjectsWithTag(weaponType);
		previousWeaponArray = weaponArray;
		
		foreach(GameObject go in weaponArray){
			weaponRenderers = go.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer renderer in weaponRenderers){
				
				
				//And set this renderer visible
				string lvlWeaponTag = "W" + weaponLevel;
				if(renderer.gameObject.tag == lvlWeaponTag){
					renderer.enabled = true;
					// Each weapon type sets an animator WeaponType from 1 to 4 and a
					// bufferSwitcher from 0 to 3; any other type sets neither.
					if(weaponType == "WTG"){
						thePlayerScript.theAnimation.SetInteger("WeaponType", 1);
						thePlayerScript.bufferSwitcher = 0;
					}
					else if(weaponType == "WTT"){
						thePlayerScript.theAnimation.SetInteger("WeaponType", 2);
						thePlayerScript.bufferSwitcher = 1;
					}
					else if(weaponType == "WTS"){
						thePlayerScript.theAnimation.SetInteger("WeaponType", 3);
						thePlayerScript.bufferSwitcher = 2;
					}
					else if(weaponType == "WTH"){
						thePlayerScript.theAnimation.SetInteger("WeaponType", 4);
						thePlayerScript.bufferSwitcher = 3;
					}
				}
			}
		}
		
	}
	
	void SetArmor(string armorID){
		string[] parts = armorID.Split(char.Parse("_"));
		armorType = parts[1];
		armorLevel = parts[2];
		// The texture loaded by the full armor name fills both the _Detail and _Mask1 slots of the
		// body material.
		toonyMaterial.SetTexture("_Detail", Resources.Load("Armors/" + armorID) as Texture);
		toonyMaterial.SetTexture("_Mask1", Resources.Load("Armors/" + armorID) as Texture);
	}
	
	void SetCape(string capeID){
		SkinnedMeshRenderer smr = capeModel.gameObject.GetComponent<SkinnedMeshRenderer>();
		if(capeID == string.Empty){
			smr.enabled = false;
		} else {
			smr.enabled = true;
			string[] parts = capeID.Split(char.Parse("_"));
			capeType = parts[1];
			capeLevel = parts[2];
			// The cape texture loads from Resources/Capes under the vanity item's ID.
			smr.material.mainTexture = (Resources.Load("Capes/" + capeID) as Texture);
		}
	}
}
