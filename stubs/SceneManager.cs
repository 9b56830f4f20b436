// Stand-in for the Unity engine's scene loading: a load is handed to the start program, which makes
// the scene after the current frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The scenes of the build, by build index; set by the start program.
		/// </summary>
		public static string[] scenesInBuild = new string[0];

		/// <summary>
		/// The scene asked for and not loaded yet, or null.
		/// </summary>
		public static string pending;

		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			pending = scenesInBuild[sceneBuildIndex];
		}
	}
}
