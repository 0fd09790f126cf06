/*
 * Detects what the player touches through trigger colliders and records it for TextPrint. Tags are
 * matched by substring. CUTSCENE triggers start TextPrint.Cutscene on entry. DOOR and NPC triggers
 * set the door or talk target while the player is grounded and show the speech bubble, and leaving
 * them clears the target and despawns the bubble.
 */
using UnityEngine;

public class characterInteractor : MonoBehaviour
{
public bool canTalkToNPC;
public bool canEnterDoor;
 private TextPrint textPrint;
 public GameObject interactedCharacter;
 public GameObject speechbubble;
 
 public EnterDoor enterDoor;
  
  public MainCharacterController charController;
  
  private Animator speechBubbleAnim;

    Rigidbody body;

    // Start is called before the first frame update
    void Start()
    {
    body = this.GetComponent<Rigidbody>();
    charController = this.GetComponentInChildren<MainCharacterController>();
    // The dialogue manager is found by object name, so a GameObject named DialogueManager with a
    // TextPrint must exist when Start runs.
    textPrint = GameObject.Find("DialogueManager").GetComponent<TextPrint>();
    speechBubbleAnim = speechbubble.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    // Despawns the bubble once the current dialogue entry has finished.
    if(textPrint.state == State.DONE && speechbubble.activeInHierarchy)
    {
    speechBubbleAnim.SetBool("despawn", true);
    }
    }
    
    private void OnTriggerEnter(Collider other)
    {
    
    	if(other.tag.Contains("CUTSCENE"))
    	{
    	interactedCharacter = other.gameObject;
		textPrint.currentNPC = interactedCharacter;
    	
    		// A tag containing ONETIME makes Cutscene deactivate this trigger object after its
    		// lines.
    		if(other.tag.Contains("ONETIME"))
    		{
    		    textPrint.StartCoroutine(textPrint.Cutscene(true));
    		}
    		else
    		{
    							textPrint.StartCoroutine(textPrint.Cutscene(false));
    		}
    	}

    	

    }
    
    private void OnTriggerStay(Collider other)
    {
    	if(other.tag.Contains("DOOR"))
        {
         	if(charController.grounded == true && other.GetComponent<EnterDoor>() != null)
        	{
       		 enterDoor = other.GetComponent<EnterDoor>();
       		 canEnterDoor = true;
        			
        		if(!speechbubble.activeInHierarchy)
        	{
        	speechbubble.SetActive(true);
        	}
        	speechBubbleAnim.SetBool("despawn", false);
        	}
   		

       }
    	

    	
    	
        if(other.tag.Contains("NPC"))
        {
  		// While text is running the target is not replaced, so a nearby NPC cannot take over
  		// mid-conversation.
  		if(charController.grounded == true && textPrint.runningText == false)
  		{
  		interactedCharacter = other.gameObject;
    		canTalkToNPC = true;
    		
    		if(!speechbubble.activeInHierarchy)
    		{
    		speechbubble.SetActive(true);
    		}
    		speechBubbleAnim.SetBool("despawn", false);
    		}
    	}
    	

    	
    	
 		
 		
    }
    
    private void OnTriggerExit(Collider other)
    {
        if(other.tag.Contains("DOOR"))
        {
        enterDoor = null;
   		 canEnterDoor = false;
   		
   		speechBubbleAnim.SetBool("despawn", true);
   		 }
   		 	  if(other.tag.Contains("NPC"))
     {
   	
   	 	// Clearing this also clears TextPrint.currentNPC on its next Update.
   	 	interactedCharacter = null;
    		canTalkToNPC = false;
    		
    		speechBubbleAnim.SetBool("despawn", true);
    		
         }
        
  
   
    }
}
