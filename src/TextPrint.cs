/*
 * Plays scripted dialogue for the character the interactor currently holds. SpeakToChar and
 * Cutscene walk the DialogueX entries of the TextStorage page picked by its progression, waiting
 * each entry's timeToWait and then running AnimateText on it. AnimateText applies the entry's side
 * effects, types its text into str one character at a time and waits for Z, while Update copies
 * str into both text fields every frame. The shared count field is the index of the entry in play,
 * so AnimateText and endDialogue depend on the caller's loop having set it. endDialogue closes the
 * box, clears the interactor and restores player movement unless the last entry says otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextPrint : MonoBehaviour
{
/// <summary>
/// Set to NOT_DONE while an entry is shown and DONE once it finishes; characterInteractor reads it
/// to despawn the speech bubble.
/// </summary>
public State state;
 /// <summary>
 /// textbox and accentText are both given str every frame, so they always show the same typed text.
 /// </summary>
 public Text textbox;
 	public Text accentText;
 	
 	public Text charNameText;
 	public GameObject boxTriangle;
 	
 	public characterInteractor charInteract;
 	public MainCharacterController player;
 	public GameObject box;
 	public GameObject dialogueEndPrompt;
	
	public GameObject currentNPC;
	
	public SpriteRenderer charPortrait;
	
	public Animator talkingCharacter;
	
	/// <summary>
	/// Text typed so far for the current entry; AnimateText rebuilds it from empty, and only Update
	/// pushes it to the UI.
	/// </summary>
	private string str;
	public AudioSource blip;
	
	
	
	/// <summary>
	/// Index of the entry being played within the current page. The loops in SpeakToChar and
	/// Cutscene set it, AnimateText reads it for sprite swaps, and endDialogue reads it and then
	/// resets it to 0.
	/// </summary>
	private int count;
	
	/// <summary>
	/// True from the start of a dialogue until endDialogue; characterInteractor will not pick up a
	/// new NPC while it is set.
	/// </summary>
	public bool runningText;
	
	/// <summary>
	/// Coroutine for ordinary NPC talk. It does nothing when currentNPC has no TextStorage.
	/// Otherwise it freezes the player, plays every entry of page Speak[progression] in order,
	/// applies the last entry's warp, facing and setCharToNull settings, and then calls
	/// endDialogue.
	/// </summary>
	public IEnumerator SpeakToChar()
	{
		if(currentNPC.GetComponent<TextStorage>() != null)
		{
			runningText = true;
		player.DisallowMovement();
		// The Rigidbody sits on the player's parent object, so its velocity is zeroed there to
		// stop any slide while movement is disallowed.
		player.gameObject.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
		player.gameObject.GetComponent<Animator>().SetBool("walking", false);
		

	
			count = 0;
		
			// Each pass waits the entry's timeToWait in scaled time, then yields to AnimateText,
			// which returns only after the text is typed and Z is pressed. With a page of 3
			// entries, count runs 0, 1, 2 and ends at 3.
			while(count < currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr.Length)
			{
				yield return new WaitForSeconds(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].timeToWait);
			yield return AnimateText(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].shownText, 
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTarget,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTarget2,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTriggerName,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTriggerName2,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].charName,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].charEmotion,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].activateGameobject,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].deactivateGameobject,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].disableMovement);

		// count advances only after AnimateText finishes, because AnimateText reads arr[count] for
		// its sprite changes.
		count++;
			}
			
			// True whenever the page had at least one entry; count - 1 is then the last entry
			// played, e.g. 2 for a page of 3.
			if(count - 1 >=0)
			{
					if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo != null)
			{
			player.gameObject.transform.parent.transform.position = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo.transform.position;
			}
			
			// Only LEFT and RIGHT change the facing; any other Direction value leaves it as it
			// was.
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].direction == Direction.LEFT)
			{
				player.facingDirection = Direction.LEFT;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].direction == Direction.RIGHT)
			{
				player.facingDirection = Direction.RIGHT;
			}
			
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo != null)
			{
			player.gameObject.transform.parent.transform.position = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo.transform.position;
			}
			
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].setCharToNull)
			{
				charInteract.interactedCharacter = null;
				charInteract.canTalkToNPC = false;
			}
			}
			else if(count < currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr.Length)
			{
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].locationToWarpTo != null)
			{
			player.gameObject.transform.parent.transform.position = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo.transform.position;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].direction == Direction.LEFT)
			{
				player.facingDirection = Direction.LEFT;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].direction == Direction.RIGHT)
			{
				player.facingDirection = Direction.RIGHT;
			}
			
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].locationToWarpTo != null)
			{
			player.gameObject.transform.parent.transform.position = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo.transform.position;
			}
			
					if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].setCharToNull)
			{
				charInteract.interactedCharacter = null;
				charInteract.canTalkToNPC = false;
			}
			}
			// Called once after all entries, whichever post-loop settings applied.
			endDialogue();
		}
}

/// <summary>
/// Same entry loop as SpeakToChar, but started by a cutscene trigger and without the TextStorage
/// check. When destroyTrigger is true, the object the interactor holds is deactivated after the
/// last entry, so a one-time trigger cannot fire again. Warp and facing then come from the last
/// entry.
/// </summary>
public IEnumerator Cutscene(bool destroyTrigger)
{
		runningText = true;
		player.DisallowMovement();
		player.gameObject.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
		player.gameObject.GetComponent<Animator>().SetBool("walking", false);
	
		count = 0;
		while(count < currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr.Length)
		{
				yield return new WaitForSeconds(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].timeToWait);
			yield return AnimateText(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].shownText, 
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTarget,
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTarget2,
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTriggerName,
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].animationTriggerName2,
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].charName,
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].charEmotion,			
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].activateGameobject,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].deactivateGameobject,
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].disableMovement);
		count++;
		}
		
		if(destroyTrigger)
		{
			// OnTriggerEnter sets interactedCharacter to the trigger's object before it starts
			// this coroutine.
			charInteract.interactedCharacter.gameObject.SetActive(false);
		}
		
		if(count -1 >=0)
		{
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo != null)
			{
			player.gameObject.transform.parent.transform.position = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].locationToWarpTo.transform.position;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].direction == Direction.LEFT)
			{
				player.facingDirection = Direction.LEFT;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].direction == Direction.RIGHT)
			{
				player.facingDirection = Direction.RIGHT;
			}
			}
			else if(count < currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr.Length)
			{
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].locationToWarpTo != null)
			{
			player.gameObject.transform.parent.transform.position = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].locationToWarpTo.transform.position;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].direction == Direction.LEFT)
			{
				player.facingDirection = Direction.LEFT;
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].direction == Direction.RIGHT)
			{
				player.facingDirection = Direction.RIGHT;
			}
			}
			endDialogue();
		
}
	
	/// <summary>
	/// Shows one entry. The parameters come from the caller's current entry, but the sprite swaps
	/// read arr[count] directly, so count must already point at that entry. All side effects happen
	/// before typing. An entry with empty or null text applies them and finishes at once, without
	/// showing the box or waiting for input.
	/// </summary>
	public IEnumerator AnimateText(string strFull, GameObject animationTarget, GameObject animationTarget2, string animationTriggerName, string animationTriggerName2, string charName, string charEmotion, GameObject activateObject, GameObject deactivateObject, bool disableMovement)
	{
		
		state = State.NOT_DONE;
		int i = 0;
		str = "";
		
		// Only locks movement; unlike the callers, it does not zero the body velocity.
		if(disableMovement)
		{
			player.DisallowMovement();
			player.gameObject.GetComponent<Animator>().SetBool("walking", false);
		}
		
		// Deactivation runs before activation, so if both fields name the same object it ends up
		// active.
		if(deactivateObject != null)
		{
		deactivateObject.SetActive(false);
		}
		
		if(activateObject != null)
		{
		activateObject.SetActive(true);
		}
	
		bool playerSkippedDialogue = false;

		dialogueEndPrompt.SetActive(false);
		
			// Up to four SpriteRenderers can get a new sprite per entry, and empty slots are
			// skipped. A renderer keeps its new sprite after the dialogue ends.
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange != null)
			{
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange.sprite = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].newSprite;
			}
			
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange2 != null)
			{
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange2.sprite = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].newSprite2;
			}
			
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange3 != null)
			{
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange3.sprite = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].newSprite3;
			}
			
				if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange4 != null)
			{
			currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].spriteToChange4.sprite = currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].newSprite4;
			}

		if(strFull != "" && strFull != null)
		{
		// Turning the box off and on gives it a fresh enable for every line that has text.
		box.SetActive(false);
		box.SetActive(true);
		}
		
		charNameText.text = charName;
		// The portrait is looked up in Resources by joining name and emotion: charName "Guard" and
		// charEmotion "Angry" load the asset at path "GuardAngry". If none exists, Resources.Load
		// returns null and the portrait shows nothing.
		charPortrait.sprite = Resources.Load<Sprite>(charName + charEmotion);
		
		// A trigger is set only when both its name and its target are given, and the target must
		// carry an Animator.
		if(animationTriggerName != null && animationTarget != null)
		{
		animationTarget.GetComponent<Animator>().SetTrigger(animationTriggerName);

		}
		
		if(animationTriggerName2 != null && animationTarget2 != null)
		{
		animationTarget2.GetComponent<Animator>().SetTrigger(animationTriggerName2);

		}
		
		
		
		if(strFull != "" && strFull != null)
		{
			// Typewriter loop: one character per 0.01 s of real time, so it keeps going when
			// timeScale is 0. Holding Z once more than 10 characters are shown jumps to the full
			// string; for a 40-character line, the skip can take effect from the 11th character
			// on.
			while(i < strFull.Length)
		{
			str += strFull[i++];

		if(Input.GetKey(KeyCode.Z) && i > 10)
		{
			str = strFull;
			i = strFull.Length;
			playerSkippedDialogue = true;

			
		}
		else
		{
			playerSkippedDialogue = false;
		}
			yield return new WaitForSecondsRealtime(0.01f);
		}
		
		// The prompt appears only once the whole line is shown.
		dialogueEndPrompt.SetActive(true);
		
		// This wait is in scaled time, unlike the typing delay, and the confirm check below starts
		// only after it.
		yield return new WaitForSeconds(0.1f);
		
		// GetKeyDown is true only on the frame Z goes down, so holding Z from the skip does not
		// confirm; a fresh press is needed.
		while(!Input.GetKeyDown(KeyCode.Z))
		{
			yield return null;
		}
		
		// The box stays hidden between lines; the next line with text re-enables it.
		box.SetActive(false);
		
		}
		


		// Also reached for empty-text entries, which never wait for input.
		state = State.DONE;
	}
	
	/// <summary>
	/// Finishes a conversation. It resets runningText and the interactor even when setCharToNull
	/// was not set, so the player has to re-enter an NPC trigger to talk again. Movement is
	/// restored unless the relevant entry has keepConstrained, and that entry's
	/// activateGameobjectLate is switched on.
	/// </summary>
	public void endDialogue()
	{
		runningText = false;
		box.SetActive(false);
		charInteract.interactedCharacter = null;
		charInteract.canTalkToNPC = false;
		
		// After a played page, count - 1 is the last entry. The else branch covers count 0, where
		// the length test short-circuits before arr[count] is indexed on an empty page.
		if(count - 1>=0)
		{
		
			if(!currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].keepConstrained)
			{
				player.AllowMovement();
			}
			else
			{
				print("B");
			}
			
			if(currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].activateGameobjectLate != null)
			{
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count-1].activateGameobjectLate.SetActive(true);
			}
		}
		else
		{
			if(count >= currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr.Length || !currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].keepConstrained)
			{
				player.AllowMovement();
			}
			else
			{
				print("B");
			}
			
					if(count < currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr.Length && currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].activateGameobjectLate != null)
			{
				currentNPC.GetComponent<TextStorage>().Speak[currentNPC.GetComponent<TextStorage>().progression].arr[count].activateGameobjectLate.SetActive(true);
			}
		}
		// count goes back to 0, so no later read uses an index from the finished page.
		count = 0;
		

	}
	
	/// <summary>
	/// currentNPC follows the interactor every frame, so once endDialogue or a trigger exit clears
	/// interactedCharacter, currentNPC becomes null on the next frame. The coroutines read
	/// currentNPC afresh at each step.
	/// </summary>
	void Update()
	{
		currentNPC = charInteract.interactedCharacter;
		textbox.text = str;
		accentText.text = str;
	}
}
