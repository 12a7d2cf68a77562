/*
 * Declares an empty interfaceController MonoBehaviour with no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class interfaceController : MonoBehaviour {


}
