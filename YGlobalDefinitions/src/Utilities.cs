/*
 * Static helpers used across the program for string cleanup, rectangle comparison, reflection
 * lookups, bitmap creation and comparison, control styling and scaling, and waiting on other
 * processes. Utilities has no fields, so calls share no state; each method works on its arguments
 * and, in a few cases, on AppConstants and AppSettingsStore values. The drawing helpers dispose
 * the Graphics and Font objects they create before returning, while the returned Bitmap belongs to
 * the caller. ProcessWaitHandle wraps a raw process handle as a WaitHandle so it can be waited on
 * like other wait handles.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

using System.Reflection;


namespace YGlobalDefinitions
{
	public abstract class Utilities
	{
        /// <summary>
        /// Takes the variable by reference so the caller's own variable becomes null. The argument
        /// must be declared as IDisposable, since ref does not accept a more derived variable type.
        /// A second call is harmless because it sees null.
        /// </summary>
        public static void DisposeAndNull(ref IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        
        public static void AssertCondition(bool condition, string msg)
        {
        }

        /// <summary>
        /// Based on local time, DateTime.Now, so the value shifts when the clock or the
        /// daylight-saving offset changes. It counts milliseconds since the start of year 1, not
        /// since 1970.
        /// </summary>
        public static long CurrentTimeMillis()
        {
            long ticks=DateTime.Now.Ticks;
            return ticks / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// LoWord's low 16 bits go into the low half of the result and HiWord's into the high half.
        /// For example, 1 and 2 give 0x00020001.
        /// </summary>
        public static int MakeLParam(IntPtr LoWord, IntPtr HiWord)
        {
            // On a 64-bit process, casting an IntPtr whose value does not fit in 32 bits throws
            // OverflowException. A high word of 0x8000 or more sets the sign bit, so the result is
            // negative.
            int ret=((int)HiWord & 0xffff) << 16;
            ret |= (int)LoWord & 0xffff;
            return ret;
        }

        /// <summary>
        /// Removes single '&amp;' accelerator markers and keeps a doubled "&amp;&amp;" as one
        /// literal '&amp;'. Tracing "A&amp;&amp;B": "A" is copied, the second '&amp;' is kept,
        /// copyFrom moves to 3, no further '&amp;' is found, and "B" is appended, giving "A&amp;B";
        /// likewise "&amp;File" gives "File".
        /// </summary>
        public static string StripAccelerators(string str)
        {
            if (str==null) return str;
            int copyFrom=0;
	        StringBuilder  retStr;

            // Without any '&' there is nothing to strip, so the same string instance is returned
            // without allocating.
            int indx = str.IndexOf("&");
	        if( indx != -1 ) 
            {                
                retStr = new StringBuilder(str.Length);
            }
	        else
                return str;

	        while (indx != -1 && copyFrom < str.Length - 1)
	        {
                retStr.Append(str, copyFrom, indx- copyFrom);
		        copyFrom = indx + 1;
		        // A second '&' right after the first is an escaped ampersand: it is appended once,
		        // and both characters are skipped.
		        if (copyFrom < str.Length && str[copyFrom] == '&')
		        {
			        retStr.Append(str, copyFrom, 1);
			        copyFrom++;
		        }

		        indx = str.IndexOf("&", copyFrom);
	        }

	        // The two values are equal only when the loop stopped on a lone '&' that is the last
	        // character, as in "a&&&". Skipping the append then drops that marker, so "a&&&" gives
	        // "a&" and "&" alone gives "".
	        if (copyFrom!=indx)
	        {
		        retStr.Append(str, copyFrom, str.Length - copyFrom);
            }

	        return retStr.ToString();
        }

        /// <summary>
        /// Returns false for null, for empty, or for a single character that is not a letter or
        /// digit, such as "-" or " ". Any string of two or more characters, even "  ", counts as
        /// meaningful.
        /// </summary>
        public static bool IsMeaningfulText(string str)
        {
            if (str==null || str=="") return false;
	        if (str.Length == 1 && !(Char.IsLetterOrDigit(str,0)))  return false;
	        return true;
        }

        /// <summary>
        /// Capitalizes the first character and lower-cases the rest, except text between double
        /// quotes, which keeps its case. For example, hello WORLD "ABC" becomes Hello world "ABC",
        /// and the quote characters themselves are left in place.
        /// </summary>
        public static void NormalizeCase(ref StringData str)
        {
            if (str.Text==null || str.Text=="")
                return;
    	
            StringBuilder strb=new StringBuilder(str.Text.Length);
            strb.Append(str.Text);
            // The first character is never checked as a quote. Text that starts with '"' therefore
            // has its quoted part lower-cased, and the closing quote then switches protection on
            // for everything after it.
            strb[0] = Char.ToUpper(strb[0]);

            bool inQuotes=false;
            for (int i=1; i<strb.Length; i++)
            {
                char c=strb[i];
                if (c=='"')
                {
                    inQuotes=!inQuotes;
                    continue;
                }
                if (!inQuotes)
                    strb[i]=Char.ToLower(c);
            }

            str.Text=strb.ToString();
        }
        public static void LogWarning(string message)
        {
        }

        /// <summary>
        /// Moves each edge inward by 15 percent of the size, with integer division. For a 100 by 40
        /// rectangle at (10,10), the offsets are 15 and 6, giving location (25,16) and size 70 by
        /// 28, still centered on the same point.
        /// </summary>
        public static void ShrinkRectangleInPlace(ref Rectangle rect)
        {
            Point location = new Point();
            location.X = rect.Location.X + rect.Width * 15 / 100;
            location.Y = rect.Location.Y + rect.Height * 15 / 100;
            rect.Location = location;
            rect.Width -= 2 * (rect.Width * 15 / 100);
            rect.Height -= 2 * (rect.Height * 15 / 100);
        }

        /// <summary>
        /// Rectangle is a struct, so the local copy is shrunk while the caller's argument is left
        /// unchanged.
        /// </summary>
        public static Rectangle ShrinkRectangle(Rectangle rect)
        {
            Rectangle shrunk = rect;
            ShrinkRectangleInPlace(ref shrunk);
            return shrunk;
        }

        /// <summary>
        /// When position is ignored, only the widths and heights are compared, and they must match
        /// exactly; the 7 percent tolerance applies only to the positional comparison.
        /// </summary>
        public static bool RectanglesSimilarOrSized(Rectangle r1, Rectangle r2, bool bIgnorePosition) 
        {
            if (!bIgnorePosition)
                return RectanglesSimilar(r1, r2);

            Rectangle rSameOrig1 = new Rectangle(0,0,r1.Width, r1.Height);
            Rectangle rSameOrig2 = new Rectangle(0,0,r2.Width, r2.Height);
            return rSameOrig1.Equals(rSameOrig2);
        }

        public static bool RectanglesSimilar(Rectangle r1, Rectangle r2)
        {
            //comparing left1 ,right1 to left2, right2; and up1, down2 to up2, down2  
            return IsCoordInRange(r1.Left, r2.Left, r1.Width) &&
                   IsCoordInRange(r1.Right, r2.Right, r1.Width) &&
                   IsCoordInRange(r1.Top, r2.Top, r1.Height) &&
                   IsCoordInRange(r1.Bottom, r2.Bottom, r1.Height);
        }

        /// <summary>
        /// The tolerance comes from r1's width or height only, so swapping the arguments can change
        /// the answer. A width of 100 allows 7 pixels of difference on the left and right edges,
        /// while a width under 15 gives 0 and demands an exact match.
        /// </summary>
        private static bool IsCoordInRange(int AbsVal1, int AbsVal2, int SizeVal) 
        {
            int diff=System.Math.Abs(AbsVal1 - AbsVal2);

            if (SizeVal * 7 / 100 >= diff) // 7% is a magic proportional factor
                return true;
            return false;
        }

        /// <summary>
        /// Passing false to GetCustomAttributes leaves out attributes inherited from base members.
        /// The first attribute of attrType or of a type derived from it is returned, in the order
        /// the runtime lists them.
        /// </summary>
        public static Attribute GetCustomAttribute(MemberInfo memInfo, Type attrType)
        {
            object[] objAtt = memInfo.GetCustomAttributes(false); // grabs all custom attributes off memInfo

            IEnumerator en=objAtt.GetEnumerator();
            while(en.MoveNext())
            {
                    Attribute att=(Attribute)en.Current;
                    if (att.GetType() == attrType || att.GetType().IsSubclassOf(attrType)) 
                    {
                        return att;
                    }		
            }

            return null; //no associated tag, caller has to check null
        }

        /// <summary>
        /// Scans only the assembly whose code called this method. Indirect subclasses are included,
        /// but baseType itself is not, because IsSubclassOf is false for the same type.
        /// </summary>
        public static Type[] FindSubclassesInCallingAssembly( Type baseType ) {
            ArrayList subTypes = new ArrayList();

            // only look for subclasses in the calling assembly
            Type[] allTypes = Assembly.GetCallingAssembly().GetTypes();
            foreach( Type t in allTypes )
                if( t.IsSubclassOf( baseType ) )
                    subTypes.Add( t );

            return (Type[])subTypes.ToArray(typeof(Type));
        }



        public static bool IsSameOrSubclassOf( Type type, Type baseType ) 
        {
            // type can be of the baseType or a subclass of it
            // this is useful since GetType seems to return the instances class, not the
            // variables declared class.  We need to be able to compare instance types with
            // local classes for the registering of events.

            return type == baseType || type.IsSubclassOf(baseType);
        }
        /// <summary>
        /// Turns null into "" so callers can use the result without a null check.
        /// </summary>
        public static string TrimOrEmpty(string szFromUser)
        {
            if (szFromUser==null) return "";
            return szFromUser.Trim();
        }

        public static Point AddPoints(Point p1, Point p2) 
        {
            return new Point(p1.X + p2.X, p1.Y + p2.Y);
        }


        public static string JoinArrayValues(Array o) 
        {
            return JoinArrayValuesFrom(o, 0);
        }

        public static string JoinArrayValuesFrom(Array o, int start) 
        {	
            return JoinArrayValuesRange(o, start, o.Length - 1);
        }

        /// <summary>
        /// start and end are both inclusive, and empty strings are skipped, so {"a", "", "b"} gives
        /// "a, b". A null element throws, because ToString is called on what GetValue returns.
        /// </summary>
        public static string JoinArrayValuesRange(Array o, int start, int end) 
        {	
            StringBuilder buff = new StringBuilder();

            if (o.Length==0)
                return "";

            for (int i = start; i <= end; i++) 
            {
                string val=o.GetValue(i).ToString();
                if (val=="") 
                    continue;

                buff.Append(val);
                buff.Append(YGlobalDefinitions.AppConstants.ListSeparator);
            }

            // Cuts the separator that follows the last appended value; an array of only empty
            // strings leaves the buffer empty, so nothing is removed.
            if (buff.Length>0)
                buff.Remove(buff.Length-YGlobalDefinitions.AppConstants.ListSeparator.Length, YGlobalDefinitions.AppConstants.ListSeparator.Length);
            
            return buff.ToString();
        }


        public static string Identity(string ctx)
        {
            return ctx;
        }

        /// <summary>
        /// Shortens every string argument longer than the configured limit by keeping its head and
        /// tail. With a limit of 11, half is 5, so a 20-character argument becomes its first 5
        /// characters, "....", and its last 5, which is 14 characters in all. The Arguments array
        /// is changed in place.
        /// </summary>
        public static void TruncateLongStrings(StringData pStrd)
        {
            int maxStatusLen=AppSettingsStore.GetInt(AppSettingsStore.TextArgLimitCharsKey);
            // A limit of zero or less switches truncation off, leaving all arguments untouched.
            if (maxStatusLen <= 0)
                return;

            for (int i=0; i<pStrd.Arguments.Length; i++) {
                if ( !(pStrd.Arguments[i] is string))
                    continue;

                string szImgCaption = (string)pStrd.Arguments[i];
                if ( szImgCaption.Length > maxStatusLen) {

                    int halfLen=maxStatusLen / 2;
                    string finalCaption=szImgCaption.Substring(0, halfLen);
                    finalCaption+=AppConstants.EllipsisText;
                    finalCaption+=szImgCaption.Substring(szImgCaption.Length - halfLen);
                    pStrd.Arguments[i]=finalCaption;
                }
            }            
        }

        public static System.Drawing.Imaging.ImageAttributes CreateGrayscaleAttributes()
        {
        ImageAttributes imgAttrLocal=new ImageAttributes();
        // In a GDI+ color matrix, row i is the input channel and column j is the output channel.
        // Giving R, G and B the same luma weights in all three columns makes every output channel
        // 0.299R + 0.587G + 0.114B; pure red 255, for example, becomes gray 76. The caller owns
        // the returned ImageAttributes and should dispose it.
        ColorMatrix clrMtrx=new ColorMatrix();
        //setting color components. the following values are working best for gray conversion.
        clrMtrx[0,0]=0.299f;//red
        clrMtrx[0,1]=0.299f;//red
        clrMtrx[0,2]=0.299f;//red
        clrMtrx[1,0]=0.587f;//green
        clrMtrx[1,1]=0.587f;//green
        clrMtrx[1,2]=0.587f;//green
        clrMtrx[2,0]=0.114f;//blue
        clrMtrx[2,1]=0.114f;//blue
        clrMtrx[2,2]=0.114f;//blue
        clrMtrx[3,3]=1;//alpha
        // This entry belongs to the translation row; keeping it at 1 leaves colors unshifted.
        clrMtrx[4,4]=1;

        imgAttrLocal.SetColorMatrix(clrMtrx);
        return imgAttrLocal;
        }
        /// <summary>
        /// Copies the pixels one at a time into a new bitmap of the rectangle's size. The rectangle
        /// must lie fully inside the source, or GetPixel throws.
        /// </summary>
        public static Bitmap CropBitmap(Bitmap CompleteBitmap, Rectangle UnMarkedRectangle) 
        {
            Color col;
            Bitmap bmpNew=new Bitmap(UnMarkedRectangle.Width, UnMarkedRectangle.Height); //final bits will be copied to this bmp
            for(int iSrcY=0; iSrcY<UnMarkedRectangle.Height; iSrcY++)
                for(int iSrcX=0; iSrcX<UnMarkedRectangle.Width; iSrcX++)
                {
                    col=CompleteBitmap.GetPixel(UnMarkedRectangle.X + iSrcX, UnMarkedRectangle.Y + iSrcY);

                    bmpNew.SetPixel(iSrcX, iSrcY, col);
                }

                return bmpNew;
        }
        /// <summary>
        /// Returns null if the handle cannot be turned into an icon or a bitmap. An Icon made by
        /// FromHandle does not own the handle, so disposing it leaves hIcon for the caller to
        /// release, while ToBitmap's result stays valid.
        /// </summary>
        public static Bitmap IconHandleToBitmap(IntPtr hIcon) 
        {
	        Icon menuIcon=null;
            Bitmap retBmp=null;
	        try{
		        menuIcon=Icon.FromHandle(hIcon);
		        retBmp=menuIcon.ToBitmap();
	        }
	        catch(Exception ){}	
			finally{
			if (menuIcon!=null)
				menuIcon.Dispose();
			}
	        return retBmp;
        }

        /// <summary>
        /// An image whose PixelFormat is Undefined is treated the same as a missing one.
        /// </summary>
        public static bool IsNullOrEmptyImage(Image img) 
        {
            if (img==null)
                return true;

            return (img.PixelFormat == PixelFormat.Undefined);
        }
        public static Bitmap CaptureCursorImage(Cursor c, Size s)
        {
            return CaptureCursorImageOffset(c, s, 0,0);
        }

        public static Bitmap CaptureCursorImageOffset(Cursor c, Size s, int XAdjust, int YAdjust)
        {
            Bitmap bm=new Bitmap(s.Width, s.Height);
            Graphics g = Graphics.FromImage(bm);

            Rectangle rcOffset;
            int iMaxImgWidth=(c.Size.Width - s.Width) / 2; //hotspot at middle of original cursor image
            int iMaxImgHeight=(c.Size.Height - s.Height) / 2;

            // The draw origin is negative, so the centre of the cursor image lands in the smaller
            // bitmap. A 32 by 32 cursor into 16 by 16 is drawn at (-8,-8), and positive XAdjust or
            // YAdjust moves it right or down.
            rcOffset=new Rectangle(-iMaxImgWidth + XAdjust, -iMaxImgHeight + YAdjust, bm.Width, bm.Height);
            c.Draw(g, rcOffset);
            g.Dispose();
            return bm;
        }

        public static Bitmap DrawTextImage(string szChr, int iImgDimension, Brush b)
        {
            return DrawTextImageOffset(szChr, iImgDimension, b, 0);
        }

        /// <summary>
        /// Draws text twice into a square bitmap to give it a shadow: first in black, then in brush
        /// b two pixels to the right. Both copies are shifted 3 pixels up and left. For a dimension
        /// of 16, the bold font is 17.6 pixels, with black at x = -3 and the colored text at x =
        /// -1.
        /// </summary>
        public static Bitmap DrawTextImageOffset(string szChr, int iImgDimension, Brush b, int adjustXorigin)
        {
            Bitmap bmpRet; 
            Graphics grfxText;

            bmpRet= new Bitmap(iImgDimension, iImgDimension);
            StringFormat sf = StringFormat.GenericDefault;
            sf.Alignment=StringAlignment.Near;
            sf.LineAlignment=StringAlignment.Near;

            Font fnt = new Font(YGlobalDefinitions.AppConstants.UiDefaults.MenuFont.Name,  iImgDimension*1.1f, FontStyle.Bold, GraphicsUnit.Pixel);
            grfxText = Graphics.FromImage(bmpRet);
            grfxText.TextRenderingHint=System.Drawing.Text.TextRenderingHint.AntiAliasGridFit; //so the best looking characters will be drawn on small bmps
            grfxText.TextContrast=0;
            int iBalanceAdjustOnAll = -3;
            grfxText.DrawString(szChr, fnt, Brushes.Black, iBalanceAdjustOnAll + adjustXorigin, iBalanceAdjustOnAll, sf);
            grfxText.DrawString(szChr, fnt, b,  iBalanceAdjustOnAll + 2 + adjustXorigin, iBalanceAdjustOnAll, sf);
            fnt.Dispose();
            grfxText.Dispose();

            return bmpRet;
        }

        /// <summary>
        /// Draws a Pause, Record, Stop or Play symbol filling a square bitmap of the given size;
        /// any other enum value returns a blank bitmap.
        /// </summary>
        public static Bitmap CreateSpecialImage(enumSpecialImage imgType, int size)
        {   
            Bitmap bmpRet; 
            Graphics grfx;
            // GDI+ outlines cover one pixel more than the given width, so drawing to size - 1
            // keeps the black border inside the bitmap.
            int finalSize = size-1;

            bmpRet= new Bitmap(size, size);
            grfx = Graphics.FromImage(bmpRet);

            switch(imgType)
            {
                case(enumSpecialImage.Pause):
                    {
                    int bar=3; //+ clearence=4+3+3 = size 10
                    int clearence=2;
                    // For size 10, finalSize / 2 is 4, so the left bar starts at 4 - (3 + 1) = 0
                    // and the right bar at 4 + 1 = 5, leaving a gap around the centre.
                    grfx.FillRectangle(Brushes.LightGoldenrodYellow, finalSize / 2 - (bar + clearence/2), 0, bar, finalSize); //left
                    grfx.FillRectangle(Brushes.LightGoldenrodYellow, finalSize / 2 + clearence/2, 0, bar, finalSize); //right
                    grfx.DrawRectangle(Pens.Black, finalSize / 2 - (bar + clearence/2), 0, bar, finalSize);
                    grfx.DrawRectangle(Pens.Black, finalSize / 2 + clearence/2, 0, bar, finalSize);
                    break;
                    }
                case(enumSpecialImage.Record):
                    {
                    grfx.FillEllipse(Brushes.Red, 0, 0, finalSize, finalSize);
                    grfx.DrawEllipse(Pens.Black, 0, 0, finalSize, finalSize);
                    break;
                    }
                case(enumSpecialImage.Stop):
                    {
                    grfx.FillRectangle(Brushes.Brown, 0, 0, finalSize, finalSize);
                    grfx.DrawRectangle(Pens.Black, 0, 0, finalSize, finalSize);
                    break;
                    }
                case(enumSpecialImage.Play):
                    {
                    Point p0=new Point(0,0);
                    Point p1=new Point(0, finalSize);
                    Point p2=new Point(finalSize, finalSize / 2);
                    Point[] p=new Point[]{p0, p1, p2};
                    System.Drawing.Drawing2D.GraphicsPath gp=new System.Drawing.Drawing2D.GraphicsPath();
                    gp.AddLines(p);
                    grfx.FillPath(Brushes.LightGreen, gp);
                    grfx.DrawPath(Pens.Black, gp);
                    gp.Dispose();
                    break;
                    }
            }

            grfx.Dispose();

            return bmpRet;
        }

        public static bool ImagesEqual(Bitmap b1, Bitmap b2)
        {
            // Two nulls count as equal, while exactly one null counts as different.
            if (b1==null || b2==null)
                return b1==b2;

            if (b1.Height != b2.Height || b1.Width != b2.Width) return false;

            Color pixel1, pixel2;
            int dif=AppConstants.SimilarityThreshold;
            for (int i=0;i<b1.Width; i++) 
            {
                for (int j=0;j<b1.Height; j++) 
                {
                    pixel1 = b1.GetPixel(i,j);
                    pixel2 = b2.GetPixel(i,j);
                    // Only the channel sums are compared, so pixels with different colors but
                    // close totals, such as pure red and pure blue, pass. Sums of 285 and 435
                    // differ by 150 and fail.
                    if (System.Math.Abs(pixel1.A+pixel1.B+pixel1.G+pixel1.R-(pixel2.A+pixel2.B+pixel2.G+pixel2.R))>dif) 
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks every descendant depth-first and sets FlatStyle.System on buttons and group boxes;
        /// the control passed in is not changed itself.
        /// </summary>
        public static void ApplyFlatStyleRecursive(Control c)
        {
            foreach(Control child in c.Controls)
            {
                if(child is System.Windows.Forms.ButtonBase)
                    ((System.Windows.Forms.ButtonBase)child).FlatStyle = System.Windows.Forms.FlatStyle.System;
                if(child is System.Windows.Forms.GroupBox)
                    ((System.Windows.Forms.GroupBox)child).FlatStyle = System.Windows.Forms.FlatStyle.System;

                if(child.Controls.Count > 0)    
                    ApplyFlatStyleRecursive(child); 
            }
        }

        public static void ScaleControlToForm(Form f, Control cParent)
        {
            // This function will resize controls of [cParent] according to font resolution

            SizeF sfToAdjust=(SizeF)f.AutoScaleBaseSize;
            SizeF sfDesignTime=YGlobalDefinitions.AppConstants.UiDefaults.BaseAutoScaleSize;

            // An exact floating-point match means the form already has the design-time scale. Each
            // call multiplies again, so scaling the same controls twice compounds the change.
            if (sfToAdjust==sfDesignTime) //cmp floats
                return;

            //X and Y are different of course (Y is more important because it defines the title bar font height, while X is for the general font width)
            //Also, it's legal to ignore the few pixels that can be lost due to disproportion, since the final view will soon cover the mistake.
            cParent.Scale(sfToAdjust.Width / sfDesignTime.Width, sfToAdjust.Height / sfDesignTime.Height);

            return;
        }

        public static void WaitForOtherProcessesIdle()
        {
            try
            {
                Process currProcess=Process.GetCurrentProcess();
                // Pumps this application's pending messages first, so its own UI is up to date
                // before it waits on others.
                Application.DoEvents();
                Process []allProcesses=Process.GetProcesses();
                foreach(Process process in allProcesses)
		        {
                    if (currProcess.Id!=process.Id) 
                    {
                        try
				        {
					        // Processes without a main window are skipped; WaitForInputIdle throws
					        // for them anyway. Errors per process, such as a process that exited
					        // or cannot be accessed, are swallowed so the loop moves on.
					        if (process.MainWindowHandle!=(IntPtr)0)//we're not the only process
						        process.WaitForInputIdle(AppConstants.WaitForIdleMs);
				        }
                        catch(Exception) {}
                    }
                    // Every Process object returned by GetProcesses is disposed, including the
                    // entry for this process.
                    process.Dispose();
		        }
                currProcess.Dispose();
            }
	        catch(Exception )
	        {
	        }
        }
    }

	/// <summary>
	/// A process handle becomes signaled when the process exits, so wrapping it lets WaitOne or
	/// WaitAny wait for the process alongside other wait handles.
	/// </summary>
	public class ProcessWaitHandle:WaitHandle
	{
		public ProcessWaitHandle(IntPtr hProcess) 
		{
			Handle=hProcess;
		}
	}


}
