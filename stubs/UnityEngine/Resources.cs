// Stands in for Unity's Resources folder: prefabs built from the scripts' classes, blank fonts and textures.
namespace UnityEngine
{
	public static class Resources
	{
		// "Prefabs/.../X" gives a prefab carrying the class X (a plain object where there is none).
		public static Object Load(string path)
		{
			return EngineLoop.Load(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return EngineLoop.Load(path) as T;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return EngineLoop.FindObjectsOfTypeAll<T>();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			EngineLoop.Unload(assetToUnload);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
