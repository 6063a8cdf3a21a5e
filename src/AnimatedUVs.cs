/*
 * Scrolls a texture on one of the renderer's materials by uvAnimationRate UV units per second, so
 * (1, 0) moves one texture width per second.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour
{
	public AnimatedUVs()
	{
		
	}
	
	#region Attributes
	public int materialIndex 					= 0;
	public Vector2 uvAnimationRate 				= new Vector2( 1.0f, 0.0f );
	public string textureName 					= "_MainTex";
	
	Vector2 uvOffset 							= Vector2.zero;
	#endregion

	#region Methods
	
	#region Mono Methods	
	void LateUpdate() 
	{
	  // The offset keeps growing while the renderer is hidden and is applied once it shows again.
	  uvOffset += ( uvAnimationRate * Time.deltaTime );
	  if( GetComponent<Renderer>().enabled )
	  {
	    GetComponent<Renderer>().materials[materialIndex].SetTextureOffset( textureName, uvOffset );
	  }
	}
	#endregion
	#endregion
}
