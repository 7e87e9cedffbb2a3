using System;

namespace YGlobalDefinitions
{
	/// <summary>
	/// base class of all exceptions of the recorder and player.
	/// An exception may carry a custom message, a wrapped true exception
	/// or a Win32 error code, all of which are reported by ToString().
	/// </summary>
	public abstract class YBaseException : Exception
	{
		/// <summary>
		/// Flags for FormatMessage: take the text from the system message table and have the system
		/// allocate the output buffer, whose address is written into the buffer argument.
		/// </summary>
		private const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x100;
		private const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x1000;

		#region "props"
		/// <summary>
		/// exception message, identical to all derived exceptions i.e what is returned
		/// by the member 'Message' will return true message only when overriden.
		/// </summary>
		public override string Message
		{
			// Every derived exception that does not override this reports this same text, and the
			// custom text passed to the string constructor never shows here, only in ToString.
			get	{return "Unknown error.";}
		}
		#endregion // props

		#region "vars"
		/// <summary>
		/// string of the custom message, see the constructors
		/// </summary>
		private string sCustomMsg = null;
		/// <summary>
		/// the true exception, linked to this when thrown.
		/// </summary>
		private Exception TrueException = null;
		/// <summary>
		/// Windows error code, if the exception is derived from a windows API function.
		/// </summary>
		private uint lastError = 0;
		#endregion // "vars"
	
		#region "constructor"
		/// <summary>
		/// constructor, all derived exceptions pass
		/// literal false exception message to the constructor.
		/// </summary>
		public YBaseException()
		{
			// ReportError is virtual and runs from the base constructor, so an override runs
			// before the derived constructor body and must not depend on fields that body sets.
			ReportError();
		}

		/// <summary>
		/// new exception derived only from this class, you can define
		/// your own exception message this way.
		/// </summary>
		/// <param name="text">the string containing the exception message</param>
		public YBaseException(string text)
		{
			sCustomMsg = text;
			// The custom text is stored before ReportError runs, so an override can already read
			// it here.
			ReportError();
		}

		/// <summary>
		/// this constructor is for controled-wrapped exceptions, which contain the true
		/// exception that occured while running this control.
		/// </summary>
		/// <param name="TrueException">true exception which occured inside this control.</param>
		public YBaseException(Exception TrueException)
		{
			this.TrueException = TrueException;
			// The wrapped exception is kept in a private field and reported only by ToString; it
			// is not passed on as InnerException.
			ReportError();
		}
		/// <summary>
		/// this constructor is useful when an exception is caused by a win-32 API call, 
		/// use Marshal.GetLastWin32Error() to pass the Win32 error code to this constructor.
		/// </summary>
		/// <param name="Win32Error">error code returned by Marshal.GetLastWin32Error()</param>
		public YBaseException(uint Win32Error)
		{
			this.lastError = Win32Error;
			// Zero is treated as "no Win32 error" by ToString, so passing 0 produces the same
			// report as the parameterless constructor.
			ReportError();
		}
		#endregion // "Constructor"

		/// <summary>
		/// this function is called whenever an exception is created.
		/// <remarks>This method does nothing, it serves just as a place-holder 
		/// for derivatives</remarks>
		/// </summary>
		protected virtual void ReportError()
		{
		}

		// translates a Win32 error code into an error message.
		[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint="FormatMessageW", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall)]
		
		private static extern uint FormatMessage(uint dwFlags, System.IntPtr lpSource, uint dwMessageId, uint dwLanguageId, System.IntPtr StringBufferPointer, uint nSize, System.IntPtr Args);
		
