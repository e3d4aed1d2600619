// Stands in for Sfs2X.Entities.Data.ISFSArray of the SmartFoxServer 2X client: a typed list.
namespace Sfs2X.Entities.Data
{
	public interface ISFSArray
	{
		int Count { get; }
		int Size();
		bool IsNull(int index);
		object GetElementAt(int index);

		void AddNull();
		void AddInt(int val);
		void AddLong(long val);
		void AddFloat(float val);
		void AddDouble(double val);
		void AddBool(bool val);
		void AddUtfString(string val);
		void AddSFSObject(ISFSObject val);
		void AddSFSArray(ISFSArray val);

		int GetInt(int index);
		long GetLong(int index);
		float GetFloat(int index);
		double GetDouble(int index);
		bool GetBool(int index);
		string GetUtfString(int index);
		ISFSObject GetSFSObject(int index);
		ISFSArray GetSFSArray(int index);

		string ToJson();
	}
}
