// Stand-in for the game engine's scene loading (UnityEngine.SceneManagement): the scene loads at
// the end of the frame, through the builder the host registered for its name (StandIn.cs).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            StandIn.RequestScene(sceneName);
        }
    }
}
