/// <summary>
/// Handler signature for scene-dismissed events whose payload is a SceneNavigationEventArgs.
/// </summary>
public delegate void SceneDismissedEventHandler(object sender, SceneNavigationEventArgs eventArgs);
