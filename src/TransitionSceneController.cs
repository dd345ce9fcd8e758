/*
 * Shows a splash screen for about one second. Start sizes the splash for several screen
 * resolutions and hides the loading text. A coroutine then reveals the text after 0.5 seconds and,
 * after another 0.5 seconds, raises SceneDismissed for the transition scene.
 */
using UnityEngine;
using System.Collections;

public class TransitionSceneController : MonoBehaviour {
	
	public PackedSprite LoadingText;
	public PackedSprite SplashImageIphone;
	
	
	// Use this for initialization
	void Start () {
		if(Screen.width == 1136 && Screen.height == 640){
			SplashImageIphone.SetSize(360f,200f);
		}else if(Screen.width == 1280 && Screen.height == 720){
			SplashImageIphone.SetSize(360f,200f);
		}else if(Screen.width == 960 && Screen.height == 540){
			SplashImageIphone.SetSize(360f,200f);
		}else if(Screen.width == 800 && Screen.height == 480){
			SplashImageIphone.SetSize(333f,200f);
		}else if(Screen.width == 854 && Screen.height == 480){
			SplashImageIphone.SetSize(360f,200f);
		}
		
		LoadingText.Hide(true);
		
		// Started by name, so this string must match the coroutine method's name.
		StartCoroutine("DisplaySplash");
	}
	
	IEnumerator DisplaySplash() {
        // suspend execution for 0.5 seconds
        yield return new WaitForSeconds(.5f);
		
		 LoadingText.Hide(false);
		
		yield return new WaitForSeconds(.5f);
		
		SceneNavigationEventArgs eventArgs = new SceneNavigationEventArgs();
		eventArgs.DismissedScene = Scene.TransitionScene;
		
		OnSceneDismissed(eventArgs);
    }
	
	public event SceneDismissedEventHandler SceneDismissed;
	
	void OnSceneDismissed(SceneNavigationEventArgs eventArgs)
	{
		// With no subscriber, the dismissal is dropped silently.
		if(SceneDismissed!=null)
		{
			SceneDismissed(this,eventArgs);
		}
	}
}
