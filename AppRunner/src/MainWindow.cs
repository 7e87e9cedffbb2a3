namespace AppRunner
{
	/// <summary>
	/// The window Launcher starts: the player's main form.
	/// </summary>
	public class MainWindow : MainForm
	{
	}
}
