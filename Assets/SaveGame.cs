/*
 * Keeps the player's progress for two character slots in PlayerPrefs, using keys that start with
 * the slot number and an underscore, and holds the loaded values in public fields and properties
 * for other scripts to read. Start first reads which slots hold a save. NoSaveLoad then fills the
 * appearance of both slots and the stats and items of the active slot. Most public changes write
 * everything with Save and read it straight back with Load, so item states, standard equipment and
 * shop unlocks are rebuilt from the stored keys each time. Item state lives on the shared itempool
 * array, which the equip, buy and repair methods edit in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveGame : MonoBehaviour {
    
    #region Singleton
    /// <summary>
    /// Set only by Awake, when exactly one GUI-tagged object exists; BuyAnItem and BuyFromVending
    /// add to SpentInShop and SpentInLevel through it.
    /// </summary>
    public static SaveGame instance { get; private set; }
    // ###################### PROPERTIES ####################################
    public int PlayerMaxHP { get { return FactSheet.HitPoints[playerlvl-1]; } }
    public int PlayerATK { get { return FactSheet.AtkBase[playerlvl-1]; } }
    public int PlayerDef { get { return FactSheet.DefBase[playerlvl-1]; } }
    public int PlayerSPD { get { return FactSheet.SpdBase[playerlvl - 1]; } }
    public float Grades { get; private set; }
    /// <summary>
    /// Holds one value per JobTypes entry, indexed by the enum's int value; LoadJobs sizes it from
    /// the enum's name count.
    /// </summary>
    public float[] JobLevels { get; private set; }
    /// <summary>
    /// These totals are summed by SetHistoryTotal and written per slot by Save.
    /// </summary>
    public int HistoryPlayedMissions { get; private set; }
    public int HistoryMoneyEnemies { get; private set; }
    public int HistoryMoneyChests { get; private set; }
    public int HistoryMoneyJob { get; private set; } 
    
    // Mission Stats
    public float LearnTime { get; set; }
    /// <summary>
    /// Like LearnTime, this value and the mission values below are kept only in memory: Save and
    /// Load never write or read them.
    /// </summary>
    public float SideJobTime { get; set; }
    public float MissionTime { get; set; }
    public int MoneyEarned { get; set; }
    public int MoneyLastMission { get; set; }
    public int SpentInShop { get; set; }
    public int SpentInLevel { get; set; }
    public int MoneyAfterShopping { get; set; }

    /// <summary>
    /// Holds 0 or 1 for a character slot, or -1 when Start or Reset finds no save in slot 0. With
    /// -1 the keys start with "-1_", and each load method falls back to its default when such a key
    /// is absent.
    /// </summary>
    public int CurrentSaveSlot { get; private set; }
    // ###################### METHODS ####################################
    #endregion
    
    public int playermoney;
    public int playthrough;
    public int playwin;
    public int playerlvl = 1;
    /// <summary>
    /// This is the money given to a slot that has no stored playermoney key.
    /// </summary>
    public int startPlayerMoney = 20;
    public int playertier;
    /// <summary>
    /// Holds one medal count per mission index 0 to 9; UpdateMissionFinish caps each count at 3.
    /// </summary>
    public int[] missionmedals = new int[10];

    public int selectedMissionToBuild;
    private int hassave;
    public int[] consumableammount;
    /// <summary>
    /// Holds one flag per slot for whether its hassave key exists. GetPlayerSaves fills it, and
    /// SetPlayerSaves and ResetPlayerSaves change it. Save itself only writes the key, not the
    /// flag.
    /// </summary>
    public List<bool> hasPlayerSave = new List<bool>();

    /// <summary>
    /// The appearance lists are indexed by slot number, so Save reads the entry at CurrentSaveSlot.
    /// </summary>
    public List<int> characterMaleFemale = new List<int>();
    public List<int> characterHairStyles = new List<int>();
    public List<int> characterSkinColors = new List<int>(); 

    /// <summary>
    /// An item's save keys use its index in this array, so reordering the array mixes up stored
    /// item data.
    /// </summary>
    public Item[] itempool;

    public List<Item> EquipedConsumables { get { return _equipedConsumables; } }
    /// <summary>
    /// Holds at most two consumables, newest first, as kept by EquipAConsumable; it is cleared at
    /// the start of each load.
    /// </summary>
    private List<Item> _equipedConsumables = new List<Item>(); 

    private void Awake() {
        // A duplicate GUI object destroys itself, so instance stays on the persistent one.
        if (GameObject.FindGameObjectsWithTag("GUI").Length == 1) instance = this;
        // Slot 0 is active until Start checks whether it holds a save.
        CurrentSaveSlot = 0; 
    }
    void Start() {
        // The flags must be read before NoSaveLoad, which uses them to choose a full load or an
        // appearance-only read for each slot.
        GetPlayerSaves();
        if(!HasPlayerSave(0)) {
            CurrentSaveSlot = -1;
        }
        NoSaveLoad();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only this class's keys, and then rebuilds state. Both
    /// slot flags then read false, so NoSaveLoad applies the defaults: startPlayerMoney for money,
    /// and 1 for level and tier.
    /// </summary>
    public void Reset() {
        characterMaleFemale.Clear();
        characterHairStyles.Clear();
        characterSkinColors.Clear();
        PlayerPrefs.DeleteAll();
        GetPlayerSaves();
        CurrentSaveSlot = -1;
        NoSaveLoad();
    }

    /// <summary>
    /// Checks the keys "0_hassave" and "1_hassave"; this class works with exactly two slots
    /// throughout.
    /// </summary>
    private void GetPlayerSaves() {
        hasPlayerSave.Clear();
        for(int i = 0; i < 2; i++) {
            hasPlayerSave.Replace(i, PlayerPrefs.HasKey(GetSlotString(i) + "hassave"));
        }
    }

    public void SetPlayerSaves(int slotNr) {
        hasPlayerSave.Replace(slotNr, true);
    }

    public void ResetPlayerSaves(int slotNr) {
        print("SG: ReplacePlayerSaves, no= " + slotNr);
        hasPlayerSave.Replace(slotNr, false);
    }

    /// <summary>
    /// A slot past the end of the list counts as empty, which covers any call made before
    /// GetPlayerSaves has run.
    /// </summary>
    public bool HasPlayerSave(int slotNr) {
        if(slotNr < hasPlayerSave.Count) {
            return hasPlayerSave[slotNr];
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Switches the active slot before Load, because every key Load reads takes its prefix from
    /// CurrentSaveSlot.
    /// </summary>
    public void LoadFromSlot(int slotNumber) {
        CurrentSaveSlot = slotNumber;
        Load();
    }

    private string SlotString { get { return GetSlotString(CurrentSaveSlot); } }

    /// <summary>
    /// Slot 1 gives the prefix "1_", so that slot's money key is "1_playermoney".
    /// </summary>
    private string GetSlotString(int slotNr) {
        return slotNr +"_";
    }

    #region SAVE & LOAD

    /// <summary>
    /// Marks the active slot as saved, then writes the character count from the in-memory flags.
    /// The count includes this slot only if SetPlayerSaves has already marked it.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetInt(SlotString + "hassave", 1);

        if(HasPlayerSave(0) && HasPlayerSave(1)) {
            PlayerPrefs.SetInt("numberOfCharacters", 2);
        }
        else if(HasPlayerSave(0) || HasPlayerSave(1)) {
            PlayerPrefs.SetInt("numberOfCharacters", 1);
        }
        else if(!HasPlayerSave(0) && !HasPlayerSave(1)) {
            PlayerPrefs.SetInt("numberOfCharacters", 0);
        }

        PlayerPrefs.SetInt(SlotString + "playermoney", playermoney);
        PlayerPrefs.SetInt(SlotString + "playthrough", playthrough);
        PlayerPrefs.SetInt(SlotString + "playwin", playwin);
        PlayerPrefs.SetInt(SlotString + "playerlvl", playerlvl);
        PlayerPrefs.SetInt(SlotString + "playertier", playertier);
        PlayerPrefs.SetFloat(SlotString + "Grades", Grades);
        PlayerPrefs.SetInt(SlotString + "historyPlayedMissions", HistoryPlayedMissions);
        PlayerPrefs.SetInt(SlotString + "historyMoneyEnemies", HistoryMoneyEnemies);
        PlayerPrefs.SetInt(SlotString + "historyMoneyChests", HistoryMoneyChests);
        PlayerPrefs.SetInt(SlotString + "historyMoneyJob", HistoryMoneyJob);
        // Appearance is taken from the lists at CurrentSaveSlot, so the slot must be 0 or 1 and
        // each list must hold an entry at that index.
        PlayerPrefs.SetInt(SlotString + "malefemale", characterMaleFemale[CurrentSaveSlot]);
        PlayerPrefs.SetInt(SlotString + "hairstyle", characterHairStyles[CurrentSaveSlot]);
        PlayerPrefs.SetInt(SlotString + "skincolor", characterSkinColors[CurrentSaveSlot]);

        // MakeStatusArray runs last, so items whose tier the player has reached move from Locked
        // to Buyable.
        SaveJobs();
        SaveMedals();
        SaveItems();
        MakeStatusArray();
    }
    #region save items
    /// <summary>
    /// Keys are built from the item's array index: slot 0, item 3 gives "0__Type&lt;3&gt;_ID", and
    /// likewise _Status, _DUR and _AMMOUNT.
    /// </summary>
    private void SaveItems() {
        for(int i = 0; i < itempool.Length; i++) {
            PlayerPrefs.SetInt(ItemString(i) + ItemStatusString, (int)itempool[i].MyShopStatus);
            PlayerPrefs.SetString(ItemString(i) + ItemIdString, itempool[i].myID);
            PlayerPrefs.SetInt(ItemString(i) + ItemDurabilityString, itempool[i].curDurability);
            PlayerPrefs.SetInt(ItemString(i) + ItemAmmountString, itempool[i].ammount);
        }
    }
    /// <summary>
    /// The ID key marks an item as stored. Without it the item gets Locked status and full
    /// durability, while the amount is read either way and is 0 when absent.
    /// </summary>
    private void LoadItems() {
        for(int i = 0; i < itempool.Length; i++ ) {
            int myDurability = itempool[i].maxDurability;
            int myAmmount = PlayerPrefs.GetInt(ItemString(i) + ItemAmmountString);
            Item.ItemShopStatus myStatus = Item.ItemShopStatus.Locked;

            if(PlayerPrefs.HasKey(ItemString(i) + ItemIdString)) {
                myDurability = PlayerPrefs.GetInt(ItemString(i) + ItemDurabilityString);
                myStatus = (Item.ItemShopStatus)PlayerPrefs.GetInt(ItemString(i) + ItemStatusString);
            }

            SetItemStatus(i, myStatus, myDurability, myAmmount);
        }
    }

    /// <summary>
    /// Treats each index of the standard item list as an item type category. A category with
    /// nothing equipped gets its standard item at durability 100, provided that id exists in
    /// itempool.
    /// </summary>
    public void EquipStandardItems() {
        for(int i = 0; i < FactSheet.StandardItems.Length; i++) {
            if(GetEquipedItemWithType(i) == null && ItemByID(FactSheet.StandardItems[i]) != null) {
                EquipAnItem(FactSheet.StandardItems[i], 100);


            }
        }
    }
    /// <summary>
    /// Equiped status goes through EquipAnItem, so the item replaces whatever else of its type is
    /// equipped or joins the consumable list; any other status is set directly.
    /// </summary>
    private void SetItemStatus(int pos, Item.ItemShopStatus status, int durability, int ammount) {
        itempool[pos].ammount = ammount;
        if(status == Item.ItemShopStatus.Equiped) {
            EquipAnItem(itempool[pos].myID, durability);
            
        }
        else {
            itempool[pos].SetShopStatus(this, status);
            itempool[pos].curDurability = durability;
        }
    }
     
    private string ItemString(int itemIndex) { return SlotString + "_Type<" + itemIndex + ">"; } 
    private string ItemIdString { get { return "_ID"; } }
    private string ItemStatusString { get { return "_Status"; } }
    private string ItemDurabilityString { get { return "_DUR"; } }
    private string ItemAmmountString { get { return "_AMMOUNT"; } }

    /// <summary>
    /// Returns the first item with this id, or null when none matches.
    /// </summary>
    private Item ItemByID(string myID) {
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == myID) {
                return itempool[i];
            }
        }
        return null;
    }
    #endregion

   
    /// <summary>
    /// Slot 0, mission 4 is stored under "0_Medals-&gt;4".
    /// </summary>
    private void SaveMedals() {
        for(int i = 0; i < missionmedals.Length; i++) {
            PlayerPrefs.SetInt( MedalsString + i.ToString(), missionmedals[i]);
        }
    }

    /// <summary>
    /// A missing key reads as 0 medals.
    /// </summary>
    private void LoadMedals() {
        for(int i = 0; i < missionmedals.Length; i++) {
            missionmedals[i] = PlayerPrefs.GetInt(MedalsString + i.ToString());
        }
    }
   
    private string MedalsString {  get { return (SlotString + "Medals->"); } }

    /// <summary>
    /// Stores the chosen look at the slot's list entries. Save then writes the current in-memory
    /// stats under this slot's keys, and Load reads them back.
    /// </summary>
    public void CreateACharacter(int slot, int malefemale, int hairstyle, int skintone) {
        CurrentSaveSlot = slot;
        characterMaleFemale.Replace(slot, malefemale);
        characterHairStyles.Replace(slot, hairstyle);
        characterSkinColors.Replace(slot, skintone);
        Save();
        Load();
    }

    /// <summary>
    /// A slot past the end of the list gives 0, and GetSkinColor and GetHairStyle do the same.
    /// </summary>
    public int GetGender(int slot) {
        if(slot < characterMaleFemale.Count) {
            return characterMaleFemale[slot];
        }
        else {
            return 0;
        }
    }
    public int GetSkinColor(int slot) {
        if(slot < characterSkinColors.Count) {
            return characterSkinColors[slot];
        }
        else {
            return 0;
        }
    }
    public int GetHairStyle(int slot) {
        if(slot < characterHairStyles.Count) {
            return characterHairStyles[slot];
        }
        else {
            return 0;
        }
    }
    private int LoadGender() {
        return PlayerPrefs.GetInt(SlotString + "malefemale");
    }
    private int LoadHairStyles() {
        return PlayerPrefs.GetInt(SlotString + "hairstyle");
    }
    private int LoadSkinColors() {
        return PlayerPrefs.GetInt(SlotString + "skincolor");
    }

    /// <summary>
    /// A slot without this key starts with startPlayerMoney, while playthrough and playwin default
    /// to 0.
    /// </summary>
    private int LoadPlayerMoney() {
        if(PlayerPrefs.HasKey(SlotString + "playermoney")) {
            return PlayerPrefs.GetInt(SlotString + "playermoney");
        }
        return startPlayerMoney;
    }
    private int LoadPlaythrough() {
        return PlayerPrefs.GetInt(SlotString + "playthrough");
    }
    private int LoadPlayWin() {
        return PlayerPrefs.GetInt(SlotString + "playwin");
    }
    /// <summary>
    /// Level and tier default to 1 and grades to 4.5 when their key is absent.
    /// </summary>
    private int LoadPlayerLevel() {
        if(PlayerPrefs.HasKey(SlotString + "playerlvl")) {
            return PlayerPrefs.GetInt(SlotString + "playerlvl");
        }
        return 1;
    }
    private int LoadPlayerTier() {
        if (PlayerPrefs.HasKey(SlotString + "playertier")) {
            return PlayerPrefs.GetInt(SlotString + "playertier");
        }
        return 1;
    }
    private float LoadGrades() {
        if(PlayerPrefs.HasKey(SlotString + "Grades")) {
            return PlayerPrefs.GetFloat(SlotString + "Grades");
        }
        return 4.5f;
    }
    private void LoadHistoryMoney() {
        HistoryPlayedMissions = PlayerPrefs.GetInt(SlotString + "historyPlayedMissions");
        HistoryMoneyEnemies = PlayerPrefs.GetInt(SlotString + "historyMoneyEnemies");
        HistoryMoneyChests = PlayerPrefs.GetInt(SlotString + "historyMoneyChests");
        HistoryMoneyJob = PlayerPrefs.GetInt(SlotString + "historyMoneyJob");
    }
    /// <summary>
    /// Slot 0, job 2 is stored under "0_Job2".
    /// </summary>
    private void SaveJobs() {
        for(int i = 0; i< JobLevels.Length; i++) {
            PlayerPrefs.SetFloat(SlotString + "Job" + i.ToString(), JobLevels[i]);
        }
    }
    /// <summary>
    /// The array is sized from the three JobTypes names, and a job with no stored value reads as 0.
    /// </summary>
    private float[] LoadJobs() {
        List<float> myJobs = new List<float>();
        for(int i = 0; i < System.Enum.GetNames(typeof(JobTypes)).Length; i++) {
            myJobs.Add(PlayerPrefs.GetFloat(SlotString + "Job" + i.ToString()));
        }
        return myJobs.ToArray();
    }

    /// <summary>
    /// Indexes JobLevels by the enum value, so Kolumnist writes index 2; the method then saves and
    /// reloads.
    /// </summary>
    public void SetJobTime(float newTime, JobTypes jobType) {
        JobLevels[(int)jobType] = newTime;
        Save();
        Load();
    }

    /// <summary>
    /// First pass fills look entries for both slots, loading fully only slots with a save;
    /// afterwards the slot that was active before comes back and the remaining values load for it.
    /// </summary>
    private void NoSaveLoad() {
        _equipedConsumables.Clear();
        int activeSlot = CurrentSaveSlot;
        // Switching the active slot makes the key prefix follow i. A slot with a save gets a full
        // Load, which also resets the consumable list and rebuilds item states.
        for(int i = 0; i < 2; i++) {
            CurrentSaveSlot = i;
            if(!HasPlayerSave(i)) {
                characterMaleFemale.Replace(i, LoadGender());
                characterHairStyles.Replace(i, LoadHairStyles());
                characterSkinColors.Replace(i, LoadSkinColors());
                
            }
            else {
                Load();
            }
        }
        // Restoring the earlier slot and rereading the values makes them belong to that slot, even
        // after the loop has fully loaded slot 1.
        CurrentSaveSlot = activeSlot;
        playermoney = LoadPlayerMoney();
        playthrough = LoadPlaythrough();
        playwin = LoadPlayWin();
        playerlvl = LoadPlayerLevel();
        playertier = LoadPlayerTier();
        Grades = LoadGrades();
        JobLevels = LoadJobs();
        LoadHistoryMoney();

        LoadItems();
        // Items and standard equipment are rebuilt after the loop, so the shared itempool reflects
        // the active slot.
        EquipStandardItems();

        // The smoothie amount key is set to 2 on every load, for whichever slot is active.
        PlayerPrefs.SetInt(SlotString + "smoothieammount", 2);

        MakeStatusArray(); 
    }
  
    /// <summary>
    /// Reads every stored value for CurrentSaveSlot. The consumable list is cleared first because
    /// LoadItems re-equips the stored consumables.
    /// </summary>
    private void Load() {
        _equipedConsumables.Clear();

        playermoney = LoadPlayerMoney();
        playthrough = LoadPlaythrough();
        playwin = LoadPlayWin();
        playerlvl = LoadPlayerLevel();
        playertier = LoadPlayerTier();
        Grades = LoadGrades();
        JobLevels = LoadJobs();
        LoadHistoryMoney(); 
        characterMaleFemale.Replace(CurrentSaveSlot, LoadGender());
        characterHairStyles.Replace(CurrentSaveSlot, LoadHairStyles());
        characterSkinColors.Replace(CurrentSaveSlot, LoadSkinColors());
        
        LoadMedals();

        LoadItems();

        EquipStandardItems();
        PlayerPrefs.SetInt(SlotString + "smoothieammount", 2);

        MakeStatusArray();     
    }
    #endregion


    /// <summary>
    /// Only unlocks and never moves a status back: at tier 2, Locked items of tier 1 and 2 become
    /// Buyable, and tier 3 items stay Locked.
    /// </summary>
    public void MakeStatusArray() {
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].MyShopStatus == Item.ItemShopStatus.Locked && playertier >= itempool[i].myTier) {
                itempool[i].SetShopStatus(this, Item.ItemShopStatus.Buyable);
            }
        }
    }

    /// <summary>
    /// Adds the mission payout and counts one played run; nothing is saved here.
    /// </summary>
    public void GetMissionMoney(int ammount) {
        playermoney = playermoney + ammount;
        playthrough++;
    }

    /// <summary>
    /// Adds each income source to its running total and counts one played mission; the values are
    /// stored at the next Save.
    /// </summary>
    public void SetHistoryTotal(int enemies, int chests, int job) {
        HistoryPlayedMissions++;
        HistoryMoneyEnemies += enemies;
        HistoryMoneyChests += chests;
        HistoryMoneyJob += job;
    }

    public void SelectAMissionForBuilding(int mission) {
        selectedMissionToBuild = mission;     
        Save();
        Load();
    }
    public void UpdateMissionFinish(int mission, bool wonlost, bool diedsurvived ) {
        // With diedsurvived true nothing is counted, and only the save and reload below run.
        if(diedsurvived) {
        }
        else if(wonlost) {
            // A win counts as both a run and a win.
            playthrough++;
            playwin++;
            /*lvl up reward */
            if(mission < 9 && mission >= playertier-1 ) {
                playertier++;

          }

            // Each win on a mission with fewer than 3 medals adds one medal and one level.
            if(missionmedals[mission] < 3) {
                missionmedals[mission]++;
                playerlvl++;
            }
        }
        else {
            // A loss only counts a run.
            playthrough++;
        }
        Save();
        Load();
    }

    public void SetGrade(float newGrade) {
        Grades = newGrade;
 
        Save();
        Load();
    }

    // ####################### Equip&Shopping MEthods #############################
    public Item GetEquipedItemWithType(int category) {
        // Returns the first equipped item whose type's int value equals category, or null.
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].MyShopStatus == Item.ItemShopStatus.Equiped && (int)itempool[i].myType == category) {
                return itempool[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Charges the cost from GetRepairCost before restoring full durability; a repaired item that
    /// isn't equipped gets New status.
    /// </summary>
    public void RepairAnItem(string id) {
        int pos = GetItemPos(id);
        playermoney -= GetRepairCost(id);
        SpentInShop += GetRepairCost(id);
        itempool[pos].curDurability = itempool[pos].maxDurability;
        if(itempool[pos].MyShopStatus != Item.ItemShopStatus.Equiped) {
            itempool[pos].SetShopStatus(this, Item.ItemShopStatus.New);
        }

        Save();
        Load();
    }

    public void BuyAnItem(string id) {
        int pos = 0;
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == id) {
                pos = i;
            }
        }
        // Buying stops at maxAmmount, and the save and reload below run whether or not a purchase
        // happened.
        if(itempool[pos].ammount < itempool[pos].maxAmmount) {
            instance.SpentInShop = instance.SpentInShop + itempool[pos].defaultPrice;
            playermoney -= itempool[pos].defaultPrice;
            if(itempool[pos].MyShopStatus != Item.ItemShopStatus.Equiped) {
                itempool[pos].SetShopStatus(this, Item.ItemShopStatus.New);
            }
            itempool[pos].ammount += 1;
            
        } else {
            print("Can't buy item because maximum ammount reached");
        }

        Save();
        Load();
    }

    /// <summary>
    /// Works like BuyAnItem, but takes its price from the caller and counts it in SpentInLevel
    /// instead of SpentInShop.
    /// </summary>
    public void BuyFromVending(string id, int price) {
        int pos = 0;
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == id) {
                pos = i;
            }
        }
        if(itempool[pos].ammount < itempool[pos].maxAmmount) {
            instance.SpentInLevel = instance.SpentInLevel + price;
            playermoney -= price;
            if(itempool[pos].MyShopStatus != Item.ItemShopStatus.Equiped) {
                itempool[pos].SetShopStatus(this, Item.ItemShopStatus.New);
            }
            itempool[pos].ammount += 1;
            
        } else {
            print("Can't buy item because maximum ammount reached");
        }

        Save();
        Load();
    }

    /// <summary>
    /// Keeps the item's current durability. A match returns right after delegating, so the Save and
    /// Load below run only when no item has this id.
    /// </summary>
    public void EquipAnItem(string myID) {
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == myID) {
                EquipAnItem(myID, itempool[i].curDurability);
                return;
            }
        }
        Save();
        Load();
    }

    public void EquipAnItem(string myID, int myDurability) {
        int pos = 0;
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == myID) {
                pos = i;
                break;
            }
        }
        // Consumables go through the two-entry list instead of the one-per-type rule below.
        if(itempool[pos].myType == Item.ItemType.Consumable){
            EquipAConsumable(myID);
            return;
        }
        // Only the first equipped item of the same type is looked up, and CalculateNewState(true)
        // is called on it before the new item takes its place.
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].MyShopStatus == Item.ItemShopStatus.Equiped && itempool[i].myType == itempool[pos].myType) {
                // Equipping the item that is already equipped returns early, so it keeps its
                // current durability rather than myDurability.
                if(itempool[i] == itempool[pos]) {
                    return;
                }
                itempool[i].CalculateNewState(true);
                break; 
            }
        }
        itempool[pos].SetShopStatus(this, Item.ItemShopStatus.Equiped);
        itempool[pos].curDurability = myDurability;
    }

    public void EquipAConsumable(string myID) {
        int pos = 0;
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == myID) {
                pos = i;
                break;
            }
        }
        // An item already in the list is left where it is.
        if(_equipedConsumables.Contains(itempool[pos])) {
            return;
        }
      
        itempool[pos].SetShopStatus(this, Item.ItemShopStatus.Equiped);
        // The newest item goes to the front. With [A, B] equipped, adding C gives [C, A, B], and
        // the loop below calls CalculateNewState(true) on B and drops it.
        _equipedConsumables.Insert(0, itempool[pos]);

        if(_equipedConsumables.Count > 2) {
            for(int i = _equipedConsumables.Count-1; i > 1; i--) {
                _equipedConsumables[i].CalculateNewState(true);
                _equipedConsumables.RemoveAt(i);
                    
            }
        }
    }

    /// <summary>
    /// nr is the itempool index, and status is the enum's int value.
    /// </summary>
    public void ChangeWeaponStatus(int nr, int status) {
        itempool[nr].SetShopStatus(this, (Item.ItemShopStatus)status);
        Save();
        Load();
    }
  

    /// <summary>
    /// Returns the last matching index, or 0 when no item has this id.
    /// </summary>
    private int GetItemPos(string id) {
        int pos = 0;
        for(int i = 0; i < itempool.Length; i++) {
            if(itempool[i].myID == id) {
                pos = i;
            }
        }
        return pos;
    }
    #region calculate repair/change prices and durabilities
    /// <summary>
    /// An item at 0 durability or below costs its price times FactSheet.RepairCost. A worn item
    /// costs the share of durability it is missing: price 100, max 50 and current 30 give 100 ×
    /// 20/50 × RepairCost = 40 × RepairCost, rounded. An item at full durability costs 0.
    /// </summary>
    public int GetRepairCost(string id) {
        int repairPrice = 0;
        int pos = GetItemPos(id);
        if(itempool[pos].curDurability <= 0) {
            repairPrice = Mathf.RoundToInt(itempool[pos].defaultPrice * FactSheet.RepairCost);
        }
        else if(itempool[pos].curDurability < itempool[pos].maxDurability) {
            repairPrice = Mathf.RoundToInt(itempool[pos].defaultPrice * (1.0f / itempool[pos].maxDurability) *(((itempool[pos].maxDurability - itempool[pos].curDurability))*1.0f)*FactSheet.RepairCost);
        } 
        return repairPrice;
    }


    #endregion
    #region MISSION HISTORY
    /// <summary>
    /// Keeps the last 50 entries per slot, newest at position 0; shifting each entry up one
    /// position drops the oldest.
    /// </summary>
    public void SaveHistory(int missionBalance) {
        // Shift History 1 pos to the right
        for(int i = 49; i > 0; i--) {
            PlayerPrefs.SetString(HistoryIdentifier(CurrentSaveSlot, i), PlayerPrefs.GetString(HistoryIdentifier(CurrentSaveSlot, i - 1)));
        }
        // set results to position 0
        PlayerPrefs.SetString( HistoryIdentifier(CurrentSaveSlot, 0), GetHistoryString(missionBalance));
        // The counter tracks entries since the last batch send. At 25, the newest 25 entries are
        // joined, each followed by "*", then sent, and the counter goes back to 0.
        PlayerPrefs.SetInt(HistoryCounter(CurrentSaveSlot), PlayerPrefs.GetInt(HistoryCounter(CurrentSaveSlot))+1);
        FacebookController.Instance.SendMissionStats(GetHistoryString(missionBalance));
        if(PlayerPrefs.GetInt(HistoryCounter(CurrentSaveSlot)) >= 25) {
            string stats = string.Empty; 
            for (int i=0;i<25;i++) {
               stats+= PlayerPrefs.GetString(HistoryIdentifier(CurrentSaveSlot, i));
                stats += "*";
            }
            FacebookController.Instance.SendMissionHistory(stats);
            PlayerPrefs.SetInt(HistoryCounter(CurrentSaveSlot), 0);
        }                         
    }


    /// <summary>
    /// Returns all 50 positions; a position never written comes back as an empty string.
    /// </summary>
    public string[] LoadHistory(int slot) {
        List<string> stats = new List<string>();
        for(int i = 0; i < 50; i++) {
            stats.Add(PlayerPrefs.GetString(HistoryIdentifier(slot, i)));
        }
        return stats.ToArray();
    }
    /// <summary>
    /// With a balance of 15 and 120 money, the entry starts "15/120/", followed by the GameManager
    /// tip text.
    /// </summary>
    private string GetHistoryString(int missionBalance) {
        string myString = missionBalance + "/";
        myString += playermoney + "/";
        myString += GameManager.instance.TipText;
        return myString;
    }

    /// <summary>
    /// Slot 1, position 7 gives "1_History_7", and that slot's counter key is
    /// "1_HistoryIdentifier".
    /// </summary>
    private string HistoryIdentifier(int slot, int pos) {
        return GetSlotString(slot) + "History_" + pos;
    }
    private string HistoryCounter(int slot) {
        return GetSlotString(slot) + "HistoryIdentifier";
    }
    #endregion

    /// <summary>
    /// The reward depends on the mission chosen for building and the medals already won on it.
    /// </summary>
    public int GetBossReward() {
        return FactSheet.GetBossRewardInMissionbyMedals(selectedMissionToBuild, missionmedals[selectedMissionToBuild]);
    }

    /// <summary>
    /// Quits the application while Home, Escape or Menu is held.
    /// </summary>
    public void Update() {
        if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)) {
            Application.Quit();
        }
    }


    public enum JobTypes : int { Fensterputzer = 0, Maronistand = 1, Kolumnist = 2 }
}
