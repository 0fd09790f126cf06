/*
 * Moves and aims a sprite from one joystick each frame: the left stick sets velocity, the right
 * trigger boosts speed and the right stick sets rotation about Z.
 */
using UnityEngine;
using XUnityEngine.Joystick;

public class JoystickTester : MonoBehaviour {
    private JoystickListener joy;
    private SpriteRenderer sprite;
    private Vector3 velocity;
    private Vector3 rotation;

    public float speed = 4f;
    public Color color = Color.white;

    void Awake() {
        joy = GetComponent<JoystickListener>();
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        sprite.color = color;
        // Player 0 gets order 10 and player 3 gets order 7, so lower player IDs draw on top.
        sprite.sortingOrder = 10 - joy.playerID;
    }

    void Update() {
        if (joy.GetButtonDown(JoystickButton.B4)) {
            print("ayy lmao");
        }
        velocity.x = joy.GetAxis(JoystickAxis.LSX);
        velocity.y = joy.GetAxis(JoystickAxis.LSY);
        rotation.x = joy.GetAxis(JoystickAxis.RSX);
        rotation.y = joy.GetAxis(JoystickAxis.RSY);
        // Speed scales by one plus the trigger value; with speed 4, a full pull of 1 gives 8 units
        // per second and a released trigger gives 4.
        transform.position += velocity * (speed + speed * joy.GetAxis(JoystickAxis.RT)) * Time.deltaTime;

        // Below 0.4 the right stick is treated as released, so the last aim is kept.
        if (rotation.magnitude > 0.4f) {
            transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(rotation.y, rotation.x) * Mathf.Rad2Deg, Vector3.forward);
        }
    }
}
