/*
 * Tests the game by starting a scene, pressing keys and setting axes through Input, and advancing
 * the static Engine a set number of frames before checking positions, animator state, dialogue
 * text and scene index. Start must run first in each test, because it registers the scenes and
 * loads the one asked for. The lookup helpers call GameObject.Find on every access, so they
 * resolve against whatever scene is current. Tests run one at a time, as the assembly attribute
 * sets, since they all act on the same static Engine and Input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job run on the scenes that the start builds, through keys, axes and frames.
/// </summary>
public class GameTests
{
    /// <summary>
    /// GameObject.Find returns null when no object has the name, so the properties below throw if
    /// their object is not in the current scene.
    /// </summary>
    static GameObject Find(string name) { return GameObject.Find(name); }
    static Transform Player { get { return Find("Protagonist").transform; } }
    /// <summary>
    /// GetComponentInChildren also checks Player itself before searching its children.
    /// </summary>
    static MainCharacterController Controller { get { return Player.GetComponentInChildren<MainCharacterController>(); } }
    static TextPrint Dialogue { get { return Find("DialogueManager").GetComponent<TextPrint>(); } }

    /// <summary>
    /// Runs one frame after starting, so each test's first input lands on a scene that has already
    /// updated once.
    /// </summary>
    static void Start(int scene)
    {
        Scenes.Register();
        Engine.Start(scene);
        Engine.Run(1);
    }

    /// <summary>
    /// The key is down for exactly the given number of frames; it is released after the last one,
    /// so the next Engine.Run sees it up.
    /// </summary>
    static void Hold(string key, int frames)
    {
        Input.SetKey(key, true);
        Engine.Run(frames);
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Keeps the current height and moves only on x and z, then runs one frame so triggers and the
    /// camera react before any assertion.
    /// </summary>
    static void Place(float x, float z)
    {
        Player.position = new Vector3(x, Player.position.y, z);
        Engine.Run(1);
    }

    [Fact]
    public void TitleFadesThenLoadsTheOverworld()
    {
        Start(0);
        Hold("Z", 1);
        Assert.Equal(new[] { "fadeToLoadScene" }, Find("Fade").GetComponent<Animator>().triggers);
        // The scene only changes between 81 and 86 frames after the press: it is still 0 here and
        // 1 five frames later.
        Engine.Run(80);
        Assert.Equal(0, Engine.sceneIndex);
        Engine.Run(5);
        Assert.Equal(1, Engine.sceneIndex);
        Assert.NotNull(Find("Protagonist"));
    }

    [Fact]
    public void WalkingMovesTurnsAndAnimatesOnlyWhileMoving()
    {
        Start(1);
        Hold("RightArrow", 20);
        // Twenty frames give x = 2, which is 0.1 units per frame of walking.
        Assert.Equal(2f, Player.position.x, 2);
        Assert.True(Controller.GetComponent<Animator>().GetBool("walking"));
        // The walking flag clears on the first frame after the key is released.
        Engine.Run(1);
        Assert.False(Controller.GetComponent<Animator>().GetBool("walking"));

        Hold("A", 5);
        Assert.Equal(Direction.LEFT, Controller.facingDirection);
        // After 5 frames the turn is only part done; ten more frames bring it near 179.5 degrees.
        Assert.InRange(Controller.transform.rotation.eulerAngles.y, 1, 179);
        Engine.Run(10);
        Assert.Equal(179.5f, Controller.transform.rotation.eulerAngles.y, 1);

        // The axis is left at 1, and 10 frames at that value move z by 1.
        Input.SetAxis("LeftJoystickY", 1);
        Engine.Run(10);
        Assert.Equal(1f, Player.position.z, 2);
    }

    [Fact]
    public void JumpRisesThenGravityLandsItWithTheShadowBelow()
    {
        Start(1);
        float ground = Player.position.y;
        Hold("Z", 1);
        // D is held while airborne: the flag stays false and the shadow keeps the player's x at y
        // 0.1.
        Input.SetKey("D", true);
        Engine.Run(10);
        Assert.False(Controller.grounded);
        Assert.False(Controller.GetComponent<Animator>().GetBool("walking"));
        Assert.InRange(Player.position.y, ground + 0.3f, ground + 1);
        Assert.Equal(Player.position.x, Controller.shadow.transform.position.x, 3);
        Assert.Equal(0.1f, Controller.shadow.transform.position.y, 3);
        Input.SetKey("D", false);
        Engine.Run(60);
        Assert.True(Controller.grounded);
        Assert.InRange(Player.position.y, 0, 0.25f);
    }

    [Fact]
    public void DialogueTypesEachLineWithItsStepsThenAppliesTheEndSettings()
    {
        Start(1);
        // 50 frames at 0.1 per frame bring the player to x = 5, next to the Elder.
        Hold("D", 50);
        Engine.Run(2);
        Assert.True(Find("SpeechBubble").activeInHierarchy);
        Hold("Z", 1);
        Engine.Run(10);
        // Eleven frames after Z, the first 9 characters have been typed.
        Assert.Equal("Welcome t", Dialogue.textbox.text);
        Hold("D", 5);
        // Movement keys are ignored while dialogue runs, so x stays at 5.
        Assert.Equal(5f, Player.position.x, 2);
        Engine.Run(30);
        Assert.Equal("Welcome to the valley, traveller.", Dialogue.accentText.text);
        Assert.Equal("Elder", Dialogue.charNameText.text);
        Assert.Equal("ElderHappy", Dialogue.charPortrait.sprite.name);
        Assert.Equal("elder_talk", Find("Elder").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("wave", Find("Elder").GetComponent<Animator>().triggers);
        Assert.True(Dialogue.dialogueEndPrompt.activeInHierarchy);

        // Advancing to the second entry spawns Gift and clears the portrait.
        Hold("Z", 1);
        Engine.Run(3);
        Assert.NotNull(Find("Gift"));
        Assert.Null(Dialogue.charPortrait.sprite);
        Hold("Z", 14);
        Assert.Equal("Take this, and mind the wolf.", Dialogue.textbox.text);
        Engine.Run(5);
        Hold("Z", 1);
        // A Z press on a finished final line closes the box.
        Assert.False(Dialogue.box.activeInHierarchy);
        Assert.Equal(Direction.LEFT, Controller.facingDirection);
        // Control comes back after the box closes: 5 frames move x from 5 to 5.5.
        Hold("D", 5);
        Assert.Equal(5.5f, Player.position.x, 2);
    }

    [Fact]
    public void LastLineWarpsKeepsConstrainedAndActivatesLate()
    {
        Start(1);
        // Speak[0].arr[1] is the second entry of the Elder's first set; changing it before talking
        // makes the final line carry the warp, constraint and late activation.
        DialogueX last = Find("Elder").GetComponent<TextStorage>().Speak[0].arr[1];
        last.locationToWarpTo = Find("DoorTarget");
        last.keepConstrained = true;
        last.activateGameobjectLate = Find("MenuButton").GetComponent<activateObject>().Object;
        Place(5, 0);
        Hold("Z", 1);
        Engine.Run(45);
        Hold("Z", 1);
        Engine.Run(40);
        Hold("Z", 1);
        // x = 115 is where DoorTarget puts the player, as the door test also shows.
        Assert.Equal(115f, Player.position.x, 2);
        Assert.NotNull(Find("Banner"));
        Hold("D", 5);
        // With keepConstrained set, D no longer moves the player after the dialogue ends.
        Assert.Equal(115f, Player.position.x, 2);
    }

    [Fact]
    public void NpcWithoutTextStorageStartsNothingAndAnEmptyEntryEndsAtOnce()
    {
        Start(1);
        // The object at x = -5 has no TextStorage; the unchanged height shows this Z press did not
        // start a jump either.
        Place(-5, 0);
        float y = Player.position.y;
        Hold("Z", 1);
        Engine.Run(5);
        Assert.False(Dialogue.runningText);
        Assert.False(Dialogue.box.activeInHierarchy);
        Assert.Equal(y, Player.position.y, 3);

        // An empty array makes the next talk end at once, leaving the player free to move.
        Find("Elder").GetComponent<TextStorage>().Speak[0].arr = new DialogueX[0];
        Place(5, 0);
        Engine.Run(1);
        Hold("Z", 1);
        Engine.Run(2);
        Assert.False(Dialogue.runningText);
        Hold("D", 5);
        Assert.Equal(5.5f, Player.position.x, 2);
    }

    [Theory]
    [InlineData("CUTSCENE_ONETIME", false)]
    [InlineData("CUTSCENE", true)]
    public void CutscenePlaysOnEntryAndHidesItsTriggerOnlyWhenOneTime(string tag, bool staysActive)
    {
        Start(1);
        GameObject cutscene = Find("Cutscene");
        cutscene.tag = tag;
        // Holding S for 3 frames from here walks the player into the trigger.
        Place(13, -2.5f);
        Hold("S", 3);
        Engine.Run(40);
        Assert.Equal("A cold wind blows from the east.", Dialogue.textbox.text);
        Hold("Z", 1);
        Assert.False(Dialogue.runningText);
        // Only the CUTSCENE_ONETIME tag leaves the trigger inactive after its text ends.
        Assert.Equal(staysActive, cutscene.activeInHierarchy);
    }

    [Fact]
    public void DoorFadesAndPutsThePlayerAtItsTargetInTheNextRoom()
    {
        Start(1);
        Place(10, 2.5f);
        Hold("W", 3);
        Hold("Z", 1);
        Assert.Contains("load", Find("ScreenFade").GetComponent<Animator>().triggers);
        Engine.Run(45);
        // After the fade the player is at the target on x and z.
        Assert.Equal(115f, Player.position.x, 2);
        Assert.Equal(0f, Player.position.z, 2);
        Engine.Run(25);
        Hold("S", 20);
        // The current room is read through the RoomManager's room, whose parent is named for the
        // room.
        Assert.Equal("Room2", Find("CurrentRoomCaller").GetComponent<RoomManager>().room.transform.parent.gameObject.name);
        Assert.Equal(-9f, Find("Main Camera").transform.position.z, 2);
    }

    [Fact]
    public void LoadingZoneWalksThePlayerIntoTheConnectedZoneWithoutFiringBack()
    {
        Start(1);
        Place(32, 0);
        Hold("D", 10);
        Engine.Run(150);
        // After being walked through, the player stands at exactly (107, 0.1, 0) and the
        // just-loaded flag is cleared.
        Assert.Equal(new Vector3(107, 0.1f, 0), Player.position);
        Assert.False(Controller.recentlyLoadedAZone);
        Hold("D", 10);
        // Walking on from 107 is not sent back through the zone.
        Assert.Equal(108f, Player.position.x, 2);
    }

    [Theory]
    [InlineData(5, 0, 5, -8)]
    [InlineData(-10, 0, -8, -8)]
    [InlineData(38, 0, 36, -8)]
    [InlineData(5, -4, 5, -10)]
    public void CameraFollowsWithinTheRoomBounds(float x, float z, float cameraX, float cameraZ)
    {
        Start(1);
        Place(x, z);
        Assert.Equal(cameraX, Find("Main Camera").transform.position.x, 2);
        Assert.Equal(cameraZ, Find("Main Camera").transform.position.z, 2);
    }

    [Fact]
    public void EnemySpotsThePlayerAndChasesForThreeAndAHalfSeconds()
    {
        Start(1);
        Place(19.8f, 0);
        Transform wolf = Find("Wolf").transform;
        // After 100 frames the wolf is moving; by 180 frames it has stopped at 20.5 and stays
        // there.
        Engine.Run(100);
        Assert.True(Find("WolfSprite").GetComponent<Animator>().GetBool("moving"));
        Engine.Run(80);
        Assert.Equal(20.5f, wolf.position.x, 1);
        Engine.Run(50);
        Assert.Equal(20.5f, wolf.position.x, 1);
        Assert.False(Find("WolfSprite").GetComponent<Animator>().GetBool("moving"));
    }

    [Fact]
    public void CompanionStandsWhereThePlayerStoodHalfASecondEarlier()
    {
        Start(1);
        List<Vector3> trail = new List<Vector3>();
        // D is held for frames 0 to 79 and released at 80, so the check covers both moving and
        // standing.
        Input.SetKey("D", true);
        for (int frame = 0; frame < 120; frame++)
        {
            if (frame == 80)
            {
                Input.SetKey("D", false);
            }
            Engine.Run(1);
            trail.Add(Player.position);
            if (frame >= 30)
            {
                // The companion must match the position recorded 26 frames earlier; checks start
                // at frame 30, when that history exists.
                Assert.Equal(trail[frame - 26], Find("Companion").transform.position);
            }
        }
    }

    [Fact]
    public void BackgroundScrollsAgainstArrowKeyMovementOnly()
    {
        Start(1);
        Hold("D", 20);
        // D moves the player but not the background.
        Assert.Equal(0f, Find("Background").transform.position.x, 2);
        Hold("RightArrow", 20);
        // RightArrow scrolls it the other way at half the player's speed: 20 frames give -1, then
        // 10 frames of LeftArrow bring it back to -0.5.
        Assert.Equal(-1f, Find("Background").transform.position.x, 2);
        Hold("LeftArrow", 10);
        Assert.Equal(-0.5f, Find("Background").transform.position.x, 2);
    }

    [Fact]
    public void TouchingTheStepSnapsThePlayerOntoIt()
    {
        Start(1);
        Place(15, 0);
        Hold("D", 5);
        Assert.Equal(0.6f, Controller.raycast1.transform.position.y, 2);
        Assert.True(Controller.grounded);
    }

    [Fact]
    public void PadsDriveTheirTestersWithTheWiredAndWirelessLayouts()
    {
        Start(2);
        foreach (string axis in new[] { "joystick 1 axis 1", "joystick 1 axis 5", "joystick 1 axis 4", "joystick 2 axis 0", "joystick 2 axis 2", "joystick 2 axis 5" })
        {
            Input.SetAxis(axis, 1);
        }
        Input.SetAxis("joystick 2 axis 3", -1);
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured only for the two button presses and restored before the next
        // frames run.
        Console.SetOut(output);
        Hold("joystick 1 button 1", 1);
        Hold("joystick 2 button 1", 1);
        Console.SetOut(console);
        Engine.Run(8);
        Assert.Equal("ayy lmao\nayy lmao\n", output.ToString().Replace("\r", ""));
        // After 8 frames both pads' axis settings have moved and rotated their testers.
        Assert.Equal(new Vector3(-2, 1.6f, 0), Find("Player1").transform.position);
        Assert.Equal(new Vector3(3.6f, 1.6f, 0), Find("Player2").transform.position);
        Assert.Equal(90f, Find("Player1").transform.rotation.eulerAngles.z, 1);
        Assert.Equal(180f, Find("Player2").transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void MenuButtonsActivateDeactivatePlayAndLoadScenes()
    {
        Start(1);
        activateObject menu = Find("MenuButton").GetComponent<activateObject>();
        menu.ActivateObject();
        Assert.NotNull(Find("Banner"));
        menu.DectivateObject();
        Assert.Null(Find("Banner"));
        menu.playSound();
        Assert.True(menu.Sound.isPlaying);
        menu.loadAScene(2);
        Engine.Run(1);
        Assert.Equal(2, Engine.sceneIndex);

        // A second Start call loads scene 1 again before the restart button is tested.
        Start(1);
        Find("RestartButton").GetComponent<RestartGame>().resetGame();
        Engine.Run(1);
        Assert.Equal(0, Engine.sceneIndex);
    }

    [Fact]
    public void CastingMagicHoldsFacingAndMovementForItsAnimation()
    {
        Start(1);
        // The coroutine is started directly, not by input.
        Controller.StartCoroutine(Controller.castMagic());
        Assert.Contains("useMagic", Controller.GetComponent<Animator>().triggers);
        Hold("A", 50);
        Assert.Equal(Direction.RIGHT, Controller.facingDirection);
        // For at least 50 frames the cast blocks both turning and moving.
        Assert.Equal(0f, Player.position.x, 2);
        Hold("A", 10);
        Assert.Equal(Direction.LEFT, Controller.facingDirection);
        // In the next 10 frames control returns, and x reaches between -1 and -0.5.
        Assert.InRange(Player.position.x, -1, -0.5f);
    }
}
