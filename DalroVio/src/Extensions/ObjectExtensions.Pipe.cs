namespace DalroVio.Extensions;

/// <summary>
/// Lets a call chain run an action on a value it already holds (e.g. <c>Application.Current?.Pipe(a => ...)</c>).
/// </summary>
public static class PipeExtensions
{
	/// <summary>
	/// Runs <paramref name="action" /> on <paramref name="current" /> and gives <paramref name="current" /> back.
	/// </summary>
	public static T Pipe<T>(this T current, Action<T> action) {
		action(current);
		return current;
	}
}
