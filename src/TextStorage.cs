/*
 * Holds the dialogue data that TextPrint plays. TextStorage keeps pages in Speak, each page is a
 * Workaround holding an array of DialogueX entries, and progression picks which page is played.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of dialogue plus the scene changes that TextPrint applies before, during and after it.
/// </summary>
[System.Serializable]
public class DialogueX
{
	[Space(5)]
	[Header("CHARACTER NAME")]
	public string charName;
	
	/// <summary>
	/// Joined to charName to form the Resources path of the portrait sprite.
	/// </summary>
	[Space(5)]
	[Header("CHARACTER NAME")]
	public string charEmotion;
	
	[Space(5)]
	[TextArea(3, 10)]
	public string shownText;
	
	[Space(5)]
	[Header("WHICH CHARACTER IS TALKING?")]
	public GameObject talkingCharacter;
	
	[Space(5)]
	[Header("CHANGE A SPRITE?")]
	public SpriteRenderer spriteToChange;
	public Sprite newSprite;
	[Space(2)]
	public SpriteRenderer spriteToChange2;
	public Sprite newSprite2;
	[Space(2)]
	public SpriteRenderer spriteToChange3;
	public Sprite newSprite3;
	[Space(2)]
	public SpriteRenderer spriteToChange4;
	public Sprite newSprite4;
	
	[Space(5)]
	[Header("ANIMATION TRIGGER NAMES")]
	public string animationTriggerName;
	public string animationTriggerName2;
	
	[Space(5)]
	[Header("ANIMATION TRIGGER TARGETS")]
	public GameObject animationTarget;
	public GameObject animationTarget2;
	
	[Space(5)]
	[Header("OBJECT ACTIVATOR/DEACTIVATOR")]
	public GameObject activateGameobject;
	public GameObject deactivateGameobject;
	

	
	[Space(5)]
	[Header("ACTIVATE OBJECT LATE?")]
	public GameObject activateGameobjectLate;
	
	/// <summary>
	/// Seconds in scaled time before the entry starts.
	/// </summary>
	[Space(5)]
	[Header("TIME TO WAIT TO START ELEMENT")]
	public float timeToWait;
	
[Header("WARP PROTAGONIST TO LOCATION?")]
	public GameObject locationToWarpTo;
	
		[Header("ROTATE THE PLAYER TO A VALUE?")]
	public Direction direction;
	
	
		[Header("SET CHAR TO NULL?")]
	public bool setCharToNull;
	
	
	/// <summary>
	/// Read from the last entry by endDialogue; when true, the player's movement is not restored.
	/// </summary>
	[Header("KEEP PLAYER CONSTRAINED (USE WITH CAUTION!!!!)")]
	public bool keepConstrained;
	
	
	[Header("DISABLE MOVEMENT?")]
	public bool disableMovement;
	
	
}

[System.Serializable]
public class Workaround
{
    /// <summary>
    /// Wrapping the entry array in a serializable class lets Unity show and save an array of arrays
    /// in the inspector; the size 2 is only the default for a new page.
    /// </summary>
    public DialogueX[] arr = new DialogueX[2];
}

public class TextStorage : MonoBehaviour
{
	
	/// <summary>
	/// Index into Speak; TextPrint plays Speak[progression] and never changes it itself.
	/// </summary>
	public int progression = 0;
	
	
	public Workaround[] Speak = new Workaround[10];
	

	
}
