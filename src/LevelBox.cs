using UnityEngine;
using System.Collections;

/// <summary>
/// One level's box on the level select: its name, lock and star for the current world, the
/// connector line to the next box, and the joints that chain it to its neighbours. A tap on an
/// unlocked box selects its level.
/// </summary>
public class LevelBox : MonoBehaviour
{
	[HideInInspector] public LevelSelectController levelSelect;
	[HideInInspector] public Transform connection;

	public SpringJoint2D leftJoint;
	public SpringJoint2D rightJoint;

	public GameObject box;
	public tk2dTextMesh nameText;
	public GameObject lockedObject;
	public GameObject starredObject;
	public GameObject connector;

	public float fadedConnectorAlpha = 0.3f;
	public float selectedScale = 1.2f;
	public float selectTweenTime = 0.3f;

	[HideInInspector] public int index;
	[HideInInspector] public int levelIndex;

	private bool isLocked;
	private bool isStarred;
	private bool isLightLocked;
	private bool isLightStarred;
	private float connectorAlpha = 1f;
	private float fadeOut;

	void Awake()
	{
		this.GetComponent<tk2dUIItem>().OnClick += this.OnClick;
		GameModel.instance.OnWorldChange += this.ShowState;
	}

	void OnDestroy()
	{
		GameModel.instance.OnWorldChange -= this.ShowState;
	}

	/// <summary>
	/// Stretches the connector from this box to the next one, as the boxes sway on their joints.
	/// </summary>
	void LateUpdate()
	{
		this.connector.SetActive(this.connection != null);
		if (this.connection == null)
		{
			return;
		}
		Vector3 diff = this.connection.position - this.transform.position;
		this.connector.transform.position = this.transform.position + diff * 0.5f;
		this.connector.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg, Vector3.forward);
		this.connector.transform.localScale = new Vector3(((Vector2) diff).magnitude, 1f, 1f);
	}

	public void Init(string name, int index, int levelIndex)
	{
		this.name = "LevelBox" + index;
		this.index = index;
		this.levelIndex = levelIndex;
		this.nameText.text = name;
		this.nameText.Commit();
	}

	bool IsLightWorld
	{
		get { return GameModel.instance.CurrentWorldType == WorldType.Lightworld; }
	}

	bool IsLockedInWorld
	{
		get { return this.IsLightWorld ? this.isLightLocked : this.isLocked; }
	}

	void ShowState()
	{
		this.lockedObject.SetActive(this.IsLockedInWorld);
		this.starredObject.SetActive(this.IsLightWorld ? this.isLightStarred : this.isStarred);
	}

	public void SetLocked(bool locked)
	{
		this.isLocked = locked;
		this.ShowState();
	}

	public void SetStarred(bool starred)
	{
		this.isStarred = starred;
		this.ShowState();
	}

	public void SetLightLocked(bool locked)
	{
		this.isLightLocked = locked;
		this.ShowState();
	}

	public void SetLightStarred(bool starred)
	{
		this.isLightStarred = starred;
		this.ShowState();
	}

	public void MakeTestLevel()
	{
		this.nameText.text = "Test";
		this.nameText.Commit();
	}

	/// <summary>
	/// The box past the last unlocked level shows no name.
	/// </summary>
	public void MakeHidden()
	{
		this.nameText.gameObject.SetActive(false);
	}

	public void UseFadedConnector()
	{
		this.connectorAlpha = this.fadedConnectorAlpha;
		this.FadeOut = this.fadeOut;
	}

	/// <summary>
	/// Fades the lock away, then the box is unlocked in the given world.
	/// </summary>
	public IEnumerator UnlockSequence(float duration, bool isLightWorld)
	{
		this.lockedObject.FadeOutSprites(duration);
		yield return new WaitForSeconds(duration);

		if (isLightWorld)
		{
			this.SetLightLocked(false);
		}
		else
		{
			this.SetLocked(false);
		}
		this.lockedObject.FadeInSprites(0f);
	}

	/// <summary>
	/// 0 shows the box, 1 hides it; tweened by name while the camera zooms into or out of it.
	/// </summary>
	public float FadeOut
	{
		get { return this.fadeOut; }
		set
		{
			this.fadeOut = value;
			this.box.FadeSprites(1f - value, 0f);
			this.connector.FadeSprites((1f - value) * this.connectorAlpha, 0f);
		}
	}

	public void BeginSelected()
	{
		this.box.transform.TweenLocalScale(this.selectedScale, this.selectTweenTime);
	}

	public void EndSelected()
	{
		this.box.transform.TweenLocalScale(1f, this.selectTweenTime);
	}

	void OnClick()
	{
		if (!this.IsLockedInWorld)
		{
			this.levelSelect.OnSelectLevel(this.index);
		}
	}
}
