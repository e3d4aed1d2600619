// Stands in for Unity's UnityEngine.SceneManagement: a scene is built from the scripts' class of its name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string _name;

		public string name { get { return _name; } }
	}

	public static class SceneManager
	{
		// As in Unity, the scene changes at the start of the next frame.
		public static void LoadScene(string sceneName)
		{
			EngineLoop.QueueScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { _name = EngineLoop._sceneName };
		}
	}
}
