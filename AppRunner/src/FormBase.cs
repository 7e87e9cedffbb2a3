using System.Windows.Forms;

namespace AppRunner
{
	/// <summary>The base of the player's dialogs.</summary>
	public class FormBase : Form
	{
	}

	/// <summary>The base of the pages of the options dialog.</summary>
	public class OptionsControlBase : UserControl
	{
	}

	/// <summary>The main form's menu bar, which can be hidden while the player is a bar.</summary>
	public class AppMenuBar : MainMenu
	{
		private Form owner;

		/// <summary>whether the menu stands on its form; false takes it off.</summary>
		public bool MenuVisible
		{
			get { return GetForm() != null; }
			set
			{
				if (GetForm() != null)
					owner = GetForm();
				if (owner != null)
					owner.Menu = value ? this : null;
			}
		}
	}

	/// <summary>An item of the player's menus.</summary>
	public class AppMenuItem : MenuItem
	{
	}
}
