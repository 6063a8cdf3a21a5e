/*
 * Draws an on-screen button that loads the scene test 2.
 */
using UnityEngine;

public class gotoTestData : MonoBehaviour
{
    public gotoTestData()
    {

    }

	#region Methods
	public void OnGUI()
	{
		if ( GUILayout.Button( "go to test data" ) )
		{
			Application.LoadLevel( "test 2" );
		}
	}
	#endregion
}
