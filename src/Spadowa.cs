/*
 * Reloads the current scene when F5 is pressed.
 */
using UnityEngine;

public class Spadowa : MonoBehaviour 
{
    public Spadowa()
	{
		
	}
	
	#region Methods
	
	#region Mono Methods
	private void Update()
	{
		if ( Input.GetKeyDown( KeyCode.F5 ) )
		{
			Application.LoadLevel( Application.loadedLevelName );
		}
	}
	#endregion
	#endregion
}
