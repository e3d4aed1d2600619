// Stands in for the PoolManager asset's namespace PathologicalGames, which the scripts only import: one placeholder type so the namespace exists.
namespace PathologicalGames
{
	public static class Placeholder
	{
	}
}
