/*
 * Starts the Animation after offsetTime seconds and then disables itself. If the Animation plays
 * automatically, it disables itself in Start and never calls Play.
 */
using UnityEngine;

public class AnimatorOffsetPlay : MonoBehaviour
{
	public AnimatorOffsetPlay()
	{
		
	}
	#region Attributes
	public float offsetTime	= 2;
	#endregion

	#region Methods
	
	#region Mono Methods
	public void Start ()
	{
		if( GetComponent<Animation>()  && GetComponent<Animation>().playAutomatically )
		{
			enabled = false;
		}
	}
	
	public void Update ()
	{
		offsetTime -= Time.deltaTime;
		if( offsetTime <= 0 )
		{
			enabled = false;
			if( GetComponent<Animation>() )
			{
				GetComponent<Animation>().Play();
			}
		}
	}
	#endregion
	#endregion
}
