/*
 * Layer name constants. The two int fields are resolved once, when the statics initialize, and are
 * -1 for a name the project does not define.
 */
using UnityEngine;

public class Layers {
	public const string Default = "Default";
	public const string Player = "Player";
	public const string Exit = "Exit";
	public const string Enemy = "Enemy";
	public const string Trap = "Trap";
	public const string SoundWave = "SoundWave";
	public const string SingleObject = "SingleObject";
	
    public static int Default_int = LayerMask.NameToLayer(Layers.Default);
    public static int SingleObject_int = LayerMask.NameToLayer(Layers.SingleObject);
}
