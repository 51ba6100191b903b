/*
 * List entry for the room staff picker. It remembers the staff it last displayed and passes that
 * member to one click callback when its button is pressed.
 */
using UnityEngine.UI;
using UnityEngine;

public class StaffSelectionListItem : StaffInfoItem
{
	private System.Action<Staff> onClickAction;

	private Staff assignedStaff;

    public override void Init()
    {
	    base.Init();

	    Button button = GetComponentInChildren<Button>(true);
	    if (button != null)
	    {
			button.onClick.AddListener(OnClick);
	    }
    }

    public override void Refresh(Staff staff)
    {
	    base.Refresh(staff);

	    if (staff != null)
	    {
		    // A null refresh keeps the previous assignedStaff.
		    assignedStaff = staff;
        }

    }

    private void OnClick()
    {
	    if (onClickAction != null)
	    {
		    onClickAction(assignedStaff);
	    }
    }

    
	public void AddOnClickAction(System.Action<Staff> action)
	{
		// This is an assignment, so each call replaces the earlier callback.
		onClickAction = action;
	}
}
