/*
 * Builds the objects of three scenes in code and registers each builder with Engine under its
 * build index, so loading a scene runs its builder. Make and Box are the shared helpers for placed
 * objects and box colliders. Room builds a room with its bounds and trigger, and Zone builds a
 * loading zone with its edge marker. The builders wire components together through their public
 * fields before any frame runs, so Awake and Start already see the references.
 */
using UnityEngine;
using UnityEngine.UI;
using XUnityEngine.Joystick;

/// <summary>
/// Builds in code the objects that the game's scenes hold, with the fields the inspector sets, and
/// registers them under their build indexes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes[0] = Title;
        Engine.scenes[1] = Overworld;
        Engine.scenes[2] = JoystickTest;
    }

    static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent == null ? null : parent.transform;
        // The parent is set first and the position afterwards in world coordinates, so child
        // coordinates are absolute. For example, follow.raycast1 made at x -1.5 sits on the
        // Companion itself, not 1.5 to its left.
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static void Box(GameObject owner, float centerY, Vector3 size, bool isTrigger)
    {
        Collider box = owner.AddComponent<Collider>();
        // The box is centred on the owner in x and z and shifted only in y. For example, the Elder
        // at y 0.1 with centre 1 and size 2 spans y 0.1 to 2.1.
        box.center = new Vector3(0, centerY, 0);
        box.size = size;
        box.isTrigger = isTrigger;
    }

    static void Title()
    {
        // The Fade animator is the one whose triggers Status prints for scene 0.
        Make("Title", 0, 0, 0).AddComponent<ListenForAKey>().anim = Make("Fade", 0, 0, 0).AddComponent<Animator>();
    }

    static void Overworld()
    {
        Make("ScreenFade", 0, 0, 0).AddComponent<Animator>();
        RoomManager rooms = Make("CurrentRoomCaller", 0, 0, 0).AddComponent<RoomManager>();
        // Room returns the room's trigger, so the manager starts on Room1 through that trigger.
        // Room2 is built but not referenced from here.
        rooms.room = Room("Room1", -8, 36, -10);
        Room("Room2", 102, 135, -9);
        // The solid ground spans x -35 to 165, y -1 to 0 and z -20 to 20, under both rooms.
        Box(Make("Ground", 65, -0.5f, 0), 0, new Vector3(200, 1, 40), false);

        GameObject protagonist = Make("Protagonist", 0, 0.1f, 0);
        protagonist.tag = "Player";
        // The Rigidbody lets the stub physics report overlaps between the Protagonist's box and
        // the triggers and solid boxes around it, none of which has a body of its own.
        protagonist.AddComponent<Rigidbody>();
        Box(protagonist, 0.9f, new Vector3(0.6f, 1.2f, 0.6f), false);
        GameObject bubble = Make("SpeechBubble", 0, 2.2f, 0, protagonist);
        bubble.AddComponent<Animator>();
        bubble.SetActive(false);
        characterInteractor interactor = protagonist.AddComponent<characterInteractor>();
        interactor.speechbubble = bubble;
        GameObject sprite = Make("ProtagonistSprite", 0, 0.1f, 0, protagonist);
        sprite.AddComponent<Animator>();
        // The controller lives on the child sprite object, so Status reaches it with
        // GetComponentInChildren from the Protagonist.
        MainCharacterController controller = sprite.AddComponent<MainCharacterController>();
        controller.speed = 250;
        controller.gravity = 50;
        controller.jumpheightDefault = 200;
        controller.raycast1 = Make("raycast1", -0.2f, 0.1f, 0, sprite);
        controller.raycast2 = Make("raycast2", 0.2f, 0.1f, 0, sprite);
        controller.raycastCenter = Make("raycastCenter", 0, 0.7f, 0, sprite);
        controller.shadow = Make("Shadow", 0, 0.1f, 0, protagonist);
        protagonist.AddComponent<GroundDetect>().raycast1 = controller.raycast1;

        GameObject box = Make("DialogueBox", 0, 0, 0);
        TextPrint print = Make("DialogueManager", 0, 0, 0).AddComponent<TextPrint>();
        print.box = box;
        print.textbox = Make("DialogueText", 0, 0, 0, box).AddComponent<Text>();
        print.accentText = Make("AccentText", 0, 0, 0, box).AddComponent<Text>();
        print.charNameText = Make("NameText", 0, 0, 0, box).AddComponent<Text>();
        print.charPortrait = Make("Portrait", 0, 0, 0, box).AddComponent<SpriteRenderer>();
        print.dialogueEndPrompt = Make("EndPrompt", 0, 0, 0, box);
        print.blip = print.gameObject.AddComponent<AudioSource>();
        print.charInteract = interactor;
        print.player = controller;
        // The box is hidden only after its children exist. The texts stay reachable through
        // TextPrint's fields, though GameObject.Find no longer sees them.
        box.SetActive(false);

        OverworldCamera camera = Make("Main Camera", 0, 3, -8).AddComponent<OverworldCamera>();
        camera.cameraDistance = 8;
        camera.Player = protagonist;

        GameObject elder = Make("Elder", 6, 0.1f, 0);
        elder.tag = "NPC";
        Box(elder, 1, new Vector3(2, 2, 2), true);
        SpriteRenderer elderSprite = elder.AddComponent<SpriteRenderer>();
        // Status prints this sprite's name, so a line's swap to elder_talk shows there.
        elderSprite.sprite = new Sprite { name = "elder_idle" };
        elder.AddComponent<Animator>();
        GameObject gift = Make("Gift", 7, 0.5f, 1);
        // The Gift starts inactive, and the second dialogue line names it as the object to
        // activate.
        gift.SetActive(false);
        // Conversation wraps both lines into one Workaround, so the Elder has a single
        // conversation of two lines.
        elder.AddComponent<TextStorage>().Speak = Conversation(
            new DialogueX { charName = "Elder", charEmotion = "Happy", shownText = "Welcome to the valley, traveller.", spriteToChange = elderSprite, newSprite = new Sprite { name = "elder_talk" }, animationTarget = elder, animationTriggerName = "wave" },
            new DialogueX { charName = "Elder", charEmotion = "Sad", shownText = "Take this, and mind the wolf.", activateGameobject = gift, direction = Direction.LEFT });
        GameObject sign = Make("Sign", -5, 0.1f, 0);
        sign.tag = "NPC";
        Box(sign, 1, new Vector3(2, 2, 2), true);

        GameObject door = Make("Door", 10, 0.1f, 4);
        door.tag = "DOOR";
        Box(door, 1, new Vector3(2, 2, 2), true);
        // The door's target at x 115 lies inside Room2's bounds of 102 to 135.
        door.AddComponent<EnterDoor>().transformLocation = Make("DoorTarget", 115, 0.1f, 0);

        GameObject cutscene = Make("Cutscene", 13, 0.1f, -4);
        cutscene.tag = "CUTSCENE_ONETIME";
        Box(cutscene, 1, new Vector3(2, 2, 2), true);
        cutscene.AddComponent<TextStorage>().Speak = Conversation(
            new DialogueX { charName = "Narrator", shownText = "A cold wind blows from the east.", direction = Direction.RIGHT });

        // A low solid step: the object sits at y 0.6, and centre -0.3 with height 0.5 put the box
        // from y 0.05 to 0.55 across x 15 to 17.
        Box(Make("Step", 16, 0.6f, 0), -0.3f, new Vector3(2, 0.5f, 4), false);

        OverworldEnemy wolf = Make("Wolf", 24, 0.1f, 0).AddComponent<OverworldEnemy>();
        wolf.speed = 1;
        Box(wolf.gameObject, 1, new Vector3(8, 2, 8), true);
        Make("WolfSprite", 24, 0.1f, 0, wolf.gameObject).AddComponent<Animator>();

        LoadingZone east = Zone("ZoneEast", 34, -3, LoadDirection.RIGHT);
        LoadingZone west = Zone("ZoneWest", 104, 3, LoadDirection.LEFT);
        // The two zones point at each other. Each edge marker lies inside its own room: east at x
        // 31 in Room1 and west at x 107 in Room2.
        east.connectedLoadingZone = west.gameObject;
        west.connectedLoadingZone = east.gameObject;

        GameObject companion = Make("Companion", -1.5f, 0.1f, 0);
        companion.AddComponent<Animator>();
        OverworldFriendlyFollow follow = companion.AddComponent<OverworldFriendlyFollow>();
        follow.raycast1 = Make("raycast1", -1.5f, 0.1f, 0, companion);
        follow.raycast2 = follow.raycast1;
        follow.raycastCenter = Make("raycastCenter", -1.5f, 0.7f, 0, companion);
        follow.shadow = Make("Shadow", -1.5f, 0.1f, 0, companion);

        Parallax background = Make("Background", 0, 4, 20).AddComponent<Parallax>();
        background.protagonist = protagonist;
        background.scrollSpeed = 0.1f;
        background.leftFinish = -5;
        background.rightFinish = 5;

        Make("RestartButton", 0, 0, 0).AddComponent<RestartGame>();
        activateObject menu = Make("MenuButton", 0, 0, 0).AddComponent<activateObject>();
        menu.Object = Make("Banner", 0, 0, 0);
        menu.Object.SetActive(false);
        menu.Sound = menu.gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// A room parent with its bounds and the trigger that makes it the current room.
    /// </summary>
    static GameObject Room(string name, float left, float right, float front)
    {
        // For Room1, left -8 and right 36 give a middle of 14, where the room object, its front
        // boundary and its trigger are placed.
        float middle = (left + right) / 2;
        GameObject room = Make(name, middle, 0, 0);
        Make("leftBoundary", left, 0, 0, room);
        Make("rightBoundary", right, 0, 0, room);
        Make("frontBoundary", middle, 0, front, room);
        GameObject trigger = Make(name + "Trigger", middle, 0, 0, room);
        // The trigger is 6 wider than the bounds, reaching 3 past each side. For Room1 it is 50
        // wide, from x -11 to 39, and it spans y -1 to 3 and z -10 to 10.
        Box(trigger, 1, new Vector3(right - left + 6, 4, 20), true);
        trigger.AddComponent<RoomSetTrigger>();
        return trigger;
    }

    static LoadingZone Zone(string name, float x, float edgeOffset, LoadDirection direction)
    {
        GameObject zone = Make(name, x, 0.1f, 0);
        Box(zone, 1, new Vector3(2, 2, 4), true);
        Make("Edge", x + edgeOffset, 0.1f, 0, zone);
        LoadingZone loadingZone = zone.AddComponent<LoadingZone>();
        loadingZone.loadDirection = direction;
        return loadingZone;
    }

    static Workaround[] Conversation(params DialogueX[] lines)
    {
        return new[] { new Workaround { arr = lines } };
    }

    static void JoystickTest()
    {
        // JoystickListener picks its layout from these names at Start. Player2, with playerID 1,
        // reads the name containing Wireless and gets the wireless layout, and Player1 gets the
        // other one.
        Input.joystickNames = new[] { "PS4 Controller", "Wireless Controller" };
        Tester("Player1", 0, -2);
        Tester("Player2", 1, 2);
    }

    static void Tester(string name, int playerID, float x)
    {
        GameObject tester = Make(name, x, 0, 0);
        tester.AddComponent<JoystickListener>().playerID = playerID;
        tester.AddComponent<JoystickTester>();
        Make("Sprite", x, 0, 0, tester).AddComponent<SpriteRenderer>();
    }
}
