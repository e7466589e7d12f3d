// Stands in for the Input System's Gamepad: the one gamepad of Devices (its buttons and sticks are
// read through Input); it keeps the rumble motor speeds it is given.
namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        public static Gamepad current { get; } = new Gamepad();

        internal float m_LowFrequency, m_HighFrequency;

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            m_LowFrequency = Mathf.Clamp01(lowFrequency);
            m_HighFrequency = Mathf.Clamp01(highFrequency);
        }
    }
}
