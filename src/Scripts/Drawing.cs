using UnityEngine;

public class Drawing 
{
	
	public static Texture2D lineTex;
	
	public static void DrawLine ( Rect rect ) { DrawLine ( rect, GUI.contentColor, 1.0f ); }
	public static void DrawLine ( Rect rect, Color color ) { DrawLine ( rect, color, 1.0f ); }
	public static void DrawLine ( Rect rect, float width ) { DrawLine ( rect, GUI.contentColor, width ); }
	/// <summary>
	/// Draws the diagonal from the rect's corner to the opposite corner, not an outline.
	/// </summary>
	public static void DrawLine ( Rect rect, Color color, float width ) { 
		DrawLine ( new Vector2( rect.x, rect.y ), new Vector2( rect.x + rect.width, rect.y + rect.height ), color, width ); 
	}
	public static void DrawLine ( Vector2 pointA, Vector2 pointB ) { DrawLine ( pointA, pointB, GUI.contentColor, 1.0f ); }
	public static void DrawLine ( Vector2 pointA, Vector2 pointB, Color color ) { DrawLine ( pointA, pointB, color, 1.0f ); }
	public static void DrawLine ( Vector2 pointA, Vector2 pointB, float width ) { DrawLine ( pointA, pointB, GUI.contentColor, width ); }
	public static void DrawLine ( Vector2 pointA, Vector2 pointB, Color color, float width ) {
		Matrix4x4 svMat = GUI.matrix; // save current matrix
		// One 1x1 texture is shared and stretched to the line's size; GUI.color tints it.
		if (!lineTex) { lineTex = new Texture2D(1, 1); }
		Color savedColor = GUI.color;
		GUI.color = color;
		// determine the angle of the line
		float angle = Vector3.Angle(pointB - pointA, Vector2.right);
		// determine if the angle is pointing up or down
		if (pointA.y > pointB.y)                                               
			angle = -angle; 
		// rotate around the first point..
		GUIUtility.RotateAroundPivot ( angle, pointA );
		// ..and make a rect bounds from pointA to length of Pythagoras between points
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, (pointB - pointA).magnitude, width), lineTex);
		
		// Restoring matrix and colour keeps the rotation and tint out of later GUI calls.
		GUI.matrix = svMat; // restore matrix
		GUI.color = savedColor;
	}
}
