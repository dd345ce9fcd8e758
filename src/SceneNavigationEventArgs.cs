/*
 * Carries a navigation's target section and the dismissed and to-load scenes through an event;
 * each property holds its default until a sender sets it.
 */
using UnityEngine;

public class SceneNavigationEventArgs : System.EventArgs {
  private string _targetSection;

  private Scene _dismissedScene;
  private Scene _sceneToLoad;

  public SceneNavigationEventArgs() {
  }

  public string TargetSection {
    get{ return _targetSection; }
    set { _targetSection = value; }
  }

  public Scene DismissedScene {
    get{ return _dismissedScene; }
    set { _dismissedScene = value; }
  }

  public Scene SceneToLoad {
    get{ return _sceneToLoad; }
    set{ _sceneToLoad = value; }
  }
}
