// Stand-in of Unity Standard Assets' FirstPersonController: only the fields the game's scripts read and set.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// This stub has no Update: unlike the Standard Assets controller, it reads no input and moves
    /// nothing.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public bool isMoving;
        public bool isTired;
        public bool m_IsWalking;
        public bool m_UseHeadBob = true;
    }
}
