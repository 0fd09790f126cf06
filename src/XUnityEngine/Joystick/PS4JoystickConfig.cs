/*
 * Maps each abstract button and axis name to a fixed numeric index for a PS4 pad by overriding the
 * base config's properties.
 */
using UnityEngine;

namespace XUnityEngine.Joystick
{
    public class PS4JoystickConfig : JoystickConfig
    {
        public override int B1 { get { return 2; } }
        public override int B2 { get { return 3; } }
        public override int B3 { get { return 0; } }
        public override int B4 { get { return 1; } }
        public override int B5 { get { return 8; } }
        public override int B6 { get { return 9; } }
        public override int B7 { get { return 12; } }
        public override int LB { get { return 4; } }
        public override int RB { get { return 5; } }
        public override int LS { get { return 10; } }
        public override int RS { get { return 11; } }
        /// <summary>
        /// Axis indices follow the ordinal order of PS4Axis, so LT returning 3 matches L2 and RT
        /// returning 4 matches R2; button indices form a separate range.
        /// </summary>
        public override int LSX { get { return 0; } }
        public override int LSY { get { return 1; } }
        public override int RSX { get { return 2; } }
        public override int RSY { get { return 5; } }
        public override int DPADX { get { return 6; } }
        public override int DPADY { get { return 7; } }
        public override int LT { get { return 3; } }
        public override int RT { get { return 4; } }
    }
}
