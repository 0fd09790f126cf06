/*
 * Declares, as abstract read-only numbers, the button and axis index of each pad control, which a
 * layout subclass fills in. JoystickListener looks a property up by the name of a JoystickButton
 * or JoystickAxis value and builds input names such as joystick 1 button N from it.
 */
using UnityEngine;

namespace XUnityEngine.Joystick
{
    /// <summary>
    /// A pad's button and axis numbers, named as in JoystickButton and JoystickAxis.
    /// </summary>
    public abstract class JoystickConfig
    {
        public abstract int B1 { get; }
        public abstract int B2 { get; }
        public abstract int B3 { get; }
        public abstract int B4 { get; }
        public abstract int B5 { get; }
        public abstract int B6 { get; }
        public abstract int B7 { get; }
        public abstract int LB { get; }
        public abstract int RB { get; }
        public abstract int LS { get; }
        public abstract int RS { get; }
        public abstract int LSX { get; }
        public abstract int LSY { get; }
        public abstract int RSX { get; }
        public abstract int RSY { get; }
        public abstract int DPADX { get; }
        public abstract int DPADY { get; }
        public abstract int LT { get; }
        public abstract int RT { get; }
    }
}
