/*
 * Represents one selectable row in the things list and reports taps to its ScreenThings parent
 * with its button and definition indices.
 */
using UnityEngine;

public class ThingItem : MonoBehaviour
{
	public UILabel oName;
	public GameObject oCheckmark;
	private ScreenThings _parent;
	private int _buttonIndex;
	private int _definitionIndex;

	// Sets the information on this thing item
	public void SetInfo( string name, ScreenThings parent, UITable table, int buttonIndex, int definitionIndex)
	{
		UnselectThing();
		oName.text = name;
		_parent = parent;
		_buttonIndex = buttonIndex;
		_definitionIndex = definitionIndex;
	}

	// Tell the shop we've been tapped
	public void ActionSelectThing()
	{
		// SetInfo starts every row unchecked, and this method only turns the check on, never off.
		_parent.SetThing( _buttonIndex, _definitionIndex);
		oCheckmark.gameObject.SetActive( true);
	}
	
	public void UnselectThing()
	{
		oCheckmark.gameObject.SetActive( false);
	}
}
