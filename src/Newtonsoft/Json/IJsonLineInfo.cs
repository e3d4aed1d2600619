/*
 * A contract for objects that report a line number and position, with HasLineInfo telling whether
 * these are available.
 */
namespace Newtonsoft.Json
{
	public interface IJsonLineInfo
	{
		bool HasLineInfo();

		int LineNumber { get; }

		int LinePosition { get; }
	}
}
