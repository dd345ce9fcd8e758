/*
 * Shows the splash screen sized for the running screen, then signals that it is done. Start picks
 * and sizes the splash sprite by exact screen resolution and hides the loading text. The
 * DisplaySplash coroutine shows that text after half a second and, 0.1 seconds later, raises
 * SceneDismissed once with DismissedScene set to SplashScene. Listeners must subscribe before that
 * moment or they miss the event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashSceneController : MonoBehaviour {
  public PackedSprite LoadingText;

  public event SceneDismissedEventHandler SceneDismissed;

  public GameObject SplashImageIphone;
  public GameObject SplashImageAndroid800;
  public GameObject SplashImageAndroid854;

  void Start() {
    // At 1136x640 the iPhone image is only resized; which images are active is left as set in the
    // scene.
    if(Screen.width==1136 && Screen.height==640) {
      PackedSprite homeImage = (PackedSprite) SplashImageIphone.GetComponent(typeof(PackedSprite));
      homeImage.SetSize(360,200);
    }

    else if(Screen.width==854 && Screen.height==480) {
      SplashImageIphone.SetActiveRecursively(false);
      SplashImageAndroid800.SetActiveRecursively(false);
      SplashImageAndroid854.SetActiveRecursively(true);
    }

    else if(Screen.width==800 && Screen.height==480) {
      SplashImageIphone.SetActiveRecursively(false);
      SplashImageAndroid854.SetActiveRecursively(false);
      SplashImageAndroid800.SetActiveRecursively(true);
    }

    else if(Screen.width==960 && Screen.height==540) {
      SplashImageAndroid800.SetActiveRecursively(false);
      SplashImageAndroid854.SetActiveRecursively(false);
      SplashImageIphone.SetActiveRecursively(true);
      PackedSprite homeImage = (PackedSprite) SplashImageIphone.GetComponent(typeof(PackedSprite));
      homeImage.SetSize(356,200);
    }

    else if(Screen.width==1280 && Screen.height==720) {
      SplashImageAndroid800.SetActiveRecursively(false);
      SplashImageAndroid854.SetActiveRecursively(false);
      SplashImageIphone.SetActiveRecursively(true);
      PackedSprite homeImage = (PackedSprite) SplashImageIphone.GetComponent(typeof(PackedSprite));
      homeImage.SetSize(356,200);
    }

    else{ //Androids are resized using Bottom Anchor option

      // Any other resolution shows the iPhone image at its authored size.
      SplashImageAndroid800.SetActiveRecursively(false);
      SplashImageAndroid854.SetActiveRecursively(false);
      SplashImageIphone.SetActiveRecursively(true);
    }

    LoadingText.Hide(true);

    // The coroutine is started by name, so this string must match the method name.
    StartCoroutine("DisplaySplash");
  }

  IEnumerator DisplaySplash() {
    yield return new WaitForSeconds(0.5f);
    LoadingText.Hide(false);

    yield return new WaitForSeconds(0.1f);

    SceneNavigationEventArgs eventArgs = new SceneNavigationEventArgs();
    eventArgs.DismissedScene = Scene.SplashScene;
    OnSceneDismissed(eventArgs);
  }

  protected void OnSceneDismissed(SceneNavigationEventArgs eventArgs) {
    if(SceneDismissed != null) {
      SceneDismissed(this, eventArgs);
    }
  }
}
