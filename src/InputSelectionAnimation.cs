/*
 * Empty MonoBehaviour base type; FlashIfSelected derives from it.
 */
using UnityEngine;

public class InputSelectionAnimation : MonoBehaviour
{
}
