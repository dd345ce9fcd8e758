/*
 * Loops a surf wave with two chained iTween animations. The material fades from transparent to
 * opaque over _waveGenTime. The object then scales from _sourceScale to _targetScale over
 * _waveInTime, and that tween's completion resets colour and scale and starts the fade again.
 * Start builds both argument tables once and begins the cycle by calling the scale-completion
 * handler directly.
 */
using UnityEngine;
using System.Collections;

public class SeaSurfEffect : MonoBehaviour
{
    private Hashtable _waveToShoreArgs;
    private Hashtable _increaseAlphaArgs;
    
    private string _waveToShoreAnim = "waveToShore";
    private string _increaseAlphaAnim = "increaseAlphaAnim";
    /// <summary>
    /// White with zero alpha, the colour each fade-in starts from.
    /// </summary>
    private static Color _noAlpha = new Color(1f,1f,1f, 0f);

	public Vector3 _sourceScale = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 _targetScale = new Vector3(0.8f, 0.8f, 0.8f);

	public float _waveInTime = 4.0f;
	public float _waveGenTime = 2.0f;
	
    /// <summary>
    /// Ease types are read only when the tables are built at Start, so later inspector changes do
    /// not reach the running loop.
    /// </summary>
    public  iTween.EaseType AlphaEaseType;
    public  iTween.EaseType ScaleEaseType;
   
	// Use this for initialization
	void Start() 
	{
		SetupAnimationParameters();
        OnWaveToShoreAnimCompleted();
	}
    
    void SetupAnimationParameters()
    {
		// The object's name is appended to each tween name.
		_waveToShoreAnim = _waveToShoreAnim + name;
        _waveToShoreArgs = iTween.Hash("name", _waveToShoreAnim,
                                       "x", _targetScale.x, 
                                       "y", _targetScale.y, 
                                       "z", _targetScale.z,
                                       "time", _waveInTime, 
                                       "looptype", iTween.LoopType.none, 
                                       "easetype",  ScaleEaseType, 
                                       "oncompletetarget", gameObject, 
                                       "oncomplete", "OnWaveToShoreAnimCompleted");

		_increaseAlphaAnim = _increaseAlphaAnim + name;
      	_increaseAlphaArgs = iTween.Hash("name", _increaseAlphaAnim,
                                               "a", 1.0f, 
                                               "time", _waveGenTime,
                                               "looptype", iTween.LoopType.none, 
                                               "easetype", AlphaEaseType, 
                                               "oncompletetarget", gameObject,
                                               "oncomplete", "OnIncreaseAlphaAnimCompleted");
    }
     
    void OnWaveToShoreAnimCompleted()
    {
			renderer.material.color = _noAlpha;
            transform.localScale = _sourceScale;
            // iTween calls the "oncomplete" handlers on this gameObject by method name, so
            // renaming either handler stops the loop.
            iTween.ColorTo(gameObject, _increaseAlphaArgs);
    }
    
    void OnIncreaseAlphaAnimCompleted()
    {
        iTween.ScaleTo(gameObject, _waveToShoreArgs);
    }
}
