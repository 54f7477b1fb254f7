/*
 * Makes a UI element one node in a keyboard/gamepad navigation graph. Each direction and the
 * action button name a primary target, fallback targets and an optional message.
 * UISelectionManager owns the current selection and calls the direction and Action methods here.
 * Setting IsSelected switches the selection animation on or off. Mouse hover selects or clears
 * this item through the manager, with the mouse flag set.
 */
using UnityEngine;

public class UISelection : MonoBehaviour
{
	private bool _isSelected = false;
	
	public bool IsSelected
	{
		get
		{
			return this._isSelected;
		}
		set
		{
			this._isSelected = value;
			// OnSelected runs on every assignment, even when the value does not change.
			this.OnSelected(value);
		}
	}
	
	public bool selectOnAwake = false;
	public bool selectOnEnable = false;
	
	public InputSelectionAnimation selectedAnimComponent;
	
	public GameObject sendMessageTarget;
	
	public NavigationTarget leftNavigation;
	public NavigationTarget rightNavigation;
	public NavigationTarget upNavigation;
	public NavigationTarget downNavigation;
	public NavigationTarget actionNavigation;
	
	public tk2dUIItem actionUIitem;
	
	[System.Serializable]
	public class NavigationTarget
	{
		public UISelection primarySelectionObject;
		
		public UISelection[] alternateSelectionObjects;
		
		public string messageName;
	}
	
	void Awake()
	{
		if ( this.actionUIitem == null )
		{
			this.actionUIitem = this.GetComponent<tk2dUIItem>();
		}
		
		if ( this.selectedAnimComponent == null )
		{
			this.selectedAnimComponent = this.GetComponent<InputSelectionAnimation>();
		}
		
		if ( this.selectedAnimComponent != null )
		{
			// The animation is off from the start; only IsSelected turns it back on.
			this.selectedAnimComponent.enabled = false;
		}
		
		if ( this.selectOnAwake )
		{
		
			UISelectionManager.Log("Select on Awake " + this.name);
			UISelectionManager.Instance.Select(this);
		}
	}
	
	
	void HandleOnHoverOut ()
	{
		// Clears the selection only if this item is still current, so leaving a stale item does
		// not drop another item's selection.
		if ( UISelectionManager.Instance.CurrentSelection == this )
		{
			UISelectionManager.Instance.Select(null, true);
		}
	}

	void HandleOnHoverOver ()
	{
		UISelectionManager.Instance.Select(this, true);
	}

	void OnEnable()
	{
		if ( this.selectOnEnable )
		{
			UISelectionManager.Log("Select on Enable " + this.name);
			UISelectionManager.Instance.Select(this);
		}
	}
	
	protected virtual void OnSelected(bool isSelected)
	{
		if ( this.selectedAnimComponent != null )
		{
			this.selectedAnimComponent.enabled = isSelected;
		}
	}
	
	private bool TryNavigate(UISelection selection)
	{
		// Null, disabled or inactive targets are rejected, so navigation falls through to the next
		// candidate.
		if ( selection != null && selection.enabled && selection.gameObject.activeInHierarchy )
		{
			UISelectionManager.Instance.Select(selection);
			return true;
		}
		return false;
	}
	
	public void Navigate(NavigationTarget navTarget)
	{
		bool foundInAlternate = false;
		// This checks whether the previous item is one of the alternates. Example: Right moves A
		// to B, making LastSelection A. If B's left alternates include A, Left returns to A
		// instead of B's primary.
		for (int i = 0; i < navTarget.alternateSelectionObjects.Length; i++)
		{
			if ( navTarget.alternateSelectionObjects[i] == UISelectionManager.Instance.LastSelection )
			{
				foundInAlternate = true;
				break;
			}
		}
		
		if ( foundInAlternate && this.TryNavigate(UISelectionManager.Instance.LastSelection) )
		{
			// navigated to last selection, forget the rest
		}
		// always try to navigate to the primary selection object first
		else if ( this.TryNavigate(navTarget.primarySelectionObject) == false )
		{
			// primary was not available, try alternates
			if ( navTarget.alternateSelectionObjects != null && navTarget.alternateSelectionObjects.Length > 0 )
			{
				for (int i = 0; i < navTarget.alternateSelectionObjects.Length; i++)
				{
					if ( TryNavigate(navTarget.alternateSelectionObjects[i]) )
						break;
				}
			}
		}
		
		// The message is sent whether or not any target was selected.
		if ( string.IsNullOrEmpty(navTarget.messageName) == false && this.sendMessageTarget != null )
		{
			this.sendMessageTarget.SendMessage(navTarget.messageName, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void Left()
	{
		Navigate(this.leftNavigation);
	}
	
	public virtual void Right()
	{
		Navigate(this.rightNavigation);
	}
	
	public virtual void Up()
	{
		Navigate(this.upNavigation);
	}
	
	public virtual void Down()
	{
		Navigate(this.downNavigation);
	}
	
	public virtual void Action()
	{
		// The click is simulated only if the item and its collider are enabled. actionNavigation
		// runs either way.
		if ( this.actionUIitem != null && this.actionUIitem.enabled && this.actionUIitem.collider.enabled )
		{
			this.actionUIitem.SimulateClick();
		}
		Navigate(this.actionNavigation);
	}
}
