// Stand-in for Invector's third-person controller input (vThirdPersonInput): the scripts only turn
// it on and off; moving the character is the host's part.
using UnityEngine;

public class vThirdPersonInput : MonoBehaviour
{
}
