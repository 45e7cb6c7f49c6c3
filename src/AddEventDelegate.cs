/*
 * Runs an inspector-set list of EventDelegate callbacks each time StartEvent is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddEventDelegate : MonoBehaviour
{
	public List<EventDelegate> _event = new List<EventDelegate>();

	void Start ()
	{
	
	}

	public void StartEvent()
	{
		EventDelegate.Execute( _event );
	}
}
