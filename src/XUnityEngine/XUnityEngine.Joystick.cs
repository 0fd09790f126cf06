/*
 * Declares controller-neutral button and axis names plus per-pad axis layouts whose ordinal
 * positions line up with the indices returned by the PS4 config classes.
 */
using UnityEngine;
using XUnityEngine;

namespace XUnityEngine
{
    namespace Joystick
    {
        public enum JoystickButton
        {
            B1,
            B2,
            B3,
            B4,
            B5,
            B6,
            B7,
            LB,
            RB,
            LS,
            RS
        }
        public enum JoystickAxis
        {
            LSX,
            LSY,
            RSX,
            RSY,
            DPADX,
            DPADY,
            LT,
            RT
        }
        /// <summary>
        /// TRIGGER and NULL take ordinals 2 and 7, which pushes LT and RT to ordinals 8 and 9.
        /// </summary>
        public enum XBOX360Axis
        {
            LSX,
            LSY,
            TRIGGER,
            RSX,
            RSY,
            DPADX,
            DPADY,
            NULL,
            LT,
            RT
        }
        public enum PS4Axis
        {
            LSX,
            LSY,
            RSX,
            L2,
            R2,
            RSY,
            DPADX,
            DPADY
        }

        public enum PS4WirelessAxis
        {
            LSX,
            /// <summary>
            /// Filler at ordinal 1 so LSY lands on 2, matching PS4WirelessJoystickConfig.
            /// </summary>
            NULL,
            LSY,
            RSX,
            L2,
            R2,
            RSY,
            DPADX,
            DPADY
        }
    }
}
