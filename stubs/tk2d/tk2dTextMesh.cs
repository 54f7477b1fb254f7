// Stand-in for 2D Toolkit's tk2dTextMesh (2D Toolkit not available): holds the text and prints it when an active one shows it.
using UnityEngine;

public class tk2dTextMesh : tk2dRuntime.Renderable
{
	[SerializeField] string _text = "";
	bool live;
	string shownText;

	public string text
	{
		get { return _text; }
		set { _text = value; if (live) Show(); }
	}

	public void Commit()
	{
		if (live) Show();
	}

	void OnEnable()
	{
		live = true;
		shownText = null;
		Show();
	}

	void OnDisable()
	{
		live = false;
	}

	// Prints `[text] name: text` once for each new non-empty text while the object is active.
	void Show()
	{
		if (string.IsNullOrEmpty(_text) || _text == shownText || !gameObject.activeInHierarchy) return;
		shownText = _text;
		PlayerLoop.Print("[text] " + name + ": " + _text);
	}
}
