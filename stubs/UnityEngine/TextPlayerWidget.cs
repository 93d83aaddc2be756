// Stand-in contract, not an engine API: how the text player (the host's input and screen, see TextPlayer.cs)
// reaches the UI kit's widgets. Components that show something or take input implement it.
namespace UnityEngine
{
	public interface ITextPlayerWidget
	{
		// what `show` prints for this component (label text, sprite name, input value), or null for nothing
		string Describe();

		// true when a click on its object does something
		bool Clickable { get; }

		void PlayerClick();

		void PlayerPress(bool pressed);

		void PlayerDrag(Vector2 delta);

		// true when it took the text (an input field)
		bool PlayerType(string text);
	}
}
