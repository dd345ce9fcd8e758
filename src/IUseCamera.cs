/*
 * Contract for components that use a settable Camera, with one overload that takes the camera
 * explicitly.
 */
using UnityEngine;

public interface IUseCamera
{	
	Camera RenderCamera { get; set; }
	void SetCamera();
	void SetCamera( Camera c );
	
}
