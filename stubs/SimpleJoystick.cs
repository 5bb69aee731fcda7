// Stand-in for the on-screen joystick asset (outside code): a small working replacement written from its callers.
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public bool joystickUp;
        public float horizontal, vertical;

        /// <summary>
        /// Lets the stick go: its axes back to zero.
        /// </summary>
        public void OnPointerUp()
        {
            horizontal = 0f;
            vertical = 0f;
            joystickUp = true;
        }
    }
}
