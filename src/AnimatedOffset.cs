/*
 * Plays a sprite-sheet animation by moving the renderer's main texture offset and scale to one
 * grid cell per frame. Update advances a timer and picks the cell each frame, and OnEnable
 * restarts the timer.
 */
using UnityEngine;

public class AnimatedOffset : MonoBehaviour
{
	public AnimatedOffset()
	{
		
	}
	#region Attributes
	public int rowNumber;
	public int colNumber;
	public int colCount 		= 4;
	public int rowCount			= 4;
	
	public int totalCells		= 4;
	public int fps				= 10;	
	public bool onlyOne;

	private Vector2 			offset;
	private float				currentTime;
	#endregion

	#region Methods
	
	#region Mono Methods
	void OnEnable()
	{
		currentTime = 0;
		enabled = true;
	}
	
	void Update ()
	{
		SetSpriteAnimation( colCount,rowCount, rowNumber,colNumber, totalCells, fps );
	}
	#endregion
	
	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{ 
		currentTime += Time.deltaTime;
 
       // Frame index from elapsed time: at fps 10, after 0.35 s it is 3. With onlyOne the last
       // cell stays once the run passes totalCells; otherwise the index wraps.
       int index = ( int )( currentTime * fps );
		if ( onlyOne && index >= totalCells )
		{
			return;
		}
		index %= totalCells;
 
     	// Размер одной ячейки в uv (нормированных координатах)
		float sizeX	= 1.0f / colCount;
        float sizeY 	= 1.0f / rowCount;
		Vector2 size	= new Vector2( sizeX, sizeY );

		// Позиция ячейки
		int xIndex = index % colCount;
		int yIndex = index / colCount;
 
		// Сдвиг текстуры в uv (нормированных координатах)
		float offsetX = ( xIndex + colNumber ) * size.x;
		// Rows count down from the top of the texture, so for a 4x4 grid cell 0 gives offset (0,
		// 0.75).
		float offsetY = 1.0f - size.y - ( yIndex + rowNumber ) * size.y;
		
		Vector2 currentOffset = new Vector2( offsetX, offsetY );
		
		// Установим смещение текстуре
		GetComponent<Renderer>().material.SetTextureOffset( "_MainTex", currentOffset );
		GetComponent<Renderer>().material.SetTextureScale( "_MainTex", size );
	}
	#endregion
}
