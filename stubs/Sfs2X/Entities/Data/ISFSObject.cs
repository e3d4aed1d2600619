// Stands in for Sfs2X.Entities.Data.ISFSObject of the SmartFoxServer 2X client: a typed key-value object.
namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Only these value kinds; the client's interface also has others, such as GetDouble, GetShort
	/// and GetByte.
	/// </summary>
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		bool IsNull(string key);
		string[] GetKeys();

		void PutNull(string key);
		void PutInt(string key, int val);
		void PutLong(string key, long val);
		void PutFloat(string key, float val);
		void PutBool(string key, bool val);
		void PutUtfString(string key, string val);
		void PutSFSObject(string key, ISFSObject val);
		void PutSFSArray(string key, ISFSArray val);
		void PutIntArray(string key, int[] val);
		void PutLongArray(string key, long[] val);
		void PutFloatArray(string key, float[] val);
		void PutUtfStringArray(string key, string[] val);

		int GetInt(string key);
		long GetLong(string key);
		float GetFloat(string key);
		bool GetBool(string key);
		string GetUtfString(string key);
		ISFSObject GetSFSObject(string key);
		ISFSArray GetSFSArray(string key);
		int[] GetIntArray(string key);
		long[] GetLongArray(string key);
		float[] GetFloatArray(string key);
		string[] GetUtfStringArray(string key);

		string ToJson();
	}
}
