// Stands in for Sfs2X.Entities.Data.ISFSArray of the SmartFoxServer 2X client: a typed list.
namespace Sfs2X.Entities.Data
{
	public interface ISFSArray
	{
		int Count { get; }
		int Size();

		void AddSFSObject(ISFSObject val);

		ISFSObject GetSFSObject(int index);
	}
}
