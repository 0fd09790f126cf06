/*
 * Inherits every button index from the wired PS4 config and overrides only the axes, whose indices
 * follow the ordinals of PS4WirelessAxis.
 */
using UnityEngine;

namespace XUnityEngine.Joystick
{
    public class PS4WirelessJoystickConfig : PS4JoystickConfig
    {
        public override int LSX { get { return 0; } }
        /// <summary>
        /// LSY is 2, not 1, because ordinal 1 is the NULL slot in that layout.
        /// </summary>
        public override int LSY { get { return 2; } }
        public override int RSX { get { return 3; } }
        public override int RSY { get { return 6; } }
        public override int DPADX { get { return 7; } }
        public override int DPADY { get { return 8; } }
        public override int LT { get { return 4; } }
        public override int RT { get { return 5; } }
    }
}
