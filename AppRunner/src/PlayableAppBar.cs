/*
 * Plays the checked entries of a PlaylistBox in order. PlayCheckedItems prepares the shared
 * PlaybackState and a fresh PlaybackEngine. playSequence then walks the checked items and
 * dispatches each by type to DoItem, the pause dialog or RunCommand. A successful item is
 * unchecked, and a failed one stops the walk. Subclasses supply InitFlow and SetButtons, which are
 * empty here.
 */
namespace AppRunner
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using CComponents;
	using CPlayBack;
	using YSurgery;
    using YTranslator;
    using YGlobalDefinitions;
	
	public partial class PlayableAppBar : AppBarForm
	{
		private System.ComponentModel.Container components = null;
	
		public  PlayableAppBar()
		{
			tapMngr = new PlaybackEngine();
			
			components = null;
			InitializeComponent();
		}
		
		protected virtual void Stop()
		{
			if(tapMngr != null)
			{
				tapMngr.Dispose();
				
				tapMngr = null;
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
            this.Text = "PlayableAppBar";
		}
		
		#endregion
		
		#region GraphProcessorInit
		
		protected virtual void InitFlow() {}
		#endregion
		
		#region Buttons
		
		protected virtual void SetButtons() {}
		
		#endregion
		
		#region Play Operation
		protected void PlayCheckedItems(PlaylistBox validList)
		{
			if(validList.CheckedItems.Count <= 0)
			{
				return;
			}
			
			// The engine is stopped at the end only when playback was not initialized before this
			// call.
			bool bLeaveTapePlayerInitialized = PlaybackState.bInit;
			
			if (!PlaybackState.bInit)
			{
				InitFlow();
			}
			
			// InitFlow must set bInit; if it stays false, nothing is played.
			if (!PlaybackState.bInit) return;
					
			if (tapMngr != null)
				tapMngr.Dispose();
			tapMngr = new PlaybackEngine();
						
			PlaybackState.bRan = true;
            
            SetButtons();
						
			try
			{
				playSequence(validList);
			}
			finally
			{
				// Reset in finally so bRan clears even if an item throws.
				PlaybackState.bRan = false;
			}
			
			if (!bLeaveTapePlayerInitialized)
			{
				Stop();
			}
			
		}

		private void playSequence(PlaylistBox ListWithItems)
		{
			for(int i = 0; i < ListWithItems.Items.Count; i++)
			{
				if(ListWithItems.GetItemChecked(i))
				{
					bool bIndexRanSuccessfully    = true;

                    ActiveListItem activeItem     = ListWithItems.GetActiveItemAtIndex(i);
                    ListWithItems.SelectedIndex = i;

					switch(activeItem.ItemType)
					{
						case enumListItemType.ExecuteOp :
						{
							YOperation op = ListWithItems.GetActiveItemAtIndex(i).Operation;	
						
							// Null operations and those whose execution state is not 0 are skipped
							// but still count as successful.
							if(op != null && ListWithItems.GetItemExecutionState(i) == 0)
							{
								bIndexRanSuccessfully = DoItem(ListWithItems, i, op, true);
							}
							
							break;
						}
						case enumListItemType.PauseOp :
						{
							ShowPauseDlg(ListWithItems.Pause);
							break;
						}
						case enumListItemType.RunOp :
						{
							bIndexRanSuccessfully = RunCommand(activeItem.TypeData.RunData);
							break;
						}
					}
					
					// Clearing bInit during an item ends the walk without unchecking that item.
					if(!PlaybackState.bInit) return;
						
					if(!bIndexRanSuccessfully)
					{
						return;
					}
					
					// Example: items 0, 1 and 2 are checked and item 1 is aborted. Item 0 ends up
					// unchecked while items 1 and 2 stay checked, so the next call resumes at item
					// 1.
					ListWithItems.SetCheckedState(i, false);
				}
			}
		}
		
		private bool DoItem(PlaylistBox ListWithItems, int index, YOperation currentOp, bool tryEventsAgainIfFailure)
		{
			DialogResult dlgResult;

			try
			{
                ListWithItems.SetCurrentOp(index);

                if (tapMngr != null)
                {
                    tapMngr.PlayOperation(currentOp);
                }

			}
			catch(YStopException)
			{
				// A stop ends the item as failed with no message; exceptions other than these two
				// propagate to the caller.
				return false;
			}
			catch(YPlaybackException ep) 
			{
				// A control action failure on the first attempt is retried once without asking.
				// The retry passes false, so a second failure reaches the dialog.
				if(tryEventsAgainIfFailure && ep is YControlActionException) 
				{
					Globals.MessageBoxShow(false, "run op failed, trying again b4 giving msg to user");
					
					return DoItem(ListWithItems, index, currentOp, false);
				}
				
				// Retry, the default button, tries again without the silent retry. Ignore reports
				// success so the walk continues, and Abort reports failure and stops it.
				dlgResult = ShowMessage(ep.Message, "Error Playing", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				
				switch(dlgResult)
				{
					case DialogResult.Retry:
					{
						return DoItem(ListWithItems, index, currentOp, false);
					}
					case DialogResult.Ignore: 
					{
						return true;
					}
					case DialogResult.Abort:
					{
						return false;
					}
				}
			}
			
			return true;
		}
		
		private void ShowPauseDlg(PauseItemData pause)
		{
			PauseDialog p = new PauseDialog(pause);
			
			ShowChildDialog(p);
			
			// The dialog is disposed once ShowChildDialog returns.
			p.Dispose();
		}
		
		private bool RunCommand(ItemRunData runData)
		{
			DialogResult dlgResult;

			try
			{
				ProgramRunner.Launch(runData);
			}
			catch(Exception e)
			{
				// Abort is the default here. Each Retry launches again and asks again on failure,
				// with no limit on attempts.
				dlgResult = ShowMessage("Error running program, details: \n" + e.Message, "Error Playing", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				
				switch(dlgResult)
				{
					case DialogResult.Retry:
					{
						return RunCommand(runData);
					}
					case DialogResult.Ignore: 
					{
						return true;
					}
					case DialogResult.Abort:
					{
						return false;
					}
				}
			}
			
			return true;
		}
		
		protected void SetSpeed(int nPercentage)
		{
			// SpeedPercent is static, so it applies to every PlaybackEngine, including ones
			// created later.
			PlaybackEngine.SpeedPercent = nPercentage;
		}
		#endregion
	}
}
