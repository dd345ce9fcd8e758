static class GameScene
{
    public static void Build() { }
}
static class ToolScenes
{
    public static void BuildAnimationPreview() { }
    public static void BuildJointsPreview() { }
    public static void BuildFps() { }
}
