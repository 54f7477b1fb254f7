/*
 * Holds the settings and raw level text that every level controller shares. Subclasses override
 * Init to hook up their level's triggers and enemies, and they read gameController while doing it.
 */
using UnityEngine;

[RequireComponent(typeof(LevelInfoUtil))]
public class BaseLevelController : MonoBehaviour 
{
	public enum LevelType {
		DarkWorld = 0,
		Web = 10,
	}
	
	public string LevelName {
		set { this._levelName = value; }
		// The serialized levelName wins whenever it is non-empty; the name set through the setter
		// is used only as a fallback.
		get { return string.IsNullOrEmpty(this.levelName) ? this._levelName : this.levelName; }
	}
	
	[SerializeField]
	string levelName;
	
	public bool HasGivenName { get { return !string.IsNullOrEmpty(this.levelName); } }
	
	string _levelName;
	
	[Multiline] public string levelIntroText;
	public LevelType levelType;
	public TextAsset levelData;
	public bool isTestLevel = false;
	public bool unlocksRocks = false;
	public bool isLastLevel = false;	
	[HideInInspector] public int index;
	
	public bool silenceBackgroundMusic = false;
	public AudioClip backgroundAudioClip;
	
	/// <summary>
	/// This is a literal substring test, so the spacing and comma in the level text must match
	/// exactly.
	/// </summary>
	public bool HasTreasure { get { return this.dataStr.Contains("\"type\": \"treasure\","); } }
	public string ReadableName { get { return this.isTestLevel ? "Test" : this.levelData.name; } }
	/// <summary>
	/// Each read copies levelData.text into the cache when levelData is assigned, so a value set
	/// through the setter is kept only while levelData is null.
	/// </summary>
	[HideInInspector] [SerializeField] string _dataStr; public string dataStr { get { if ( this.levelData != null ) this._dataStr = this.levelData.text; return this._dataStr; } set { this._dataStr = value; } }
	[HideInInspector] public GameController gameController;
	public virtual void Init() {}
}
