// Stand-in for Easy Touch Controls' ETCJoystick: an on-screen joystick; there is no touch input here.
using UnityEngine;

public class ETCJoystick : MonoBehaviour
{
    // Puts the stick back at its centre; with no input it never leaves it.
    public void rest()
    {
    }
}
