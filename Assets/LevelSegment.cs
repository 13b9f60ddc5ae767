/*
 * Describes one placed level segment through Inspector-set data: entrance and exit flags with
 * their wall objects, a chest, an emergency spot, enemy spawn points and a segment number. The
 * segment number alone decides what AcceptsDoorPair returns for a pair of door indices; the flags
 * and wall objects play no part in that test. spawnMyChest only reveals the chest object already
 * placed in the segment.
 */
using UnityEngine;

public class LevelSegment : MonoBehaviour {
	
	public bool[] segEntrances;
	public bool[] segExits;
	
	public GameObject[] wallEntrances;
	public GameObject[] wallExits;
	
	//Meta stuff
	public GameObject myChest;
	public GameObject myEmergencySpot;
	
	public GameObject[] enemySpawns;
	
	/// <summary>
	/// Must match a case in AcceptsDoorPair; left at its default of 0, the segment accepts only the
	/// 2/2 pair.
	/// </summary>
	public int segmentNr = 0;
	
	
	/// <summary>
	/// Only activates the chest; it does not move or create it, and myChest must be assigned or
	/// this throws.
	/// </summary>
	public void spawnMyChest(){
		myChest.SetActive(true);
	}
	
	/// <summary>
	/// Returns true only for door pairs listed for this segment number; unknown segment numbers
	/// always return false.
	/// </summary>
	public bool AcceptsDoorPair(int door1, int door2){
		
		// Segments 1, 2, 4-7, 9, 10 and 12-18 accept any pair drawn from doors 1-3; only 0, 3, 8
		// and 11 are restricted.
		switch(segmentNr){
		case 0:
			
			// Segment 0 accepts the single pair 2/2.
			if(door1 == 2 && door2 == 2){
				return true;
			}
			return false;
		// Even open segments reject door numbers outside 1 to 3, so 0/2 or 2/4 returns false.
		case 1:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 2:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 3:
			
			// Segment 3 accepts only matching outer doors, 1/1 or 3/3.
			if( (door1 == 1 && door2 == 1) || (door1 == 3 && door2 == 3)){
				return true;
			}
			return false;
		case 4:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 5:

			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;	
		case 6:

			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 7:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		// For example, 2/1 passes, while 1/2 and 3/1 fail.
		case 8:
			
			// Segment 8 accepts door1 of 1 or 2, but only with door2 of 1.
			if(door1 == 1 || door1 == 2 ){
				if(door2 == 1){
					return true;
				}
			}
			return false;
		case 9:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 10:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		// A door1 of 2 only works with a door2 of 3, so 2/1 and 2/2 also fail here.
		case 11:
			
			// Segment 11 pairs door1 1 with door2 1 or 2, and door2 3 with door1 2 or 3; so 1/3
			// and 3/1 fail.
			if( (door1 == 1 && (door2 == 1 || door2 == 2)) || (door2 == 3 && (door1 == 3 || door1 == 2))){
				return true;
			}
			return false;
		case 12:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 13:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 14:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 15:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 16:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 17:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		case 18:
			
			if(door1 == 1 || door1 == 2 || door1 == 3){
				if(door2 == 1 || door2 == 2 || door2 == 3){
					return true;
				}
			}
			return false;
		// Negative segment numbers and any number above 18 land here, so such a segment accepts no
		// pair.
		default:
			return false;
		}
	}
}