		/// <summary>
		/// will return the full exceptions tracker in text format.
		/// </summary>
		/// <returns>custom-message (if any) + ToString of 'inherited' exception + true exception (if any) + Win32 error (if any) + stack trace (if not thrown)</returns>
		public override string ToString()
		{
			// Each part is built separately and may be empty; only the custom message part can
			// stay null, and string concatenation treats null as empty.
			string sTrueException;
			// This local shadows the field of the same name; the field is read through
			// this.sCustomMsg.
			string sCustomMsg = null;
			string sStack;
			string sLastError;

			if (this.sCustomMsg != null)
			{
				sCustomMsg = "Error text: " + this.sCustomMsg + Environment.NewLine;
			}

			if (TrueException == null)
			{
				sTrueException = "";
			}
			else
			{
				sTrueException = Environment.NewLine + "True Exception: " 
					+ Environment.NewLine + TrueException.ToString();
			}

			if (lastError == 0)
			{
				sLastError = "";
			}
			else
			{
				// With FORMAT_MESSAGE_ALLOCATE_BUFFER, the buffer argument receives the address of
				// a system-allocated string instead of the string itself, so ptrbuf only needs
				// room for one pointer.
				uint flags = FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_ALLOCATE_BUFFER;
				System.IntPtr ptrbuf = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)));
				uint length;
				System.IntPtr winmem;
				char[] chrAErrBuf;

				// The message id is the stored Win32 code, language 0 lets the system pick the
				// language, and the return value is the character count without the terminating
				// null.
				length = FormatMessage(flags, System.IntPtr.Zero, this.lastError, 0, ptrbuf, 0, System.IntPtr.Zero);
				// A failed lookup (0) writes no address into ptrbuf; the report then gives the code.
				if (length == 0)
				{
					sLastError = this.lastError.ToString();
				}
				else
				{
					// The system writes the address of the allocated text into ptrbuf; reading it back
					// gives the address to copy from and to free afterwards.
					winmem = System.Runtime.InteropServices.Marshal.ReadIntPtr(ptrbuf);
					// The copy leaves out the terminating null character written by the system.
					chrAErrBuf = new char[length];
					// This will copy the error message from the native buffer pointed to
					// by winmem to chrAErrBuf. Winmem is then used to return the error 
					// string, and then the buffer is freed.
					System.Runtime.InteropServices.Marshal.Copy(winmem, chrAErrBuf, 0, chrAErrBuf.Length);
					sLastError = new string(chrAErrBuf);

					// The text buffer is freed only after it has been copied into the managed string,
					// and ptrbuf is freed last because it is allocated separately with AllocHGlobal.
					System.Runtime.InteropServices.Marshal.FreeHGlobal(winmem);
				}
				System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrbuf);
				sLastError = Environment.NewLine + "Win32 Error: " + sLastError + Environment.NewLine;
				
			}

			// StackTrace is non-null only once the exception has been thrown, and then
			// base.ToString already includes it. An exception that was only created gets the
			// current call stack instead.
			if (StackTrace!=null)
			{
				sStack = "";
			}
			else
			{
				sStack = Environment.NewLine + "Stack trace: " 
					+ Environment.StackTrace + Environment.NewLine;
			}

			// Order of the report: custom text, the standard Exception text (type, Message,
			// stack), the wrapped exception, the Win32 text, then the call stack when the
			// exception was never thrown.
			return sCustomMsg
				+ base.ToString()
				+ sTrueException
				+ sLastError
				+ sStack;
		}

	} // class YBaseException

	/// <summary>
	/// general purpose exception, whose message may be given by the thrower.
	/// </summary>
	public class YGenericException : YBaseException
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="text">custom text which override the default message</param>
		public YGenericException(string text) : base(text)
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		public YGenericException()
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="TrueException">true exception which occured</param>
		public YGenericException(Exception TrueException) : base(TrueException)
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="Win32Error">output of Marshal.GetLastWin32Error()</param>
		public YGenericException(uint Win32Error) : base(Win32Error)
		{
		}
	} // YGenericException

	#region "Control exceptions"

	/// <summary>
	/// base class of exceptions which are not reported when created.
	/// </summary>
	public abstract class YSilentException : YBaseException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YSilentException()
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="TrueException">true exception which occured</param>
		public YSilentException(Exception TrueException) : base(TrueException)
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="Win32Error">output of Marshal.GetLastWin32Error()</param>
		public YSilentException(uint Win32Error) : base(Win32Error)
		{
		}
		/// <summary>
		/// does nothing
		/// </summary>
		protected override void ReportError()
		{
		}
	} // YSilentException

	/// <summary>
	/// base class 'failure-limited' [abstract] exceptions
	/// </summary>
	public abstract class YFailureLimitedException : YBaseException
	{
		/// <summary>
		/// holds the number of exceptions of types deriving 
		/// from YFailureLimitedException created, compared against
		/// MaxFailuresAllowed unless it is -1 i.e unlimited failures
		/// </summary>
		private static int iFailures = 0;
		/// <summary>
		/// number of failures-tolerance decided for various error types. 
		/// Once this number is passed, the exception is thrown upon creation.
		/// <para>-1 means unlimited failures.</para>
		/// </summary>
		protected virtual int MaxFailuresAllowed
		{
			// The default of -1 means unlimited, so this exception type never throws itself on
			// creation.
			get	{return -1;}
		}
		/// <summary>
		/// constructor
		/// </summary>
		public YFailureLimitedException()
		{
			// Runs after the base constructor, so ReportError has already run by the time the
			// failure is counted.
			HandleException();
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="TrueException">true exception which occured</param>
		public YFailureLimitedException(System.Exception TrueException) : base(TrueException)
		{
			HandleException();
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="Win32Error">Marshal.GetLastWin32Error()</param>
		public YFailureLimitedException(uint Win32Error) : base(Win32Error)
		{
			HandleException();
		}

		/// <summary>
		/// counts the failure and throws this exception once the max failures
		/// limit is passed.
		/// </summary>
		private void HandleException()
		{
			// The counter is static and shared by every type derived from this class, so failures
			// of different types all add to one total, and it is never reset here.
			iFailures++;
			// -1 is the only value that disables the limit; 0 makes the very first creation throw.
			if (MaxFailuresAllowed > -1)
			{
				// The count is compared after incrementing. With a limit of 3, the first three
				// creations only count, and the fourth throws from its constructor.
				if (iFailures > MaxFailuresAllowed)
				{
					// Throwing from the constructor means a "new" expression for this type can
					// itself raise this exception once the limit is passed.
					throw this;
				}
			}
		}
	} // YFailureLimitedException

	/// <summary>
	/// The exception returned when Init of player fails.
	/// </summary>
	public class YInitializationException : YSilentException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YInitializationException(Exception TrueException) : base(TrueException)
		{
		}

		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Error in initialization";}
		}
	} // YInitializationException

	/// <summary>
	/// The exception returned when Stop of player fails.
	/// </summary>
	public class YStopException : YSilentException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YStopException(Exception TrueException) : base(TrueException)
		{
		}
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Error while stopping";}
		}
	} // YStopException

	/// <summary>
	/// occurs when a watch is attempted on a system process.
	/// </summary>
	public class YSystemWatchException : YSilentException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YSystemWatchException(uint Win32Error) : base(Win32Error)
		{
		}
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't install watch on system processes";}
		}
	} // YSystemWatchException

	/// <summary>
	/// occurs when retrieving window(s) information fails
	/// </summary>
	public class YWindowInfoException : YSilentException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YWindowInfoException()
		{
		}

		/// <summary>
		/// constructor - passwrap exception
		/// </summary>
		/// <param name="TrueException"></param>
		public YWindowInfoException(Exception TrueException) 
			: base(TrueException)
		{
		}

		/// <summary>
		/// constructor - to pass Win32 Error
		/// </summary>
		/// <param name="Win32Error">output of Marshal.GetLastWin32Error()</param>
		public YWindowInfoException(uint Win32Error)
			: base(Win32Error)
		{
		}
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Error retrieving window(s) information";}
		}
	} // YWindowInfoException

	/// <summary>
	/// occurs when the target process doesn't respond
	/// </summary>
	public class YProcessNotRespondingException : YSilentException
	{
		/// <summary>
		/// optional, if ProcessName is set, message contains process name
		/// </summary>
		private string sProcessName;

		/// <summary>
		/// constructor
		/// </summary>
		public YProcessNotRespondingException()
		{
		}
		
		/// <summary>
		/// constructor, sets process name which is not responding	
		/// </summary>
		/// <param name="PName"></param>
		public YProcessNotRespondingException(string PName)
		{
			// This calls the parameterless base constructor, so the name appears only in Message,
			// not as the custom text shown by ToString.
			sProcessName = PName;
		}

		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get
			{
				// A null or empty name both fall back to the generic text.
				if (sProcessName==null || sProcessName=="")
				{
					return "Target process doesn't respond !";
				}
				else
				{
					// The process name is inserted between quotes exactly as passed.
					return "Process \"" + sProcessName + "\" doesn't respond !";
				}
			}
		}
	} // YProcessNotRespondingException

	/// <summary>
	/// occurs when an item was invalid and had to be deleted
	/// </summary>
	public class YInvalidItemException : YSilentException
	{
		/// <summary>
		/// constructor - passwrap exception
		/// </summary>
		/// <param name="TrueException"></param>
		public YInvalidItemException(Exception TrueException) 
			: base(TrueException)
		{
		}
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Item was invalid and had to be deleted";}
		}
	} // YInvalidItemException

	#endregion // "Control exceptions"


	#region "System exceptions"

	/// <summary>
	/// general failure, optionally wrapping the true exception.
	/// </summary>
	public class YFailureException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YFailureException()
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		public YFailureException(Exception TrueException) 
			: base(TrueException)
		{
		}
	} // YFailureException

	/// <summary>
	/// failure without further information.
	/// </summary>
	public class YAbstractFailureException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YAbstractFailureException()
		{
		}
	} // YAbstractFailureException

	/// <summary>
	/// Thrown if an attempt is made to run twice.
	/// </summary>
	public class YAlreadyActiveException : YFailureLimitedException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't run twice (already active)";}
		}

	} // YAlreadyActiveException

	/// <summary>
	/// failure without further information.
	/// </summary>
	public class YGenericFailureException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YGenericFailureException()
		{
		}
	} // YGenericFailureException

	/// <summary>
	/// Thrown if communicating with the remote process fails (via Win32API).
	/// </summary>
	public class YRemoteCommunicationException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="Win32Error">output of Marshal.GetLastWin32Error()</param>
		public YRemoteCommunicationException(uint Win32Error) 
			: base(Win32Error)
		{
		}

		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Error communicating with remote process";}
		}
	} // YRemoteCommunicationException

	/// <summary>
	/// occurs when a file cannot be opened
	/// </summary>
	public class YFileOpenException : YFailureLimitedException
	{
		/// <summary>
		/// the current file 
		/// </summary>
		private string sFilename;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="filename"></param>
		public YFileOpenException(string filename)
		{
			// A null filename is accepted; Message then falls back to the generic text.
			sFilename = filename;
		}

		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get
			{
				if (sFilename != null)
				{
					return "Error opening " + sFilename;
				}
				else
				{
					return "Error opening file";
				}
			}
		}
	} // YFileOpenException

	/// <summary>
	/// failure without further information.
	/// </summary>
	public class YEmptyFailureException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YEmptyFailureException()
		{
		}
	} // YEmptyFailureException

	/// <summary>
	/// failure without further information.
	/// </summary>
	public class YDefaultFailureException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		public YDefaultFailureException()
		{
		}
	} // YDefaultFailureException

	#endregion // "System exceptions"

	#region "Playback Exceptions"

	/// <summary>
	/// base class of exceptions which occur while playing
	/// </summary>
	public class YPlaybackException : YFailureLimitedException
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="TrueException">true exception which occured</param>
		public YPlaybackException(System.Exception TrueException) : base(TrueException)
		{
		}
		/// <summary>
		/// constructor
		/// </summary>
		public YPlaybackException() : base()
		{
		}
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Error occured while playing.";}
		}
	} // YPlaybackException

	/// <summary>
	/// Thrown if an error occurs while adding a bitmap to an item
	/// </summary>
	public class YBitmapAddException : YFailureLimitedException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Error adding bitmap to item";}
		}
	} // YBitmapAddException

	#endregion // "Playback Exceptions"

	#region "Control action Exceptions"

	/// <summary>
	/// base class for exceptions which occur while acting on a control
	/// </summary>
	public class YControlActionException : YPlaybackException
	{
	} // YControlActionException

	/// <summary>
	/// The exception returned when the target window or control can't be found.
	/// </summary>
	public class YControlNotFoundException : YControlActionException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't find target window or control";}
		}
	} // YControlNotFoundException

	/// <summary>
	/// The exception returned when the target control is disabled.
	/// </summary>
	public class YControlDisabledException : YControlActionException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Window or control is disabled";}
		}
	} // YControlDisabledException

	/// <summary>
	/// The exception returned when keyboard input can't be set.
	/// </summary>
	public class YKeyboardInputException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't set keyboard input";}
		}
	} // YKeyboardInputException
	/// <summary>
	/// The exception returned when the mouse cursor can't be positioned
	/// </summary>
	public class YMousePositionException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't position mouse";}
		}
	} // YMousePositionException

	/// <summary>
	/// The exception returned when the menu or menu-item can't be found.
	/// </summary>
	public class YMenuNotFoundException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't find menu or menu-item";}
		}
	} // YMenuNotFoundException

	/// <summary>
	/// Thrown when a menu or menu-item is disabled at the time of playback,
	/// meaning actions cannot be made.
	/// </summary>
	public class YMenuDisabledException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Menu or menu-item is disabled";}
		}
	} // YMenuDisabledException

	/// <summary>
	/// The exception returned when the check box state can't be set
	/// </summary>
	public class YCheckBoxStateException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't set check-box state";}
		}
	} // YCheckBoxStateException

	/// <summary>
	/// The exception returned when item text can't be typed in the target 
	/// edit-box (EDIT control)
	/// </summary>
	public class YEditTypeException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't type text correctly in edit-box";}
		}
	} // YEditTypeException

	/// <summary>
	/// The exception returned when item text can't be typed in the target 
	/// combo-box
	/// </summary>
	public class YComboBoxTypeException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't type in target combo-box";}
		}
	} // YComboBoxTypeException

	/// <summary>
	/// The exception returned when an item can't be selected in a combo-box
	/// </summary>
	public class YComboBoxSelectException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't select item in combo-box";}
		}
	} // YComboBoxSelectException

	/// <summary>
	/// The exception returned when the selection can't be set in the target
	/// list
	/// </summary>
	public class YListSelectionException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't set selection in list";}
		}
	} // YListSelectionException

	/// <summary>
	/// The exception returned when item(s) can't be selected in the target 
	/// list-box or list-view
	/// </summary>
	public class YItemSelectionException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't select item(s)";}
		}
	} // YItemSelectionException

	/// <summary>
	/// The exception returned when the active tab page of the target
	/// tab-control can't be changed.
	/// </summary>
	public class YTabPageException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't set tab page";}
		}
	} // YTabPageException

	/// <summary>
	/// The exception returned when the tool-bar button can't be found.
	/// </summary>
	public class YToolButtonNotFoundException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't find tool-button";}
		}
	} // YToolButtonNotFoundException

	/// <summary>
	/// This exception is thrown if the tool-button to click is
	/// disabled.
	/// </summary>
	public class YToolButtonDisabledException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Tool-button is disabled";}
		}
	} // YToolButtonDisabledException

	/// <summary>
	/// The exception returned when the track-bar [slider] position
	/// can't be set.
	/// </summary>
	public class YSliderPositionException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't set slider position";}
		}
	} // YSliderPositionException

	/// <summary>
	/// The exception returned when the target tree-view item can't be
	/// selected
	/// </summary>
	public class YTreeItemSelectException : YPlaybackException
	{
		/// <summary>
		/// Message which describes the exception
		/// </summary>
		public override string Message
		{
			get	{return "Can't select tree item";}
		}
	} // YTreeItemSelectException

	#endregion // "Control action Exceptions"
} // YGlobalDefinitions
