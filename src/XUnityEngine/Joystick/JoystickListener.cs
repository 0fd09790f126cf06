using UnityEngine;

namespace XUnityEngine.Joystick
{
    /// <summary>
    /// Reads pad playerID + 1 through the layout that its name calls for.
    /// </summary>
    public class JoystickListener : MonoBehaviour
    {
        public int playerID;
        private JoystickConfig config;

        void Start()
        {
            string[] names = Input.GetJoystickNames();
            if (playerID < names.Length && names[playerID].Contains("Wireless"))
            {
                config = new PS4WirelessJoystickConfig();
            }
            else
            {
                config = new PS4JoystickConfig();
            }
        }

        public bool GetButtonDown(JoystickButton button)
        {
            return Input.GetKeyDown("joystick " + (playerID + 1) + " button " + Number(button));
        }

        public float GetAxis(JoystickAxis axis)
        {
            return Input.GetAxis("joystick " + (playerID + 1) + " axis " + Number(axis));
        }

        /// <summary>
        /// The enum names are the config's property names.
        /// </summary>
        private int Number(System.Enum input)
        {
            return (int)typeof(JoystickConfig).GetProperty(input.ToString()).GetValue(config);
        }
    }
}
