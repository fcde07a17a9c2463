using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventScript : MonoBehaviour {

	private EventManager eVENT;
	private UnitManager unitmanager;
	private FactionManager factionmanager;
	private BattleManager battlemanager;
	private DataManager datamanager;
	private BaseManager basemanager;
	private PlayerManager player;
	private GUIManager GUI;
	private UnitDefs unitdefs;
	private int Current;
	private int i;
	private int target1;
	
	private int target2;
	
	private int target3;
	private int target4;
	private int target5;
	private int target6;
	private int target7;
	private int target8;
	private int target9;
	private int target10;
	private int ID1;
	private int ID2;
	
	private int ID3;
	private int Talktarget;
	private int baseTarget;
	private int IBTarget;
	private bool isCity;
	private int PlayerSide;
public void Start () {
		eVENT = GameObject.Find("Managers").GetComponent<EventManager>();
		unitmanager = GameObject.Find("Managers").GetComponent<UnitManager>();
		unitdefs = GameObject.Find("Managers").GetComponent<UnitDefs>();
		basemanager = GameObject.Find("Managers").GetComponent<BaseManager>();
		datamanager = GameObject.Find("Managers").GetComponent<DataManager>();
		factionmanager = GameObject.Find("Managers").GetComponent<FactionManager>();
		battlemanager = GameObject.Find("Managers").GetComponent<BattleManager>();
		GUI = GameObject.Find("Managers").GetComponent<GUIManager>();
		player = GameObject.Find("Managers").GetComponent<PlayerManager>();
		}
 
public void StartEvent(int id){
Current = id;
StartCoroutine(Run(0, 0));
}
 
public IEnumerator Run(int progress, int selection) {
    	bool istarget;
    	bool VPointer;
    	bool arrived;
    	string YourTurn;
    	bool VTurnDone;
    	int direction;
    	int facingdir;
    	yield return new WaitForSeconds(0.1f);
    	if (Current == 0){ 
          	
					if (progress == 0){
						PlayerSide = 0;
						while (true){
							istarget = false;
							for (int j = 0; j < unitmanager.pendingunits.Length; j++){
									if (unitmanager.pendingunits[j] == true){
												target1 = j;
												istarget = true;
												target1 = j;
												break;
												}
											}
											if (istarget == true){
												if (target1 == 0){
													eVENT.CameraTarget = target1;
													unitmanager.pendingunits[target1] = false;
													unitmanager.doneunits[target1] = true;
													factionmanager.factionturn[0] = 1;
													progress = 1;
													VTurnDone = false;
													istarget = false;
													break;
												}else{
												eVENT.CameraTarget = target1;
												unitmanager.pendingunits[target1] = false;
												unitmanager.doneunits[target1] = true;
												}
												
												factionmanager.factionturn[0] = 1;
												progress = 1;
												istarget = false;
											}else{
												factionmanager.factionturn[0] = 0;
												progress = 0;
												break;
											}
										}
										} 
										if (progress == 1){
											VTurnDone = false;
											VPointer = true;
											arrived = false;
											YourTurn = "Player Phase";
											eVENT.TalkBubble = true;
											while (true){
			                				yield return new WaitForEndOfFrame();
													eVENT.CameraTarget = 51;
											if (VPointer == true){		
											unitmanager.LightMap(5, true);
											direction = 0;
											facingdir = 0;
											if (direction == 2){
											arrived = true;
											}
											
											while (true){
											if (Input.GetKeyDown("down")){
												if (direction == 0){
          									facingdir = 0;  
												}
          									if (direction +1 == 7){
											  direction = 0;
											  facingdir = 1;
											  }else{
												  facingdir = 1;
          									direction += 1;
          									}
        									}
        									if (Input.GetKeyDown("left")){
        									if (direction == 0){
        									facingdir = 0;
        									}
        									if (direction + 1 == 7){
		   									direction = 0;
		   									facingdir = 1;
        									}else{
        									facingdir = 1;
        									direction += 1;
        									}
          									}
          									if (Input.GetKeyDown("right")){
         									if (direction == 1){
         									facingdir = 0;
         									}
         									if (direction - 1 == -1){
		   									direction = 5;
		   									facingdir = 1;
         									}else{
         									facingdir = 1;
         									direction -= 1;
         									}
         									}
         									if (Input.GetKeyDown("up")){
         		 							if (direction == 1){
         		 							facingdir = 0;
         		 							}
         		  							if (direction - 1 == -1){
		   									direction = 5;
		   									facingdir = 1;
         									}else{
         									facingdir = 1;
										  	direction -= 1;
         									}
          									}											
											if (Input.GetKeyDown("return")){
											VPointer = false;
											player.Player[unitmanager.checkunit[2]].Action = 2;
												unitmanager.decisionlevel = 2;
												direction = 2;
   											arrived = true;
												break;
												
											}
											if (facingdir == 1){
     		  								var numUnit = unitmanager.checkunit[2];
     		  								player.Player[numUnit].MapFace = direction;
     		  								unitmanager.pointerunittarget(5, direction);
     		  								unitmanager.LightMap(5, true);
     		  								facingdir = 0;
   											}
											yield return new WaitForSeconds(0.1f); 
    										}
    										var numunit = unitmanager.checkunit[2];
    										player.Player[numunit].Action = 2;
    										unitmanager.decisionlevel = 2;
    										eVENT.CameraTarget = unitmanager.checkunit[2];
    										player.Player[unitmanager.checkunit[2]].MapFace = direction;
											if (arrived == true){
            									if (unitmanager.factionID == 0){
           											break;
            }
            }
            }
            }
            }
        }
    }
    
    
    public void Main () {
	
	}
	
	
}
