/*
 * Draws an on-screen button that loads the scene level_1.
 */
using UnityEngine;

public class goto_mephi_level : MonoBehaviour
{
    public goto_mephi_level()
    {

    }

	#region Methods
	public void OnGUI()
	{
		if ( GUILayout.Button( "go to test data" ) )
		{
			Application.LoadLevel( "level_1" );
		}
	}
	#endregion
}
