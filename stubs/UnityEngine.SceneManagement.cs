// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a load happens at the end of the
// frame; every object not kept is destroyed, then the host's builder makes the named scene.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// [host] Makes the objects of the scene with the given name.
		public static Action<string> Builder;

		public static void LoadScene (string sceneName)
		{
			Engine.pendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			LoadScene (sceneName);
			return Engine.pendingLoad = new AsyncOperation ();
		}
	}
}
