// Stand-in for 2D Toolkit's tk2dFontData (2D Toolkit not available): a blank placeholder font carried by a font prefab.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}
