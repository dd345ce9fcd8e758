/// <summary>
/// Game scenes numbered by implicit increment, from SplashScene at 1 to GameScene at 4.
/// </summary>
public enum Scene
{
  	SplashScene = 1,
  	MenuScene,
  	TransitionScene,
  	GameScene
};
