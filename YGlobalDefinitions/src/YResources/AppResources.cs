using System.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace YGlobalDefinitions.YResources
{
	/// <summary>
	/// holds common used resources, which are embedded
	/// in YGlobalDefinitions.dll
	/// </summary>
	public class AppResources
	{
		/// <summary>
		/// the icon of application, extracted from the library resources.
		/// </summary>
		static public Icon AppLargeIcon
		{
			get
			{
				// The resource name is resolved relative to the namespace of AppResources. Each
				// access creates a new Icon that the caller owns and should dispose.
				return new Icon(typeof(AppResources), "AppLargeIcon.ico");
			}
		}

		/// <summary>
		/// returns bitmap of the application icon.
		/// </summary>
		static public Bitmap AppLargeIconBitmap
		{
			get
			{
				// A temporary icon is created here and disposed right after the conversion,
				// because the bitmap returned by ToBitmap does not depend on it.
				Icon myicon = AppLargeIcon;
				Bitmap bm = myicon.ToBitmap();
				myicon.Dispose();
				return bm;
			}
		}

		/// <summary>
		/// an arrow cursor, extracted from library resources.
		/// </summary>
		static public Cursor ArrowCursor
		{
			get
			{
				// Each access loads a new Cursor, which the caller owns and should dispose.
				return new Cursor(typeof(AppResources), "ArrowCursor.cur");
			}
		}

		/// <summary>
		/// an arrow image pointing to the UP position [used for scrolling]
		/// </summary>
		static public Bitmap ArrowUpBitmap
		{
			get
			{
				return getTransparentBitmap("ArrowUp.bmp");
			}
		}

		/// <summary>
		/// an arrow image pointing to the DOWN position [used for scrolling]
		/// </summary>
		static public Bitmap ArrowDownBitmap
		{
			get
			{
				return getTransparentBitmap("ArrowDown.bmp");
			}
		}

		/// <summary>
		/// 'Run' image
		/// </summary>
		static public Bitmap RunBitmap
		{
			get
			{
				return getTransparentBitmap("Run.bmp");
			}
		}

		/// <summary>
		/// returns a bitmap whose white colors are transparent.
		/// </summary>
		/// <param name="filename">the file name should be something like ArrowDown.bmp</param>
		/// <returns></returns>
		static private Bitmap getTransparentBitmap(string filename)
		{
			// The bitmap is loaded from the resource of the same name in the namespace of
			// AppResources. A new one is created on every call, and the caller owns it.
			Bitmap bmp = new Bitmap(typeof(AppResources), filename);
			// Every pure white pixel becomes transparent, so white used inside the image itself
			// disappears too.
			bmp.MakeTransparent(Color.White);
			return bmp;
		}
	} // AppResources
} // YResources
