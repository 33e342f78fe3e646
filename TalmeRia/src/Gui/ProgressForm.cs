using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using TalmeRia.Core;
using TalmeRia.Logs;
using TalmeRia.Settings;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Process display
	/// </summary>
	public class ProgressForm : Form, IProgress
	{
        #region Innner Class Containers

        //////////////////////////////
        //Class containers for the various animations the TalmeRia
        //progress harvester displays

        /// <summary>
        /// Container class for NotifyIcon animations
        /// </summary>
        private class AnimatedIcon
        {
            /// <summary>
            /// Creates a new animated icon
            /// </summary>
            /// <param name="frames">icons to animate</param>
            /// <param name="display">display NotifyIcon</param>
            /// <param name="fps">frames per second</param>
            public AnimatedIcon(Icon[] frames, NotifyIcon display, uint fps)
            {
                // The frames array must hold at least one icon. Frame indexes element 0 after
                // wrapping, so an empty array fails on the first tick.
                _frames = frames;
                _numFrames = frames.Length;

                if (_timer == null)
                {
                    // A zero rate would divide by zero below, so it falls back to one frame per
                    // second.
                    if (fps == 0)
                        fps = 1;

                    _timer = new System.Windows.Forms.Timer();

                    double frameTime = ((double)1) / fps;

                    // The interval is the frame time in milliseconds, truncated: 5 fps gives 200,
                    // 2 fps gives 500, 15 fps gives 66 (from 66.67). The Timer rejects an interval
                    // below 1, so fps must stay at 1000 or less.
                    _timer.Interval = (int)(frameTime * 1000);	//timer is measured via ms

                    _timer.Tick += new EventHandler(Tick);
                }

                _display = display;
            }

            /// <summary>
            /// Starts the animation
            /// </summary>
            public void Start()
            {
                // These counters are static, so every AnimatedIcon in the process adds to the same
                // totals.
                ++ProgressForm.starts;
                _timer.Start();
            }

            /// <summary>
            /// Stops the animation
            /// </summary>
            public void Stop()
            {
                ++ProgressForm.stops;
                _timer.Stop();
            }

            /// <summary>
            /// Implicit static cast for AnimatedIcon to Icon
            /// </summary>
            /// <param name="anicon">animatedIcon to get frame from</param>
            /// <returns></returns>
            public static implicit operator Icon(AnimatedIcon anicon)
            {
                return anicon.Frame;
            }

            /// <summary>
            /// Tick event that triggers the next animation frame
            /// </summary>
            /// <param name="sender">event sender</param>
            /// <param name="args">event args</param>
            public void Tick(object sender, EventArgs args)
            {
                // Disabling and re-enabling the timer around the update restarts the interval, so
                // the next frame is timed from the end of this one.
                _timer.Enabled = false;
                _display.Icon = Frame;		//make sure to keep image in sync
                // The index may reach _frames.Length here. Frame resets it to 0 on the next read,
                // so it never goes past the end.
                ++_curFrame;
                _timer.Enabled = true;
            }

            /// <summary>
            /// Gets the next animation frame
            /// </summary>
            public Icon Frame
            {
                get
                {
                    //wraparound if neccessary
                    if (_curFrame >= _frames.Length)
                        _curFrame = 0;

                    // Reading Frame, including through the implicit Icon conversion, can reset
                    // _curFrame as a side effect.
                    return _frames[_curFrame];
                }
            }

            private int			_numFrames;		//number of frames in animation
            private int			_curFrame;		//index of current frame
            private Icon[]		_frames;		//icons in animations
            private NotifyIcon	_display;		//display icon
            private System.Windows.Forms.Timer		_timer;			//animation timer
        }

        /// <summary>
        /// Internal class for holding image animation sequences to be displayed on TalmeRia
        /// </summary>
        private class Animation
        {
            private int			_numFrames;		//number of frames in animation
            private int			_curFrame;		//index of current frame
            private Image[]		_frames;		//pictureboxes in animation
            private Form		_form;			//form on which the picture boxes reside
            private PictureBox	_display;		//display picture box
            private Image		_original;		//original picture
            private System.Windows.Forms.Timer		_timer;			//animation timer

            /// <summary>
            /// Initializes an image animation
            /// </summary>
            /// <param name="frames">images in animation</param>
            /// <param name="display">display picture box</param>
            /// <param name="fps">number of frames per second</param>
            public Animation(Image[] frames, PictureBox display, uint fps, Form form)
            {
                _frames = frames;
                _numFrames = frames.Length;

                if (_timer == null)
                {
                    if (fps == 0)
                        fps = 1;

                    _timer = new System.Windows.Forms.Timer();

                    double frameTime = ((double)1) / fps;

                    _timer.Interval = (int)(frameTime * 1000);	//timer is measured via ms

                    _timer.Tick += new EventHandler(Tick);
                }

                _display	= display;
                // The picture box's image at construction is kept so Stop can put the still banner
                // back after the last frame shown.
                _original	= display.Image;
                _form		= form;
            }

            /// <summary>
            /// Starts the animation
            /// </summary>
            public void Start()
            {
                _timer.Start();
            }

            /// <summary>
            /// Stops the animation
            /// </summary>
            public void Stop()
            {
                _timer.Stop();
                // Stop always restores the original image, whichever frame was on screen when the
                // timer stopped.
                _display.Image = _original;
            }

            /// <summary>
            /// Implicit static cast for Animation to Image
            /// </summary>
            /// <param name="ani">animation to get frame from</param>
            /// <returns></returns>
            public static implicit operator Image(Animation ani)
            {
                return ani.Frame;
            }

            /// <summary>
            /// Tick event for animations, triggers the next frame in the animation
            /// </summary>
            /// <param name="sender">event sender</param>
            /// <param name="args">event args</param>
            public void Tick(Object sender, EventArgs args)
            {
                _timer.Enabled = false;
                _display.Image = Frame;		//sync to display
                ++_curFrame;
                _form.Invalidate();			//without invalidating form, picturebox wont repaint
                _timer.Enabled = true;
            }

            /// <summary>
            /// Gets the next animation frame
            /// </summary>
            public Image Frame
            {
                get
                {
                    //wraparound if necessary
                    if (_curFrame >= _frames.Length)
                        _curFrame = 0;

                    return _frames[_curFrame];
                }
            }
        }

        #endregion		//#region Innner Class Containers

        private delegate void _Done();
		private delegate void _Tell(string message, bool changeState);
        private delegate void _closingEvent(object sender, FormClosingEventArgs e);
		private delegate void _setLabel(string message);

		private System.Windows.Forms.Timer progressTimer;

		/// <summary>
		/// Only AnimatedIcon.Start and Stop increment these, on whatever thread calls them, and
		/// nothing here reads them back.
		/// </summary>
		public static int starts = 0;
		public static int stops  = 0;

		#region PrivateVariables

		string installDirectory;
        private int totalAvailable;
        private int totalDone;
        private string labelText = "";

		private delegate void setInt(int done);
        private setInt setAvailable;
        private setInt setDone;
        private _setLabel setLabel;
        private _Tell tell;

		private AnimatedIcon _downloadingAnicon;
		private AnimatedIcon _uploadingAnicon;
		private AnimatedIcon _waitingAnicon;
		private AnimatedIcon _currentAnicon;

		private Animation	_dsAnimation;

		private Icon defaultIcon;
		/// <summary>
		/// _done splits the form's life into running and finished. Cancel, closing and label
		/// updates all branch on it.
		/// </summary>
		private bool _done = false;

		private static NotifyIcon _notifyIcon;

		/// <summary>
		/// Used so just one dispose to the form can occur!
		/// </summary>
		private bool disposed = false;

		private AnimationState _animationState = AnimationState.Waiting;

		#endregion		//#region PrivateVariables

		/// <summary>
		/// Initializes form, because form is a singleton this is really only called at app start!
		/// </summary>
		public void Init()
		{
			//to prevent marshalling exceptions, check if we need to marshal the call first
			if (InvokeRequired)
			{
				// BeginInvoke returns at once, so from another thread the reset has not happened
				// yet when Init returns.
				BeginInvoke(new _Done(Init));
				return;
			}

			TotalProgress.Value = 0;
				
			_currentAnicon = _waitingAnicon;
			_currentAnicon.Start();
			_dsAnimation.Start();
			// Clearing both flags re-arms Done for the next job. Without this, a second Done would
			// return early and the form would stay in its finished state.
			_done = false;
			disposed = false;
			btnCancel.Text = "Cancel";
			btnCancel.Enabled = true;
			btnCancel.Visible = true;
			btnHide.Text = "Hide";
			progressTimer.Start();
		}

		/// <summary>
		/// Creates a new process display form
		/// </summary>
		public ProgressForm(NotifyIcon notifyIcon)
		{
			// Double buffering keeps the 15 fps banner from flickering as the form is invalidated
			// on every frame.
			SetStyle(ControlStyles.DoubleBuffer, true);

			InitializeComponent();

			//make white transparent
			((Bitmap)progressPicture.Image).MakeTransparent(Color.White);
			
			// 1/10th of a second
			this.progressTimer = new System.Windows.Forms.Timer();

			this.progressTimer.Interval = 100;

			this.progressTimer.Tick += new EventHandler(this.ProgressTimerTick);

			// The tray's icon is captured before any animation writes to it, so Done can put it
			// back.
			defaultIcon = TalmeRia.Core.Monitor.GetInstance().Icon;	//whatever the user had as default

			Icon[] ricon = new Icon[7];

			ResourceManager manager = new ResourceManager("TalmeRia.Properties.Resources", this.GetType().Assembly);

			// The resources are named r_1 through r_7, so the index is shifted by one.
			for (int i = 0; i < ricon.Length; ++i)
                ricon[i] = (Icon)manager.GetObject("r_" + (i + 1));

			_notifyIcon = notifyIcon;

			_downloadingAnicon = new AnimatedIcon(ricon, _notifyIcon, 5);

			Icon[] icon = new Icon[7];

			// The bound uses ricon.Length. That only matches because both arrays hold 7 entries,
			// so keep their sizes equal.
			for (int i = 0; i < ricon.Length; ++i)
                icon[i] = (Icon)manager.GetObject("_" + (i + 1));

			_uploadingAnicon = new AnimatedIcon(icon, _notifyIcon, 5);

			Icon[] wicon = new Icon[2];
            wicon[0] = (Icon)manager.GetObject("talmeriaRed");
            wicon[1] = (Icon)manager.GetObject("talmeriaGreen");

			_waitingAnicon = new AnimatedIcon(wicon, _notifyIcon, 2);

			//setup ds animation
			Image[] imageAnimation = new Image[46];

			// The banner frames are loaded in descending order: slot 0 gets ds46 and slot 45 gets
			// ds1, so the animation plays the resources backwards.
			int curNum = imageAnimation.Length;

			for (int i = 0; i < imageAnimation.Length; ++i)
			{
                //Transparency
                imageAnimation[i] = (Bitmap)manager.GetObject("ds" + curNum);
				((Bitmap)imageAnimation[i]).MakeTransparent(Color.White);
				
				--curNum;
			}

			// At 15 fps the banner advances every 66 ms.
			_dsAnimation = new Animation(imageAnimation, progressPicture, 15, this);	//has to forms base class invalidate through this class

			// The form is shown first, on the constructing thread, then hidden at once if the
			// settings turn the dialog off.
			MakeVisible();

			if (!JobControl.Settings.ShowDialog)
			{
				progressTimer.Enabled = false;
				Hide();
			}

			// Log directory below the install directory
            installDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
			installDirectory += "\\logs";

			// These delegates must be assigned before any call arrives from another thread,
			// because the marshalling branches pass them to BeginInvoke.
			tell		= new _Tell(Tell);
			setAvailable	= new setInt(SetAvailable);
			setDone		= new setInt(SetDone);
			setLabel	= new _setLabel(SetLabel);

            //Added a slider to change total maximum concurrent requests.
            if(TalmeRia.Settings.UserSettings.Settings.DeveloperMode)
            {
                // Setting Value raises ValueChanged, which writes the same number back to
                // RequestManager and fills the label. The current limit must lie within the bar's
                // range of 1 to 500, or the TrackBar throws.
                this.maxRequests.Value = TalmeRia.Core.RequestManager.MaxRequests;
                this.maxRequests.Visible = true;
                this.lblMaxReq.Visible = true;
            }  
            
			Init();
		}

		/// <summary>
		/// Invoke this if integrated configurations show dialog is on else hide
		/// </summary>
		public void MakeVisible()
		{
            try
            {
                if (!InvokeRequired)
                {
                    // Show has to run on the UI thread, which is why other threads are redirected
                    // through BeginInvoke.
                    Show();             //must call here so that thread is onwer of form
                    _dsAnimation.Start();
                }
                else
                    BeginInvoke(new _Done(MakeVisible));	//for some reason this cant be invoked
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
		}

        /// <summary>
        /// Overload of Tell
        /// </summary>
        /// <param name="message">message to tell</param>
        public void Tell(string message)
        {
            Tell(message, true);
        }

        /// <summary>
        /// Tells the message without changing state, only when verbose logging is on
        /// </summary>
        /// <param name="message">message to tell</param>
        public void TellVerbose(string message)
        {
            if (Logger.Verbose)
                Tell(message, false);
        }

        /// <summary>
        /// Tell is a quick way to put a message on log window of the forms display (logs the message too).
        /// </summary>
        /// <param name="message">message to tell</param>
        /// <param name="changeState">allows for writing to the log not effecting system tray state</param>
        public void Tell(string message, bool changeState)
        {
            try
            {
                // Off the UI thread the call is re-posted with the same arguments, but only while
                // the form is not disposed. Otherwise the message is neither shown nor logged.
                if (!progressLog.InvokeRequired && !IsDisposed)
                {
                    // Only the exact text "Waiting on queued jobs" enables the check-queue button.
                    // Every other state-changing message disables it.
                    if (changeState)
                    {
                        //Interactions with the check queue button
                        if (message == "Waiting on queued jobs")
                        {
                            this.btnCheckForExports.Enabled = true;
                        }
                        else
                        {
                            this.btnCheckForExports.Enabled = false;
                        }

                        // SetLabel also zeroes the counters and the bar while the form is not
                        // done, so each new state message starts progress over.
                        SetLabel(message);
                    }

                    // The log file gets the message without the timestamp. Only the window copy is
                    // prefixed with [MM/dd/yyyy HH:mm:ss] in 24-hour time.
                    Logger.Log(message);

                    //append time to message
                    string stamp = DateTime.Now.ToString(@"[MM/dd/yyyy HH:mm:ss]");
                    message = stamp + " " + message;		//don't use string builder for concat

                    if (!progressLog.IsDisposed)
                    {
                        progressLog.AppendText(message + Environment.NewLine);
                    }
                }
                else if(!IsDisposed)
                    BeginInvoke(tell, new object[]{ message, changeState});
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
                Logger.Log(message);
            }
            catch (ThreadInterruptedException)
            {
                Logger.Log("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

        public int TotalAvailable
        {
            get { return totalAvailable; }
            set { SetAvailable(value); }
        }

        private void SetAvailable(int available)
        {
            try
            {
                if (!progressDescription.InvokeRequired)
                {
                    totalAvailable = available;
                    // A new total always restarts the done count.
                    totalDone = 0;

                    if (!TotalProgress.IsDisposed)
                    {
                        if (totalAvailable == 0)
                            TotalProgress.Value = 0;
                        else
                        {
                            // Because totalDone was just reset, this is always 0. The description
                            // then shows only the label, since the percentage suffix appears only
                            // above 0.
                            float percent = ((float)(totalDone * 100)) / totalAvailable;

                            TotalProgress.Value = (int)percent;
                        }

                        if (!progressDescription.IsDisposed)
                        {
                            progressDescription.Text = this.labelText +
                                ((TotalProgress.Value > 0) ? " " + TotalProgress.Value + "%" : "");
                        }
                    }
                }
                else
                    BeginInvoke(setAvailable, new object[] { available });
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

        public void SetPercentComplete(int percentComplete)
        {
            try
            {
                if (!IsDisposed)
                {
                    if (!InvokeRequired)
                    {
                        if (!TotalProgress.IsDisposed)
                        {
                            // Only the upper bound is clamped. The ProgressBar throws on values
                            // below 0, and that exception is not caught here.
                            TotalProgress.Value = Math.Min(100, percentComplete);
                        }
                    }
                    else
                        BeginInvoke(new setInt(SetPercentComplete), new object[] { percentComplete });	//sometimes you just cant do this in another thread, but since we have to..
                }
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }


        public void SetDone(int done)
        {
            try
            {
                if (!IsDisposed)
                {
                    if (!progressDescription.InvokeRequired)
                    {
                        totalDone = done;

                        if (!TotalProgress.IsDisposed)
                        {
                            if (totalAvailable == 0)
                                TotalProgress.Value = 0;
                            else
                            {
                                // With 37 done of 120, this is 3700 / 120 = 30.83, shown as 30%.
                                // The product is computed in int, so done must stay below
                                // 21,474,837 to fit.
                                float percent = ((float)(totalDone * 100)) / totalAvailable;
                                // Done counts above the total are held at 100%: 130 of 120 would
                                // give 108.
                                TotalProgress.Value = Math.Min(100, (int)percent);
                            }

                            if (!progressDescription.IsDisposed)
                            {
                                // The description reads, for example, "Exporting 37/120
                                // 30%".
                                progressDescription.Text = labelText + " " + totalDone + "/" + totalAvailable
                                    + "         " + TotalProgress.Value + "%";
                            }
                        }
                    }
                    else
                        BeginInvoke(setDone, new object[] { done });		//sometimes you just cant do this in another thread, but since we have to..
                }
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

        public void SetLabel(string message)
        {
            try
            {
                if (!IsDisposed)
                {
                    if (!progressDescription.InvokeRequired)
                    {
                        this.labelText = message;

                        if (!progressDescription.IsDisposed)
                            progressDescription.Text = message;

                        // After Done, the bar is left at 100 rather than reset by a late label.
                        if (!this._done)
                            {
                                SetAvailable(0);
                            }
                    }
                    else
                        BeginInvoke(setLabel, new object[] { message });		//sometimes you just cant do this in another thread, but since we have to..
                }
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

		/// <summary>
		/// Called when the cancel button is clicked
		/// </summary>
		private void CancelClick(object sender, System.EventArgs e)
		{
			// While a job runs, the button asks for confirmation, defaulting to No. It then
			// signals JobControl to cancel instead of closing the form. Once done, it closes.
			if (!_done)
			{
                //To prevent users from accidently closing the form, we ask if they really want to close the form when performing soft cancel
                if (MessageBox.Show("Are your sure you want to cancel?",
                                    "Cancel Synchronization?",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button2)== DialogResult.Yes)
                {
                    //using a cancel will notify the other threads to stop processing, instead of being cleanly killed
                    TalmeRia.Core.Monitor.GetInstance().JobControl.Cancel();

                    // Don't let them click more than once!
                    this.btnCancel.Enabled = false;
                }
			}
			else
			{
                //We must exit cleanly, otherwise the application will not exit correctly
				Close();
			}
		}

		/// <summary>
		/// Hides the form and marks it as done
		/// </summary>
		private void Kill()
		{
            try
            {
                if (!InvokeRequired)
                {
                    // The form is hidden before Done runs, so Done sees it as invisible and closes
                    // it.
                    Visible = false;
                    Done();
                }
                else
                    BeginInvoke(new _Done(Kill));
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

        /// <summary>
        /// Clicking the X now just hides the window, back in task bar, unless config has show dialog off which allows for close
        /// </summary>
        private void ProgressFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (!IsDisposed)
                {
                    if (!InvokeRequired)
                    {
                        // While running, closing is turned into hiding. Only after _done is set
                        // can the form actually close.
                        if (!_done)
                        {
                            Visible = false;
                            e.Cancel = true;
                            _dsAnimation.Stop();
                        }
                    }
                    else
                    {
                        if (!this.IsDisposed)
                        {
                            try
                            {
                                this.BeginInvoke(new _closingEvent(ProgressFormClosing), new object[] { sender, e });
                            }
                            catch (ObjectDisposedException ode)
                            {
                                Logger.LogException(ode);

                                //Do nothing,
                                //.NET doesn't handle correctly the scenario when a user closes a form
                                //from an action triggered from an external thread with their corrupted thread pool code.
                            }
                        }
                    }
                }
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

		/// <summary>
		/// Returns if the form is still pulsing or has done its done
		/// </summary>
		public bool IsDone
		{
			get { return _done; }
		}

		/// <summary>
		/// Submits form to have the form dispose itself and return its
		/// dialog result
		/// </summary>
		public void Done()
		{
            try
            {
                if (!IsDisposed)
                {
                    if (!InvokeRequired)
                    {
                        //this can get called more than once
                        if (!disposed)
                        {
                            // The flag makes Done run once per job. Init clears it for the next
                            // run.
                            disposed = true;   //make sure to only run this once to prevent marshalling problems
                        }
                        else
                        {
                            return;	//ignore this call
                        }

                        progressDescription.Text = "";
                        // _done must be set before the Close below, or ProgressFormClosing would
                        // cancel the close and just hide the form.
                        _done = true;
                        btnCancel.Text = "Close";
                        btnCancel.Enabled = true;
                        btnCancel.Visible = false;
                        btnCheckForExports.Enabled = false;
                        this.btnHide.Text = "Close";

                        // The animation timer is stopped before the default icon is restored, so
                        // no later tick can overwrite it.
                        _currentAnicon.Stop();
                        _notifyIcon.Icon = defaultIcon;
                        progressTimer.Stop();
                        TotalProgress.Value = 100;
                        _dsAnimation.Stop();

                        //if the user has the dialog hidden, grab data/close here
                        if (!Visible)
                        {
                            // A hidden form is closed here. A visible one stays open for the user,
                            // with the Hide button now labelled Close.
                            Close();
                        }
                    }
                    else
                        BeginInvoke(new _Done(Done));
                }
            }
            //C# has some issues with threads and closing of forms (from a dialog box)
            //we need to capture these realted exceptions, since they clutter up the log
            catch (ObjectDisposedException)
            {
                //Do nothing,
                //.NET doesn't handle correctly the scenario when a user closes a form
                //from an action triggered from an external thread with their corrupted thread pool code.
            }
            catch (ThreadInterruptedException)
            {
                Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
            }
        }

		/// <summary>
		/// Marks the form as done and closes it
		/// </summary>
		public void Cancel()
		{
			// Close goes through ProgressFormClosing, which lets it through only once Done has set
			// _done on this thread.
			Done();
			Close();
		}

		/// <summary>
		/// Gets or sets the animation state to designated enum type (triggers state switch)
		/// </summary>
		public AnimationState AnimationState
		{
			get {return _animationState;}
			set
			{
                try
                {
                    // The field is set before marshalling, so a posted switchState reads whatever
                    // value was assigned last when it runs.
                    _animationState = value;
                    if (InvokeRequired)
                        BeginInvoke(new _Done(switchState));
                    else
                        switchState();
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                    Logger.LogFine("Thread " + Thread.CurrentThread.Name + " was interrupted from wait state.");
                }
			}
		}

		/// <summary>
		/// Switches state on animation of picture or of tray icon
		/// </summary>
		private void switchState()
		{
			// The old tray animation must stop first, or two timers would keep writing to the same
			// NotifyIcon.
			_currentAnicon.Stop();

			// A state not listed keeps the current animation, which is simply restarted.
			switch (_animationState)
			{
				case AnimationState.Importing:
					_currentAnicon = _downloadingAnicon;
					break;
				case AnimationState.Exporting:
					_currentAnicon = _uploadingAnicon;
					break;
				case AnimationState.Waiting:
					_currentAnicon = _waitingAnicon;
					break;
			}
			
			_currentAnicon.Start();
		}

		/// <summary>
		/// Periodically checks the state of the TalmeRia
		/// </summary>
		private void ProgressTimerTick(object sender, System.EventArgs e)
		{
			// The timer polls every 100 ms and is paused while a tick is handled.
			progressTimer.Enabled = false;	//stop timer until we are through

			//Update Cancel info
			if (JobControl.State == SynchState.Canceling || JobControl.State == SynchState.Exiting)
			{
				// Nothing here turns the button back on. Init restores its text and enabled state
				// for the next job.
				btnCancel.Text = "Canceling...";
				btnCancel.Enabled = false;
			}

			//restart timer
			progressTimer.Enabled = true;
		}

		/// <summary>
		/// Prompts user for permanent hide if configurations dialog is on, then closes form
		/// </summary>
		private void btnHide_Click(object sender, EventArgs e)
		{
            //if the user elects to hide from task bar ask for settings change permanently
            if (btnHide.Text == "Hide" && UserSettings.Settings.ShowDialog && UserSettings.Settings.AskToChangeDialogPrefOnHide)	//if at any time we get in here with hide/done inconsistentcies fix by checking hide button text
            {
                // The button text tells running from finished: Done renames it to "Close", so the
                // prompt only appears while a job runs.
                if (DialogResult.Yes == 
                    MessageBox.Show(this,
                    "Would you like to always hide synchronization progress?",
                    "TalmeRia Address Quality Integrator",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign))
                {
                    UserSettings.Settings.ShowDialog = false;
                }
            }

            // While running, this Close is turned into a hide by ProgressFormClosing.
            Close();
		}

		/// <summary>
		/// Opens explorer to logs folder
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The folder is resolved against the process's current directory at click time, not
			// against installDirectory.
			string logPath = Directory.GetCurrentDirectory();
			logPath += "\\logs";

			try
			{
				System.Diagnostics.Process.Start(logPath);
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				// Without a program to open folders with (Mono with no file manager) the start
				// fails and nothing opens.
				Logger.LogException(ex);
			}
		}

		/// <summary>
		/// Causes the poller to fire
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCheckForExports_Click(object sender, EventArgs e)
		{
			TalmeRia.Core.Monitor.GetInstance().JobControl.PulseJobPool();
		}

        /// <summary>
        /// Changes the total maximum concurrent requests in the application.
        /// </summary>
        private void maxRequests_ValueChanged(object sender, EventArgs e)
        {
            int maxReq = this.maxRequests.Value;
            // This also fires when the constructor sets the initial value. The bar's range keeps
            // the limit between 1 and 500.
            RequestManager.MaxRequests = maxReq;

            this.lblMaxReq.Text = maxReq.ToString();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The disposed field is not consulted here. It only guards Done.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
        
        /// <summary>
        /// These explicit IProgress members forward to the Control's own IsDisposed and Visible.
        /// </summary>
        bool IProgress.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            } 
        }

        bool IProgress.Visible
        {
            get
            {
               return this.Visible; 
            }
            set 
            {
                this.Visible = value;
            }
        }
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar TotalProgress;
		private System.Windows.Forms.TextBox progressLog;
		private System.Windows.Forms.PictureBox progressPicture;
		private System.Windows.Forms.Button btnHide;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label progressDescription;
		private System.Windows.Forms.Button btnCheckForExports;
        private System.ComponentModel.IContainer components;
        private TrackBar maxRequests;
        private Label lblMaxReq;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.TotalProgress = new System.Windows.Forms.ProgressBar();
            this.progressLog = new System.Windows.Forms.TextBox();
            this.progressPicture = new System.Windows.Forms.PictureBox();
            this.btnHide = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.progressDescription = new System.Windows.Forms.Label();
            this.btnCheckForExports = new System.Windows.Forms.Button();
            this.maxRequests = new System.Windows.Forms.TrackBar();
            this.lblMaxReq = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.progressPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRequests)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(407, 511);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.CancelClick);
            // 
            // TotalProgress
            // 
            this.TotalProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TotalProgress.Location = new System.Drawing.Point(12, 88);
            this.TotalProgress.Name = "TotalProgress";
            this.TotalProgress.Size = new System.Drawing.Size(551, 23);
            this.TotalProgress.TabIndex = 0;
            // 
            // progressLog
            // 
            this.progressLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressLog.BackColor = System.Drawing.SystemColors.Window;
            this.progressLog.Location = new System.Drawing.Point(12, 130);
            this.progressLog.Multiline = true;
            this.progressLog.Name = "progressLog";
            this.progressLog.ReadOnly = true;
            this.progressLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.progressLog.Size = new System.Drawing.Size(551, 353);
            this.progressLog.TabIndex = 7;
            this.progressLog.WordWrap = false;
            // 
            // progressPicture
            // 
            this.progressPicture.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressPicture.Image = global::TalmeRia.Properties.Resources.ds1;
            this.progressPicture.Location = new System.Drawing.Point(0, 0);
            this.progressPicture.Name = "progressPicture";
            this.progressPicture.Size = new System.Drawing.Size(575, 56);
            this.progressPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.progressPicture.TabIndex = 8;
            this.progressPicture.TabStop = false;
            // 
            // btnHide
            // 
            this.btnHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHide.Location = new System.Drawing.Point(488, 511);
            this.btnHide.Name = "btnHide";
            this.btnHide.Size = new System.Drawing.Size(75, 23);
            this.btnHide.TabIndex = 9;
            this.btnHide.Text = "Hide";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabel1.Location = new System.Drawing.Point(12, 516);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(66, 13);
            this.linkLabel1.TabIndex = 10;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "detailed logs";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // progressDescription
            // 
            this.progressDescription.AutoSize = true;
            this.progressDescription.Location = new System.Drawing.Point(12, 72);
            this.progressDescription.Name = "progressDescription";
            this.progressDescription.Size = new System.Drawing.Size(177, 13);
            this.progressDescription.TabIndex = 11;
            this.progressDescription.Text = "TalmeRia Synchronization Progress";
            // 
            // btnCheckForExports
            // 
            this.btnCheckForExports.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckForExports.Enabled = false;
            this.btnCheckForExports.Location = new System.Drawing.Point(287, 511);
            this.btnCheckForExports.Name = "btnCheckForExports";
            this.btnCheckForExports.Size = new System.Drawing.Size(114, 23);
            this.btnCheckForExports.TabIndex = 12;
            this.btnCheckForExports.Text = "C&heck Queue Now";
            this.btnCheckForExports.UseVisualStyleBackColor = true;
            this.btnCheckForExports.Click += new System.EventHandler(this.btnCheckForExports_Click);
            // 
            // maxRequests
            // 
            this.maxRequests.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maxRequests.Location = new System.Drawing.Point(84, 489);
            this.maxRequests.Maximum = 500;
            this.maxRequests.Minimum = 1;
            this.maxRequests.Name = "maxRequests";
            this.maxRequests.Size = new System.Drawing.Size(197, 45);
            this.maxRequests.TabIndex = 13;
            this.maxRequests.TabStop = false;
            this.maxRequests.Value = 1;
            this.maxRequests.Visible = false;
            this.maxRequests.ValueChanged += new System.EventHandler(this.maxRequests_ValueChanged);
            // 
            // lblMaxReq
            // 
            this.lblMaxReq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxReq.AutoSize = true;
            this.lblMaxReq.Location = new System.Drawing.Point(43, 489);
            this.lblMaxReq.Name = "lblMaxReq";
            this.lblMaxReq.Size = new System.Drawing.Size(35, 13);
            this.lblMaxReq.TabIndex = 14;
            this.lblMaxReq.Text = "label1";
            this.lblMaxReq.Visible = false;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(237)))), ((int)(((byte)(240)))));
            this.ClientSize = new System.Drawing.Size(575, 546);
            this.Controls.Add(this.lblMaxReq);
            this.Controls.Add(this.maxRequests);
            this.Controls.Add(this.btnCheckForExports);
            this.Controls.Add(this.progressDescription);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.progressPicture);
            this.Controls.Add(this.progressLog);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.TotalProgress);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ProgressForm";
            this.Tag = "";
            this.Text = "TalmeRia Synchronization Progress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.progressPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRequests)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
