/*
 * At Start, the GUITexture's pixel inset is scaled once by per-axis factors chosen from the screen
 * size. A 960, 480 or 1024 pixel side sets the factors; otherwise they keep their inspector
 * values.
 */
using UnityEngine;

public class ResolutionIndipendentScale : MonoBehaviour 
{
	public float _xResoluionFactor = 0.5f;
	public float _yResolutionFactor = 0.5f;
		
	private GUITexture gui;
	private float _x;
	private float _y;
	private float _imageWidth;
	private float _imageHeight;
	private Rect _originalRect;
	
	void Start () 
	{
		// Checks run in order and a later match wins. E.g. on 1024x768 the factors become 2.133
		// and 2.4, so an inset (10,10,50,50) becomes (21.33,24,106.65,120).
		if(Screen.width == 960 || Screen.height == 960)
		{
			_xResoluionFactor = 2.0f;
			_yResolutionFactor = 2.0f;
		}
		
		if(Screen.width == 480 || Screen.height == 480)
		{
			_xResoluionFactor = 1.0f;
			_yResolutionFactor = 1.0f;
		}
		
		if(Screen.width == 1024 || Screen.height == 1024)
		{
			_xResoluionFactor = 2.133f;
			_yResolutionFactor = 2.4f;
		}
	
		gui = gameObject.GetComponent<GUITexture> ();
		_x = gui.pixelInset.x * _xResoluionFactor;
		_y = gui.pixelInset.y * _yResolutionFactor;
			
		_imageWidth = gui.pixelInset.width * _xResoluionFactor;
		_imageHeight = gui.pixelInset.height * _yResolutionFactor;
			
		gui.pixelInset = new Rect (_x, _y, _imageWidth, _imageHeight);

	}	
}
