/*
 * Manages the pop-up windows of a media player (video forms, image windows, a subtitle window, a
 * note text window and a study content window), driven by annotation events from the player. A
 * caller constructs it, calls Open with the parent form, and then passes each
 * PlayerAnnotationEventArgs to HandleAnnotations. That method moves onto the annotation form's UI
 * thread and dispatches on the event type to handlers that show, hide, delete, replace or
 * initialize windows. Video and image windows live in two dictionaries keyed by annotation id,
 * which these handlers share and Reset empties. Subtitle layout follows whichever video form is
 * visible and is recomputed by DelayVideoForm. Commands from the study content window become calls
 * on the player interface, and video form moves are forwarded to two public events.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using VisualPlayer.Class;
using NCommon;

namespace VisualPlayer
{
    public partial class CVisualPlayer : IDisposable
    {

        #region Delegates
            /// <summary>
            /// Signature shared by both public location-changed events; the sender passed to
            /// subscribers is this player object, not the moved form.
            /// </summary>
            public delegate void VisualPlayerCallbackEventHandler(object sender, EventArgs args);

            //
            // Summary:
            //     Represents the method that creates a Text Window
            //
            // Parameters:
            //   status:
            //     Whether to show or hide the window
            public delegate void CreationTextWindowCallback(bool status);

            //
            // Summary:
            //     Represents the method that shows or hides the subtitle
            //
            // Parameters:
            //   status:
            //     Whether to show or hide the window
            public delegate void ToggleSubtitleWindowCallback(bool status);

            //
            // Summary:
            //     Represents the method that shows or hides the text window
            //
            // Parameters:
            //   showing:
            //     Whether to show or hide the window
            //
            //   text:
            //     The text to be shown in the textwindow
            public delegate void ToggleTextWindowCallback(bool showing, string text);
        #endregion Delegates


        #region Instance Variables
            /// <summary>
            /// Invocation list behind the ProgramTrackVideoLocationChanged event, updated only
            /// through the lock-free add and remove accessors below.
            /// </summary>
            private VisualPlayerCallbackEventHandler _programTrackVideoLocationChangedCallback;
            /// <summary>
            /// Invocation list behind VideoStreamLocationChanged; it is fired when a video form
            /// whose track type is the video stream moves.
            /// </summary>
            private VisualPlayerCallbackEventHandler _videoStreamLocationChangedCallback;   // pass-through delegate

            /// <summary>
            /// Player interface set through PlayerInterface; the bookmark, play, stop, pause, speak
            /// and subtitle-button handlers call it without a null check, so it must be set before
            /// the study content window raises those commands.
            /// </summary>
            private STM.OperationInterfaces.IPlayerOperations _playerInterface;

            /// <summary>
            /// Working-area width of the primary screen, filled by DetectScreenSize; 0 if no
            /// primary screen is found.
            /// </summary>
            private int _screenwidth;
            private int _screenheight;
            
            /// <summary>
            /// Owner and parent for every window created here; it is null until Open, and most
            /// window-creating paths read it without checking.
            /// </summary>
            private Form _parentForm;               
            /// <summary>
            /// Set by Open; until then HandleAnnotations ignores every event.
            /// </summary>
            private bool _usingVisualPlayer;

            /// <summary>
            /// Video forms keyed by the annotation id cast to int; created in Open, so it is null
            /// before Open and a second Open replaces it without hiding its forms.
            /// </summary>
            private Dictionary<int, VisualPlayer.Class.VideoForm> _videoFormWindows; 
            /// <summary>
            /// Image windows keyed by annotation id; entries are added by ShowAnnotation and
            /// disposed on delete or Reset.
            /// </summary>
            private Dictionary<int, Forms.ImageControl> _imageWindows;

            private string _cTitle;              // Used to inheirt the Title-property of the presentation    

            /// <summary>
            /// Centre of the primary screen, used by the bool overload of AdjustSubtitleForVideo to
            /// place the subtitle window when no video is shown.
            /// </summary>
            private Point _screenCenter = new Point();

            /// <summary>
            /// Height applied to a new study content window; 0 means the window keeps its own
            /// height.
            /// </summary>
            private int _htmlHeight;
            /// <summary>
            /// Gates SetProperty(Html): only while this is true does an Html property open a study
            /// content window. Open clears it.
            /// </summary>
            private bool _showHtml;

            /// <summary>
            /// Set after the first Dispose call so later calls do nothing.
            /// </summary>
            private bool _disposed;
            /// <summary>
            /// Read by RefreshAndShowVideo; when false, a visible video form is hidden instead of
            /// shown. Open sets it to true.
            /// </summary>
            private bool _showVideo = false;
            private bool _showTeaser = false;
            private bool _showSubtitle = false;
            private bool _showText = false;

            /// <summary>
            /// One teaser label shared by all video forms; RefreshAndShowVideo moves it into
            /// whichever form it shows while ShowTeaser is true.
            /// </summary>
            private Label _teaserLabel;
            /// <summary>
            /// Null whenever subtitles are toggled off, because ToggleSubtitleWindow(false)
            /// disposes the window rather than hiding it.
            /// </summary>
            private Forms.SubtitleWindow _subtitleWindow;
            /// <summary>
            /// Created, not shown, by ToggleTextWindow(true); text annotations are only shown when
            /// this exists.
            /// </summary>
            private Forms.TextControl _textWindow;
            private string _subtitleTitle;       // The title that is being displayed for the subtitle window
            private string _imageTitle;
            private string _textTitle;           // The title displayed for the textwindow
            /// <summary>
            /// Close-button text passed to the dynamic study content window.
            /// </summary>
            private string _htmlText = string.Empty;

            private StyleGuide _styleGuide;

            private Form _htmlForm;
            private PictureBox _htmlContainer;

            /// <summary>
            /// Switched by EnableSubtitles and DisableSubtitles; subtitle replacement and hiding,
            /// and the subtitle toggle, only act while it is true.
            /// </summary>
            private bool _subtitlesEnabled = true;

            /// <summary>
            /// The open study content window, or null; its presence makes DelayVideoForm cap video
            /// form sizes at the parent's size.
            /// </summary>
            private ContentWindow.IStudyContentWindow m_studyContentWindow;
            /// <summary>
            /// When true, windows are created in a docked location and image windows follow the
            /// video, subtitle or parent form.
            /// </summary>
            private bool _dockWindows;

            /// <summary>
            /// Last location of a subtitle window, recorded by SubtitleWindowLocationChanged.
            /// </summary>
            private Nullable<Point> _windowLocation;
            /// <summary>
            /// Saved subtitle window size; 0 by 0 means nothing is saved, and the restore branches
            /// reset it to that after use.
            /// </summary>
            private Size _subtitleWindowSize = new System.Drawing.Size(0, 0);
            /// <summary>
            /// Path handed to the study content window's OpenContent; it is either a directory path
            /// that ends with a separator or a page path.
            /// </summary>
            private string _htmlTarget = string.Empty;       // filename of the current study content
        #endregion Instance Variables


            #region Construction & Destruction

            /// <summary>
            /// Sets every reference to its empty state, reads the screen size and builds the teaser
            /// label and the html form and container. The dictionaries are not created here, so
            /// Open must run before annotations are handled.
            /// </summary>
            public CVisualPlayer()
            {
                
                _playerInterface = null;

                _programTrackVideoLocationChangedCallback = null;
                _videoStreamLocationChangedCallback = null;
                // The style guide is later passed by reference to each new subtitle window.
                _styleGuide = new StyleGuide();


                _parentForm = null;
                _usingVisualPlayer = false;

                _dockWindows = false;

                DetectScreenSize();
                

                // White bold text centred on black; it fills a video form when a teaser is shown.
                _teaserLabel = new Label();
                _teaserLabel.BackColor = Color.Black;
                _teaserLabel.ForeColor = Color.White;
                _teaserLabel.TextAlign = ContentAlignment.MiddleCenter;
                _teaserLabel.Font = new Font("Arial", 8, FontStyle.Bold);


                // Placeholder text until SetProperty(TeaserText) replaces it.
                _teaserLabel.Text = "INSERT TEXT!";


                // Half the primary screen bounds, e.g. 1920 by 1080 gives (960, 540).
                _screenCenter = new Point(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2);

                // These two objects belong to this player and are disposed in Dispose(true).
                HtmlForm(new Form());
                HtmlContainer(new PictureBox());
            }

            /// <summary>
            /// Custom accessors so that subscribing and unsubscribing from different threads never
            /// lose an update without needing a lock.
            /// </summary>
            public event VisualPlayerCallbackEventHandler ProgramTrackVideoLocationChanged
            {
                add
                {
                    // Compare-and-swap loop: build a combined list from the value read, then store
                    // it only if the field still holds that value; if another thread changed it in
                    // between, CompareExchange returns the newer list and the loop retries with
                    // it.
                    VisualPlayerCallbackEventHandler current = this._programTrackVideoLocationChangedCallback;
                    VisualPlayerCallbackEventHandler expected;
                    do
                    {
                        expected = current;
                        VisualPlayerCallbackEventHandler updated = (VisualPlayerCallbackEventHandler)Delegate.Combine(expected, value);
                        // CompareExchange returns the field's prior value; equality with expected
                        // means the new list was stored and the loop ends.
                        current = System.Threading.Interlocked.CompareExchange<VisualPlayerCallbackEventHandler>(
                            ref this._programTrackVideoLocationChangedCallback, updated, expected);

                    } while (current != expected);
                }
                // Same retry loop as add, using Delegate.Remove; removing a handler that was never
                // added leaves the list unchanged.
                remove
                {
                    VisualPlayerCallbackEventHandler current = this._programTrackVideoLocationChangedCallback;
                    VisualPlayerCallbackEventHandler expected;
                    do
                    {
                        expected = current;
                        VisualPlayerCallbackEventHandler updated =
                            (VisualPlayerCallbackEventHandler)Delegate.Remove(expected, value);
                        current = System.Threading.Interlocked.CompareExchange<VisualPlayerCallbackEventHandler>(
                            ref this._programTrackVideoLocationChangedCallback, updated, expected);

                    } while (current != expected);
                }
            }

            /// <summary>
            /// Same lock-free add and remove pattern as ProgramTrackVideoLocationChanged, over the
            /// stream callback field.
            /// </summary>
            public event VisualPlayerCallbackEventHandler VideoStreamLocationChanged
            {
                add
                {
                    VisualPlayerCallbackEventHandler current = this._videoStreamLocationChangedCallback;
                    VisualPlayerCallbackEventHandler expected;
                    do
                    {
                        expected = current;
                        VisualPlayerCallbackEventHandler updated = (VisualPlayerCallbackEventHandler)Delegate.Combine(expected, value);
                        current = System.Threading.Interlocked.CompareExchange<VisualPlayerCallbackEventHandler>(
                            ref this._videoStreamLocationChangedCallback, updated, expected);

                    } while (current != expected);
                }
                remove
                {
                    VisualPlayerCallbackEventHandler current = this._videoStreamLocationChangedCallback;
                    VisualPlayerCallbackEventHandler expected;
                    do
                    {
                        expected = current;
                        VisualPlayerCallbackEventHandler updated =
                            (VisualPlayerCallbackEventHandler)Delegate.Remove(expected, value);
                        current = System.Threading.Interlocked.CompareExchange<VisualPlayerCallbackEventHandler>(
                            ref this._videoStreamLocationChangedCallback, updated, expected);

                    } while (current != expected);
                }
            }


            /// <summary>
            /// The finalizer passes false, so it releases no managed windows; Dispose(true) is the
            /// only path that tears the windows down.
            /// </summary>
            ~CVisualPlayer()
            {
                // make sure Dispose does the necessary work
                Dispose(false);
            }

            /// <summary>
            /// With disposing true, resets all annotation windows and then disposes and clears the
            /// html form and container; on the finalizer path only the flag is set.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // Reset hides video forms, disposes image windows and closes the study
                        // content, subtitle and text windows. If called off the parent's UI thread
                        // it only queues itself and returns.
                        Reset();

                        // The accessor reads the field, so after this and the null assignment a
                        // second dispose would fail here; the _disposed flag prevents that.
                        this.HtmlForm().Dispose();
                        this.HtmlForm(null);

                        this.HtmlContainer().Dispose();
                        this.HtmlContainer(null);
                    }
                }
                _disposed = true;
            }

            /// <summary>
            /// Public dispose entry point of the standard pattern.
            /// </summary>
            public void Dispose()
            {
                // Dispose of the object and its resources, then prevent finalization
                Dispose(true);
                // remove this object from the queue of objects needing finalization
                GC.SuppressFinalize(this);
            }


            #region Properties

                /// <summary>
                /// Read whenever a window is created or re-laid out; changing it does not move
                /// windows that already exist.
                /// </summary>
                public bool DockWindows
                {
                    get
                    {
                        return this._dockWindows;
                    }
                    set
                    {
                        this._dockWindows = value;
                    }
                }

                /// <summary>
                /// COM object for giving us information about the player 
                /// </summary>
                public STM.OperationInterfaces.IPlayerOperations PlayerInterface
                {
                    // Write-only; nothing here reads it back except the handlers that send player
                    // commands.
                    set
                    {
                        _playerInterface = value;
                    }
                }

                /// <summary>
                /// Whether or not to show the Video
                /// </summary> 
                public bool ShowVideo 
                {
                    set 
                    {
                        _showVideo = value;
                    }
                    get 
                    {
                        return _showVideo;
                    }
                }


                /// <summary>
                /// Whether or not to show the Teaser
                /// </summary> 
                public bool ShowTeaser
                {
                    set 
                    {
                        _showTeaser = value;                        
                    }
                    get 
                    {
                        return _showTeaser;
                    }
                }


                /// <summary>
                /// Whether or not to show the Subtitle
                /// </summary> 
                public bool ShowSubtitle
                {
                    // Setting this shows or disposes the subtitle window at once through
                    // ToggleSubtitleWindow, not just on the next annotation.
                    set 
                    {
                        _showSubtitle = value;
                        ToggleSubtitleWindow(_showSubtitle);                        
                    }
                    get 
                    {
                        return _showSubtitle;
                    }
                }

                /// <summary>
                /// Enable the subtitles
                /// </summary>
                public void EnableSubtitles()
                {
                    // Replace and Hide of subtitle annotations only act while this is true.
                    _subtitlesEnabled = true;
                    // Re-shows an existing window only; it does not create one. Then the layout is
                    // recomputed against the visible video.
                    if (_subtitleWindow != null && !_subtitleWindow.IsDisposed)
                    {
                        _subtitleWindow.Visible = true;
                    }
                    // Recomputes video size limits, subtitle layout and docked image windows now
                    // that subtitles may be visible again.
                    DelayVideoForm();
                }

                /// <summary>
                /// Disable the subtitles
                /// </summary>
                public void DisableSubtitles()
                {
                    // Hides but keeps the subtitle window, so enabling again shows the same window
                    // with its last text.
                    _subtitlesEnabled = false;
                    if (_subtitleWindow != null && !_subtitleWindow.IsDisposed)
                    {
                        _subtitleWindow.Visible = false;
                    }                    
                }

                /// <summary>
                /// Whether or not to show the Text
                /// </summary> 
                public bool ShowNote
                {
                    set 
                    {
                        // Setting true creates the text window without showing it; setting false
                        // disposes it.
                        _showText = value;
                         ToggleTextWindow(_showText);                        
                    }
                    get 
                    {
                        return _showText;
                    }
                }

                #region HtmlForm
                /// <summary>
                /// Getter and setter pair as methods over _htmlForm; Dispose uses both.
                /// </summary>
                private void HtmlForm(Form value)
                {
                    this._htmlForm = value;
                }

                private Form HtmlForm()
                {
                    return this._htmlForm;
                }
                #endregion HtmlForm

                #region HtmlContainer
                private void HtmlContainer(PictureBox value)
                {
                    this._htmlContainer = value;
                }

                private PictureBox HtmlContainer()
                {
                    return this._htmlContainer;
                }
                #endregion HtmlContainer
            #endregion Properties
        #endregion Construction & Destruction


            #region Public methods
                /// <summary>
                /// Opens the visualplayer on the given parent form
                /// </summary>
                /// <param name="parentForm"></param>
                public void Open(Form parentForm)
                {
                    // Must be called before any annotation is handled: it stores the owner form,
                    // turns on event handling and creates fresh window dictionaries.
                    _parentForm = parentForm;                    
                    _usingVisualPlayer = true;
                

                    // The html window stays off until SetPropertyBool(Html, true).
                    _showHtml = false;

                    // Video is shown by default; teaser, subtitle and note start off.
                    _showVideo = true;
                    _showTeaser = false;
                    _showSubtitle = false;
                    _showText = false;
                
                    // New dictionaries replace the old ones; forms registered earlier are not
                    // hidden or disposed here.
                    _videoFormWindows = new Dictionary<int, VisualPlayer.Class.VideoForm>();
                    _imageWindows = new Dictionary<int, Forms.ImageControl>();
                }

                /// <summary>
                /// Resets the visualplayer
                /// </summary>
                public void Reset()
                {
                    // Runs on the parent's UI thread: from another thread it queues itself with
                    // BeginInvoke and returns at once, so the reset is finished later.
                    if (_parentForm != null)
                    {
                        if (_parentForm.InvokeRequired)
                        {
                            _parentForm.BeginInvoke(new Action(Reset));
                            return;
                        }
                    }

                    // The closing flag is set before Close so the content window can tell a
                    // programmatic close apart; the reference is then dropped.
                    if (m_studyContentWindow != null)
                    {
                        m_studyContentWindow.bClosing = true;
                        m_studyContentWindow.Close();
                        m_studyContentWindow = null;
                    }


                    // Delete Video
                    if (_videoFormWindows != null)
                    {
                        // Video forms are hidden, not disposed, and then dropped from the
                        // dictionary.
                        foreach (VideoForm form in _videoFormWindows.Values)
                        {
                            // HideVideoForm skips null or disposed forms and logs its own errors,
                            // so one bad form does not stop the loop.
                            HideVideoForm(form);                            
                        }

                        // Video forms are dropped from the dictionary after hiding, so later
                        // ShowVideoForm calls for old ids find nothing.
                        _videoFormWindows.Clear();
                    }

                    // Clear Img
                    if (_imageWindows != null)
                    {
                        // Image windows are both hidden and disposed, unlike video forms.
                        foreach (Forms.ImageControl imageWindow in _imageWindows.Values)
                        {
                            imageWindow.Hide();
                            imageWindow.Dispose();
                        }

                        _imageWindows.Clear();
                    }
                    
                    // These property setters dispose the subtitle and text windows through the
                    // toggle methods.
                    ShowSubtitle = false;
                    ShowNote = false;
                }

                /// <summary>
                /// Handles Setting of the windows
                /// </summary>
                /// <param name="e">Arguments</param>
                public void HandleAnnotations(PlayerAnnotationEventArgs e)
                {
                    // Events are ignored until Open has been called and after nothing else; Reset
                    // does not clear this flag.
                    if (!_usingVisualPlayer)
                        return;

                    if (e == null)
                        return;

                    // When the annotation has a form whose handle exists and the call is on
                    // another thread, the whole call is re-queued on that form's thread with the
                    // same arguments and this call returns.
                    try
                    {
                        // Check if iForm exist and we have called through different thread 
                        if (e.Annotation.iForm != null && e.Annotation.iForm.IsHandleCreated)
                        {
                            if (e.Annotation.iForm.InvokeRequired)
                            {
                                e.Annotation.iForm.BeginInvoke(new Action(() => HandleAnnotations(e)));
                                return;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure while checking or queueing is logged and the event is dropped.
                        Logger.LoggerClient.Log.LogError(GetType().Namespace, new string[]
                            {"HandleAnnotations invoke exc=" + Convert.ToString(exc)});
                        return;
                    }


                    try
                    {
                        // Dispatch by event type: show registers windows, show-hide displays the
                        // video form, hide, delete, replace updates contents, and duration
                        // initializes; other event types do nothing.
                        switch (e.Event)
                        {
                            // actcShow creates and registers the window for a new annotation; it
                            // runs before the other events for that id can find a window.
                            case TAnnotationCallType.actcShow:
                                ShowAnnotation(e.Annotation);
                                break;
                            // actcShowHide only displays an already registered video form.
                            case TAnnotationCallType.actcShowHide:
                                ShowVideoForm(e);
                                break;
                            case TAnnotationCallType.actcHide:
                                HideAnnotation(e.Annotation);
                                break;
                            case TAnnotationCallType.actcDelete:
                                DeleteAnnotation(e.Annotation);
                                break;
                            case TAnnotationCallType.actcReplace:
                                HandleReplacement(e);
                                break;
                            // actcDuration resets the window for the annotation type to its empty
                            // or hidden state.
                            case TAnnotationCallType.actcDuration:
                                InitializeAnnotation(e.Annotation);
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Exceptions from any handler, including the duplicate-id and image-load
                        // errors thrown below, end up here and are only logged.
                        Logger.LoggerClient.Log.LogError(GetType().Namespace, 
                            new string[] {"HandleAnnotations exc=" + Convert.ToString(exc)});
                    }
                }


                /// <summary>
                /// A AnnotationProperty has been changed and updated
                /// </summary>
                /// <param name="property">VisualPlayerProperty enum</param>
                /// <param name="text">string containing the text to be set</param>
                public void SetProperty(VisualPlayerProperty property, string text)
                {
                    // Stores text properties for later use; only TeaserText and Html change a
                    // window at once.
                    switch (property)
                    {
                        case VisualPlayerProperty.TitleText:
                            _cTitle = text;
                            break;
                        case VisualPlayerProperty.SubtitleTitleText:
                            _subtitleTitle = text;
                            break;
                        case VisualPlayerProperty.Image:
                            _imageTitle = text;
                            break;
                        case VisualPlayerProperty.TeaserText:
                            _teaserLabel.Text = text;
                            break;
                        case VisualPlayerProperty.Html:
                            // Html opens a new study content window only while _showHtml is set;
                            // otherwise the text is discarded.
                            if (_showHtml)
                            {
                                CreateTextWindow(text);
                            }
                            break;
                        case VisualPlayerProperty.HtmlHeight:
                            // A null string gives 0, which leaves the window height unchanged;
                            // non-numeric text throws FormatException to the caller.
                            _htmlHeight = Convert.ToInt32(text);
                            break;
                        case VisualPlayerProperty.HtmlCloseText:
                            // Used as the close text of the next dynamic study content window.
                            _htmlText = text;
                            break;                        
                    }
                }

                /// <summary>
                /// A AnnotationProperty has been changed and updated
                /// </summary>
                /// <param name="property">VisualPlayerProperty enum</param>
                /// <param name="val">bool, the bool value to be set</param>
                public void SetPropertyBool(VisualPlayerProperty property, bool val)
                {
                    // Subtitle and Text go through the show properties, which create or dispose
                    // windows; Html only sets the flag used by SetProperty(Html).
                    switch (property)
                    {
                        case VisualPlayerProperty.Subtitle:
                            ShowSubtitle = val;                            
                            break;
                        case VisualPlayerProperty.Text:
                            ShowNote = val;
                            break;
                        case VisualPlayerProperty.Html:
                            // Sets the gate only; it opens no window.
                            _showHtml = val;
                            break;
                    }
                }

            #endregion Public methods


            #region Private methods
                #region TextWindow Delegate Methods

                /// <summary>
                ///     Creates and opens the study content window
                /// </summary>
                /// <param name="e"></param>
                private void CreateTextWindow(string e)
                {
                    // Any open content window is closed first, with the closing flag set, so there
                    // is never more than one.
                    if (this.m_studyContentWindow != null)
                    {
                        if (!this.m_studyContentWindow.IsDisposed)
                        {
                            // Set before Close so the window's own closing logic knows the close
                            // was requested here.
                            this.m_studyContentWindow.bClosing = true;
                            m_studyContentWindow.Close();
                        }
                        this.m_studyContentWindow = null;
                    }


                    // After the close step the field is null, so this branch is taken on each
                    // call.
                    if ((this.m_studyContentWindow == null) || this.m_studyContentWindow.IsDisposed)
                    {
                        // A null target, or a target whose lower-cased name ends with the fixed
                        // page name, opens an undocked exercise window.
                        if (e == null || e.ToLowerInvariant().EndsWith("noisemaker.html"))
                        {
                            // NB bOpenAsPreview (3rd parameter) is false to allow 
                            // user to be evaluated
                            this.m_studyContentWindow = new ContentWindow.ExerciseForm
                                    (false, this._parentForm, DockHelper.FormDockHelper.DockLocation.Undocked);
                        }
                        else if (System.IO.Directory.Exists(e) && 
                            System.IO.File.Exists(e + "content.xml"))
                        {
                            // Dynamic content windows use Docked, not SidePanel as the video,
                            // image and text windows do.
                            DockHelper.FormDockHelper.DockLocation fdl = DockHelper.FormDockHelper.DockLocation.Undocked;
                            if (DockWindows)
                            {
                                fdl = DockHelper.FormDockHelper.DockLocation.Docked;
                            }
                            // The directory path is joined to the content file name by plain
                            // concatenation, so the target must end with a path separator; the
                            // same joined path was checked for existence above.
                            this.m_studyContentWindow = new ContentWindow2.DynamicContentForm
                                (e + "content.xml",
                                 "Marie", 
                                 "Study Content",
                                 this._htmlText, 
                                 true, 
                                 this._parentForm, 
                                 fdl);

                        }
                        else
                        {
                            // A target that is neither the fixed page nor a directory with its
                            // content file opens no window, and _htmlTarget keeps its previous
                            // value.
                            return;
                        }


                        // Each window event is routed to an HH_ handler; several are empty, while
                        // the bookmark, playback and subtitle ones reach the player interface or
                        // the subtitle window.
                        this.m_studyContentWindow.m_SaveRequest +=
                            new ContentWindow.StudyContentWindowdelegateSaveRequest(HH_NextButton_Clicked);
                        this.m_studyContentWindow.FormClosed +=
                            new FormClosedEventHandler(HH_FormClosed);
                        this.m_studyContentWindow.m_SavingStarted +=
                            new ContentWindow.StudyContentWindowdelegateSavingStarted(HH_SavingReportStarted);
                        this.m_studyContentWindow.m_SavingInProgress +=
                            new ContentWindow.StudyContentWindowdelegateSavingInProgress(HH_SavingReportInProgress);
                        this.m_studyContentWindow.m_SavingFinished +=
                            new ContentWindow.StudyContentWindowdelegateSavingFinished(HH_SavingReportFinished);

                        // Voice insert events reuse the saving-progress handler, which takes the
                        // same int argument.
                        this.m_studyContentWindow.eSetVoiceInsert +=
                            new ContentWindow.StudyContentWindowdelegateSetVoiceInsert(HH_SavingReportInProgress);
                        this.m_studyContentWindow.eGotoBookmark +=
                            new ContentWindow.StudyContentWindowdelegateGotoBookmark(HH_GotoBookmark);
                        this.m_studyContentWindow.ePlayerSpeak +=
                            new ContentWindow.StudyContentWindowdelegatePlayerSpeak(HH_PlayerSpeak);
                        this.m_studyContentWindow.ePlayerStop +=
                            new ContentWindow.StudyContentWindowdelegatePlayerStop(HH_PlayerStop);
                        this.m_studyContentWindow.ePlayerPlay +=
                            new ContentWindow.StudyContentWindowdelegatePlayerPlay(HH_PlayerPlay);
                        this.m_studyContentWindow.ePlayerPause +=
                            new ContentWindow.StudyContentWindowdelegatePlayerPause(HH_PlayerPause);

                        this.m_studyContentWindow.eSetBookmarkLimits +=
                            new ContentWindow.StudyContentWindowdelegateSetBookmarkLimits(HH_SetBookmarkLimits);
                        this.m_studyContentWindow.eResetLimits +=
                            new ContentWindow.StudyContentWindowdelegateResetLimits(HH_ResetLimits);
                        this.m_studyContentWindow.eLessonProgressInfo +=
                            new ContentWindow.StudyContentWindowdelegateLessonProgressInfo(HH_LessonProgressInfo);
                        this.m_studyContentWindow.eEnableSubtitles +=
                            new ContentWindow.StudyContentWindowdelegateEnableSubtitles(HH_EnableSubtitles);
                        this.m_studyContentWindow.eDisableSubtitles +=
                            new ContentWindow.StudyContentWindowdelegateDisableSubtitles(HH_DisableSubtitles);

                        this.m_studyContentWindow.eExerciseChanged +=
                            new ContentWindow.StudyContentWindowdelegateExerciseChanged(HH_ExerciseChanged);

                        // The configured height is applied only when non-zero.
                        if (this._htmlHeight != 0)
                        {
                            this.m_studyContentWindow.Height = _htmlHeight;
                        }


                        // The window is not shown here; HH_HTMLWindow_Load shows it once its
                        // document has loaded.
                        this.m_studyContentWindow.WebBrowserContentChanged += new EventHandler(HH_WebBrowserContentChanged);
                        this.m_studyContentWindow.DocumentCompleted += new EventHandler(HH_HTMLWindow_Load);


                        // Unlocked and enabled before content is opened, so the loaded page can be
                        // used straight away.
                        this.m_studyContentWindow.UnLock();
                        this.m_studyContentWindow.FormEnabled = true;

                        // The target is stored before OpenContent so it is set even if loading
                        // raises events at once.
                        this._htmlTarget = e;

                        this.m_studyContentWindow.OpenContent(this._htmlTarget);                        
                    }
                }

                /// <summary>
                /// Moves the player to a position relative to a bookmark
                /// </summary>
                /// <param name="nBookmark"></param>
                /// <param name="_offset"></param>
                private void HH_ChangeBookmark(int nBookmark, long _offset)
                {
                    // Seeks relative to a bookmark: reads the bookmark's time, adds the offset,
                    // stores the sum in a reserved property of a fresh property container, and
                    // fires the set-bookmark event with that container.
                    long time = 0;
                    // Time starts at 0 and stays 0 if the call leaves it unchanged.
                    _playerInterface.GetBookmarkPosition(nBookmark, ref time);

                    uint propertyContainer = _playerInterface.GetPropertyContainer();
                    // The container returned by GetPropertyContainer is what the following
                    // EventCall reads, so these two steps go together and in this order.
                    _playerInterface.SetPropertyInt( NCommon.TProperty.prRESERVED_VALUE_1, time + _offset, propertyContainer);

                    TError hRetCode = 0;
                    // The returned error code is not checked.
                    _playerInterface.EventCall(NCommon.TEventCall.etcSetBookMark, ref hRetCode, propertyContainer);

                }

                private void HH_HTMLWindow_Load(object sender, EventArgs e)
                {
                    // Sets a fixed student name on the window and applies it before the window is
                    // shown for the first time.
                    m_studyContentWindow.StudentName = "Marie";
                    m_studyContentWindow.ApplyStudentName();

                    // Content windows become visible only from this DocumentCompleted handler.
                    this.m_studyContentWindow.Show();
                }


                private void HH_WebBrowserContentChanged(object sender, EventArgs e)
                {
                    
                }

                private void HH_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
                {
                }

                private void HH_NextButton_Clicked(string p_strTargetHTML)
                {

                }


                private void HH_SavingReportStarted()
                {
 
                }

                private void HH_SavingReportInProgress(int p_nSomethingPercentage)
                {
 
                }

                private void HH_SavingReportFinished()
                {
                    
                }

                private void HH_GotoBookmark(int _nBookmark)
                {
                    // Bookmark numbers from the content window start at 1 while the player's start
                    // at 0; e.g. bookmark 3 seeks to index 2 plus an offset of 1.
                    HH_ChangeBookmark(_nBookmark - 1, 1);
                }

                /// <summary>
                /// Seeks to the start bookmark and then tells the player to pause between the two
                /// bookmarks; e.g. limits 2 to 5 become indices 1 and 4.
                /// </summary>
                private void HH_SetBookmarkLimits(int _nStart, int _nEnd)
                {
                    HH_ChangeBookmark(_nStart - 1, 1);
                    _playerInterface.EnablePauseBookmark(_nStart - 1, _nEnd - 1);
                }

                private void HH_ResetLimits()
                {
                     // Removes the pause limits set by HH_SetBookmarkLimits.
                     _playerInterface.DisablePauseBookmarks();
                }

                private void HH_EnableSubtitles(bool _bEnabled)
                {
                    // Writes 1 or 0 into the subtitle-button property using container 0, unlike
                    // HH_ChangeBookmark which creates a container first.
                    _playerInterface.SetPropertyInt(NCommon.TProperty.prEnableSubtitleButton, _bEnabled ? 1 : 0, 0);
                }

                #region Methods using COM client

                private void HH_PlayerPlay()
                {
                    NCommon.TError nError = 0;
                    // These four handlers each send one player event with container 0 and ignore
                    // the returned error.
                    _playerInterface.EventCall(NCommon.TEventCall.etcPlay, ref nError, 0);
                }

                private void HH_PlayerStop()
                {
                    NCommon.TError nError = 0;
                    _playerInterface.EventCall(NCommon.TEventCall.etcStop, ref nError, 0);
                }

                private void HH_PlayerSpeak()
                {
                    NCommon.TError nError = 0;
                    _playerInterface.EventCall(NCommon.TEventCall.etcCall_TTSman, ref nError, 0);
                }

                private void HH_PlayerPause()
                {
                    NCommon.TError nError = 0;
                    _playerInterface.EventCall(NCommon.TEventCall.etcPause, ref nError, 0);
                }

                #endregion

                private void HH_LessonProgressInfo(string info)
                {

                }

                private void HH_EnableSubtitles()
                {
                    // This parameterless overload is the one bound to eEnableSubtitles; the bool
                    // overload sets the player's subtitle button instead.
                    EnableSubtitles();
                }

                private void HH_DisableSubtitles()
                {
                    DisableSubtitles();
                }

                private void HH_ExerciseChanged()
                {

                }
                #endregion // TextWindow Delegate Methods

                /// <summary>
                /// Registers a new annotation.
                /// Video annotations get a VideoForm, image annotations get an ImageControl.
                /// </summary>
                /// <param name="annotation"></param>
                private void ShowAnnotation(NCommon.IPlayerAnnotation annotation)
                {
                        int videoWidth, videoHeight;

                        // Video-like track types get a VideoForm built around the annotation's own
                        // form; the later image check is separate, so an annotation could match
                        // both.
                        if (CheckAnnotationType(AnnotationKind.AV_TRACK, annotation))
                        {


                            // Invite annotations must bring a form; without one the event is
                            // logged and nothing is registered. Invite forms get a control box,
                            // taskbar entry and minimize button.
                            if (annotation.iType == NCommon.TAnnotationType.atInvite)
                            {
                                if (annotation.iForm == null)
                                {
                                    Logger.LoggerClient.Log.LogWarning(GetType().Namespace, "iForm == null");
                                    return;
                                }
                                annotation.iForm.ControlBox = true;
                                annotation.iForm.ShowInTaskbar = true;
                                annotation.iForm.MinimizeBox = true;

                            }

                            // Every video popup takes the presentation title and the parent's
                            // icon.
                            annotation.iForm.Text = _cTitle;  //    names the new popup windoe from _cTitle
                            annotation.iForm.Icon = _parentForm.Icon;
                        // Register events
                            annotation.iForm.LocationChanged += new EventHandler(Form_SaveLocation);
                            annotation.iForm.VisibleChanged += new EventHandler(Form_ShowVideo);
                            annotation.iForm.MouseWheel += new MouseEventHandler(Form_ResizeAndCache);                            
                            annotation.iForm.Activated += new EventHandler(Form_OnActivated);
                            annotation.iForm.SizeChanged += new EventHandler(Player_OnActivated);
                            // The forwarded event depends on the track type: the video stream
                            // moves raise VideoStreamLocationChanged, every other video type
                            // raises ProgramTrackVideoLocationChanged.
                            if (annotation.iAVQTrackType == NCommon.TAVQTrackType.avqtVideostream)
                                annotation.iForm.LocationChanged += new EventHandler(StreamVideoLocationChanged_Callback);
                            else
                                annotation.iForm.LocationChanged += new EventHandler(ProgramTrackVideoLocationChanged_Callback);

                            videoWidth = annotation.VideoWidth;
                            videoHeight = annotation.VideoHeight;

                            // An unknown size, either dimension 0, falls back to 768 by 480.
                            if (videoWidth == 0 || videoHeight == 0)
                            {
                                videoWidth = 768;
                                videoHeight = 480;
                            }

                            DockHelper.FormDockHelper.DockLocation dockLocation = DockHelper.FormDockHelper.DockLocation.Undocked;

                            // Docked video goes into the side panel; otherwise each dimension is
                            // clamped separately to half the working area of the parent's screen.
                            if (DockWindows)
                            {
                                dockLocation = DockHelper.FormDockHelper.DockLocation.SidePanel;
                            }
                            else
                            {
                                // E.g. a 1920 by 1040 working area limits video to 960 by 520, so
                                // a 1280 by 720 video becomes 960 by 520 here, before the docker
                                // adjusts it.
                                Screen scr = Screen.FromControl(_parentForm);

                                // Resize to fit screen
                                if (videoWidth > scr.WorkingArea.Width / 2)
                                    videoWidth = scr.WorkingArea.Width / 2;
                                if (videoHeight > scr.WorkingArea.Height / 2)
                                    videoHeight = scr.WorkingArea.Height / 2; 
                            }

                            // The client size is set before the VideoForm is built, so the docker
                            // sees the clamped size.
                            annotation.iForm.ClientSize = new System.Drawing.Size(videoWidth, videoHeight);

                            // Only the chroma track type lets the window stretch; every other
                            // video type keeps its aspect ratio.
                            bool bKeepAspectRatio = annotation.iAVQTrackType != NCommon.TAVQTrackType.avqtVidechroma;
                            


                            // The final true and the dock location configure the wrapper; the
                            // docker calls below operate on it.
                            VisualPlayer.Class.VideoForm myForm = new VisualPlayer.Class.VideoForm(
                                _parentForm, annotation.iForm, annotation.iOwner, dockLocation, true);
                            // The fit to screen always runs with the aspect ratio kept, and the
                            // per-type setting is applied only afterwards for later resizes.
                            myForm.Docker.SetKeepAspectRatio(true);
                            myForm.Docker.ResizeToFitScreen();    
                            myForm.Docker.SetKeepAspectRatio(bKeepAspectRatio);

                            // Each id may hold only one video form; a second show for the same id
                            // throws, and HandleAnnotations logs it.
                            if (_videoFormWindows.ContainsKey((int)annotation.iId))
                            {
                                throw new Exception("addAnnoToPlayerDB: ShowVideoForm(): trying to display video that is already being displayed. Which the programtrack should not call at the same time. (Possible logic error).");
                            }

                            // Ids are cast to int for the key, as in every lookup in this class.
                            _videoFormWindows.Add((int)annotation.iId, myForm);
                        }

                        // Image
                        if (annotation.iType == NCommon.TAnnotationType.atImage)
                        {
                            DockHelper.FormDockHelper.DockLocation dockLocation = DockHelper.FormDockHelper.DockLocation.Undocked;

                            if (DockWindows)
                            {
                                dockLocation = DockHelper.FormDockHelper.DockLocation.SidePanel;

                            }

                            // The image window is created hidden; HandleReplacement loads the
                            // picture and shows it.
                            Forms.ImageControl imageWindow = new Forms.ImageControl(_parentForm, dockLocation);

                            // Image windows may grow to at most half the parent's current size,
                            // e.g. a 1200 by 800 parent allows 600 by 400.
                            imageWindow.Docker.UpdateMaxSize(new Size(_parentForm.Width / 2, _parentForm.Height / 2));

                            // Dictionary.Add throws for an id that is already registered.
                            _imageWindows.Add((int)annotation.iId, imageWindow);


                        }
                }

                private void Form_SizeChanged(object sender, EventArgs e)
                {
                }

                /// <summary>
                /// Shows the video form of a video annotation, if it is enabled.
                /// </summary>
                /// <param name="pEventArgs"></param>
                private void ShowVideoForm(PlayerAnnotationEventArgs pEventArgs)           
                {
                    // Only video-type annotations with a registered form are shown; the size is
                    // logged in every video case, even when no form is found.
                    NCommon.IPlayerAnnotation annotation = pEventArgs.Annotation;

                    if (CheckAnnotationType(AnnotationKind.AV_TRACK, annotation))
                    {
                        VideoForm myVideoForm = FindVideoForm(annotation);

                        if (myVideoForm != null)
                        {
                            // A form whose video is disabled stays as it is.
                            if (myVideoForm.Video.Enabled)
                            {
                                RefreshAndShowVideo(myVideoForm);
                            }
                        }


                        Logger.LoggerClient.Log.LogInformation(GetType().Namespace,
                            "video size " + Convert.ToString((annotation.VideoWidth)) + " x " + Convert.ToString(annotation.VideoHeight));
                    }
                }



                /// <summary>
                /// Removes the video form of the annotation from the list
                /// </summary>
                /// <param name="annotation"></param>
                private void DeregisterAnnotation(NCommon.IPlayerAnnotation annotation)
                {
                    // Drops the entry without hiding or disposing the form.
                    if (_videoFormWindows.ContainsKey((int)annotation.iId))
                    {
                        _videoFormWindows.Remove((int)annotation.iId);
                    }
                }

                /// <summary>
                /// Returns the image window of the annotation or null
                /// </summary>
                /// <param name="annotation"></param>
                private Forms.ImageControl FindImageWindow(NCommon.IPlayerAnnotation annotation)
                {
                    // Returns null for an unknown id so callers can skip missing windows.
                    if (_imageWindows.ContainsKey((int)annotation.iId))
                    {
                        return _imageWindows[(int)annotation.iId];
                    }

                    return null;
                }

                /// <summary>
                /// Disposes the image window of the annotation and removes it from the list
                /// </summary>
                /// <param name="annotation"></param>
                private void DeregisterImageWindow(NCommon.IPlayerAnnotation annotation)
                {
                    // Unlike video forms, image windows are disposed when deregistered.
                    if (_imageWindows.ContainsKey((int)annotation.iId))
                    {
                        _imageWindows[(int)annotation.iId].Dispose();
                        _imageWindows.Remove((int)annotation.iId);
                    }
                }

                /// <summary>
                /// Hide Video, image, text or subtitle
                /// </summary>
                /// <param name="annotation"></param>
                private void HideAnnotation(NCommon.IPlayerAnnotation annotation)
                {
                    VideoForm myVideoForm;


                    // The video step and the type switch below are independent, so one annotation
                    // can hide both a video form and another window.
                    if (CheckAnnotationType(AnnotationKind.AV_TRACK, annotation))
                    {
                        // Forms not found (null) are skipped inside HideVideoForm.
                        myVideoForm = FindVideoForm(annotation);

                        HideVideoForm(myVideoForm);
                    }

                    switch (annotation.iType)
                    {
                        // A subtitle hide acts only while subtitles are enabled and a window
                        // exists; the window is hidden, not disposed.
                        case NCommon.TAnnotationType.atSubtitle:
                            {
                                    if (_subtitlesEnabled && _subtitleWindow != null)
                                    {
                                        _subtitleWindow.Visible = false;
                                    }                            
                            }
                            break;
                        case NCommon.TAnnotationType.atImage:
                            {                                                               
                                Forms.ImageControl imageWindow = FindImageWindow(annotation);
                                if (imageWindow != null)
                                    imageWindow.Hide();
                            }
                            break;
                        case NCommon.TAnnotationType.atText:
                            {
                                ToggleTextWindow(false, null);                                
                            }
                            break;
                        // A subtitle toggle hides the window whether or not subtitles are enabled.
                        case NCommon.TAnnotationType.atSubtitleToggle:
                            {
                                if (_subtitleWindow != null)
                                {
                                    _subtitleWindow.Visible = false;
                                }
                            }
                            break;
                    }
                 
                }



                /// <summary>
                /// Removes the annotation from the video and image lists
                /// </summary>
                /// <param name="annotation"></param>
                private void DeleteAnnotation(NCommon.IPlayerAnnotation annotation)
                {
                    // Deleting an invite closes the subtitle and note windows through their show
                    // properties.
                    switch (annotation.iType)
                    {
                        case NCommon.TAnnotationType.atInvite:
                            ShowSubtitle = false;
                            ShowNote = false;

                            break;
                    }

                    // Video forms are only removed from the dictionary; they remain in whatever
                    // visibility state they had.
                    if (CheckAnnotationType(AnnotationKind.AV_TRACK, annotation))
                    {
                        DeregisterAnnotation(annotation);
                    }

                    // The property kind matches image annotations only, so this disposes their
                    // window.
                    if (CheckAnnotationType(AnnotationKind.PROPERTY, annotation))
                    {
                        DeregisterImageWindow(annotation);
                    }
                    

                }

                /// <summary>
                /// Handles what is in the data-field of en Annotation
                /// </summary>
                /// <param name="pEventArgs"></param>
                private void HandleReplacement(PlayerAnnotationEventArgs pEventArgs)
                {
                    // Applies the annotation's data to its window by type, then always refreshes a
                    // video form for video-type annotations.
                    NCommon.IPlayerAnnotation annotation = pEventArgs.Annotation;
                    NCommon.TAnnotationType annotationType = annotation.iType;
                    switch (annotationType)
                    {
                        case NCommon.TAnnotationType.atSubtitle:
                            {
                                // While subtitles are disabled the new subtitle text is dropped,
                                // not stored for later.
                                if (_subtitlesEnabled)
                                {
                                    // Setting this on every subtitle runs
                                    // ToggleSubtitleWindow(true), which creates the window if
                                    // needed, shows it and recomputes layout.
                                    ShowSubtitle = true;

                                    // Is subtitle window shown
                                    if (_subtitleWindow != null && _subtitleWindow.Visible == false)
                                    {
                                        // Shows a window that exists but is hidden, e.g. one
                                        // hidden by a subtitle hide.
                                        H_ShowSubtitleWindow();
                                    }

                                    

                                    if (_subtitleWindow != null)
                                    {
                                        // The annotation's data string is the subtitle text.
                                        _subtitleWindow.SetProperty(Forms.SubtitleWinProperty.Subtitle, annotation.iData);
                                    }
                                }
                                break;
                            }
                        case NCommon.TAnnotationType.atImage:

                            // The window must have been registered by an earlier show event;
                            // otherwise a warning is logged and nothing is shown.
                            Forms.ImageControl imageWindow = FindImageWindow(annotation);

                            if (imageWindow != null)
                            {                                                                                      
                                imageWindow.Icon = _parentForm.Icon;
                                imageWindow.Text = _imageTitle;

                                try
                                {
                                    // Loads the picture from the annotation's file name; a missing
                                    // or unreadable file throws.
                                    imageWindow.Picture = System.Drawing.Image.FromFile(annotation.iFilename);
                                }
                                catch (Exception e)
                                {
                                    Logger.LoggerClient.Log.LogError(GetType().Namespace, 
                                        "HandleReplacement: " + Convert.ToString(e));
                                    // The load error is logged here and rethrown, so
                                    // HandleAnnotations logs it a second time and the window is
                                    // not shown.
                                    throw e;
                                }

                                // The owner is set before Show so the image window stays with the
                                // parent form.
                                imageWindow.Owner = _parentForm;
                                imageWindow.Show();

                            }
                            else
                            {
                                Logger.LoggerClient.Log.LogWarning(GetType().Namespace, 
                                    "atImage: imageDic does not contains key");
                            }
                            break;

                        case NCommon.TAnnotationType.atText:
                            // Does nothing unless the text window was created by ShowNote or
                            // SetPropertyBool(Text, true).
                            ToggleTextWindow(true, annotation.iData);                          
                            break;

                        // Shows or disposes the subtitle window according to _subtitlesEnabled,
                        // then sets ShowSubtitle to the same value, which runs the toggle again.
                        case NCommon.TAnnotationType.atSubtitleToggle:

                            ToggleSubtitleWindow(_subtitlesEnabled);
                            ShowSubtitle = _subtitlesEnabled;
                            break;

                        
                        // Black bar annotations need no window work.
                        case NCommon.TAnnotationType.atBlackBarBottom:
                        case NCommon.TAnnotationType.atBlackBarTop:
                            break;

                    }

                    // FindVideoForm may return null here; RefreshAndShowVideo returns at once in
                    // that case.
                    if (CheckAnnotationType(AnnotationKind.AV_TRACK, annotation))
                    {
                        VideoForm myVideoForm = FindVideoForm(annotation);
                        RefreshAndShowVideo(myVideoForm);
                    }
                }


                /// <summary>
                /// Stores the location of the SubtitleWindow and shrinks it
                /// so it stays inside the working area
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void SubtitleWindowLocationChanged(object sender, EventArgs e)
                {
                    // Records the new location, then shrinks the window if its bottom edge passes
                    // the primary working area.
                    Form subs = (Form)sender;
                    _windowLocation = subs.Location;

                    // E.g. working-area height 1000, window at Y 900 and 200 high: 1100 is over
                    // 1000, so the scale is 100 / 200 = 0.5 and the window becomes 100 high with
                    // its width halved.
                    if (subs.Location.Y + subs.Height > Screen.PrimaryScreen.WorkingArea.Height)
                    {
                        // This calculate how much smaller the windows should be
                        float _scale = (float)(Screen.PrimaryScreen.WorkingArea.Height - subs.Location.Y) / subs.Height;
                        // Both sides are scaled by the same factor so the window keeps its
                        // proportions.
                        subs.Height = (int)(subs.Height * _scale);
                        subs.Width  = (int)(subs.Width * _scale);

                    }
                }

                private void InitializeAnnotation(NCommon.IPlayerAnnotation annotation)
                {
                    // Puts the window of each annotation type back to an empty or hidden state
                    // when the player reports a duration.
                    switch (annotation.iType)
                    {
                        // Clears the subtitle text and hides the window, regardless of whether
                        // subtitles are enabled.
                        case NCommon.TAnnotationType.atSubtitle:
                            {
                                if (_subtitleWindow != null)
                                {
                                    _subtitleWindow.SetProperty(Forms.SubtitleWinProperty.Subtitle, null);
                                    _subtitleWindow.Visible = false;                                    
                                }
                                break;
                            }
                        // For an invite with a registered video form, the existing subtitle window
                        // gets a control box; a null reference inside is logged and ignored.
                        case NCommon.TAnnotationType.atInvite:
                            {
                     

                                    try
                                    {
                                        if (FindVideoForm(annotation) != null)
                                        {
                                            if (_subtitleWindow != null)
                                            {
                                                _subtitleWindow.ControlBox = true;
                                                
                                            }
                                        }
                                    }
                                    catch (NullReferenceException)
                                    {
                                        Logger.LoggerClient.Log.LogInformation(GetType().Namespace,
                                            "InitializeAnnotation: NullRefException");
                                        // do nothing...
                                    }

                            }
                            break;
                        // Image windows are only hidden here; they stay registered.
                        case NCommon.TAnnotationType.atImage:
                            {
                                Forms.ImageControl imageWindow = FindImageWindow(annotation);
                                if (imageWindow != null)
                                    imageWindow.Hide();
                            }
                            break;
                        case NCommon.TAnnotationType.atText:
                            {
                                ToggleTextWindow(false, null);                                
                            }
                            break;
                        // The toggle disposes the subtitle window and then clears the show flag,
                        // which runs the same toggle a second time with no window left.
                        case NCommon.TAnnotationType.atSubtitleToggle:
                            {
                                ToggleSubtitleWindow(false);
                                ShowSubtitle = false;
                            }
                            break;

                        // These types and any other need no initialization.
                        case NCommon.TAnnotationType.atSubtitleUpdate:
                        case NCommon.TAnnotationType.atVideo:
                        default:
                            {
                                // Should not be anything to initialize
                            }
                            break;
                    }
                }

                /// <summary>
                /// Creates the subtitle window if it does not exist
                /// </summary>
                public void InitializeSubtitleWindow()
                {
                    // Must run on the parent's UI thread; from another thread it queues itself and
                    // returns. It reads _parentForm without a null check, so Open must have been
                    // called.
                    if (_parentForm.InvokeRequired)
                    {
                        _parentForm.BeginInvoke(new Action(InitializeSubtitleWindow));
                        return;
                    }
                    
                    if (_subtitleWindow == null)
                    {
                        // Creates the window once; the style guide is passed by reference. The
                        // window is not shown here.
                        _subtitleWindow = new Forms.SubtitleWindow(ref _styleGuide);
                        _subtitleWindow.Owner = _parentForm;

                        // When the subtitle window loses activation, SubtitleWindow_OnActivate
                        // activates it again.
                        _subtitleWindow.Deactivate += new EventHandler(SubtitleWindow_OnActivate);
                        
                    }
                }

                /// <summary>
                /// Show or hide the subtitle window
                /// </summary>
                /// <param name="status">if true it is shown else it is hiden</param>
                private void ToggleSubtitleWindow(bool status)
                {
                    // Before Open there is no parent, so toggling does nothing.
                    if (_parentForm == null)
                    {
                        return;
                    }

                    // Off the UI thread the call is queued with BeginInvoke and returns before the
                    // window changes.
                    if (_parentForm.InvokeRequired)
                    {
                        // Want to get it running asynchronic
                        _parentForm.BeginInvoke(new Action<bool>(ToggleSubtitleWindow), new object[]{status} );
                        return;
                    }
                    

                    // Showing creates the window if needed; since this code already runs on the UI
                    // thread, InitializeSubtitleWindow creates it at once.
                    if (status == true)
                    {                        
                        if (_subtitleWindow == null)
                        {
                            InitializeSubtitleWindow();
                        }

                        if (_subtitleWindow != null)
                        {

                            // The subtitle title is set only when at least one video form is
                            // registered; it reads the dictionary created by Open.
                            if (_videoFormWindows.Count > 0)
                            {                                
                                _subtitleWindow.SetProperty(Forms.SubtitleWinProperty.TitleText , _subtitleTitle);
                            }



                            // H_ShowSubtitleWindow shows only while _showSubtitle is true; the
                            // ShowSubtitle setter sets the field before calling here, so the
                            // window appears.
                            H_ShowSubtitleWindow();
                            _subtitleWindow.ControlBox = true;
                            // Layout is recomputed after showing so the window is placed on the
                            // visible video.
                            DelayVideoForm();
                            
                        }
                    }
                    else
                    {
                        // Turning subtitles off disposes the window and clears the field, so the
                        // next show builds a new one.
                        if (_subtitleWindow != null)
                        {
                            _subtitleWindow.Hide();

                            _subtitleWindow.Dispose();
                            _subtitleWindow = null;
                        }
                    }
                }

                private void SubtitleWindow_OnActivate(object sender, EventArgs e)
                {
                    // Re-activates the subtitle window only while its owner is visible.
                    if (_subtitleWindow != null && _subtitleWindow.Owner != null && _subtitleWindow.Owner.Visible == true)
                    {
                        // Somewhere between the mousebutton is pressed up and the code in here is reeached 
                        // we loose the currently focused window. 
                        _subtitleWindow.Activate();
                    }
                }

                /// <summary>
                /// Creates or disposes the TextWindow
                /// </summary>
                /// <param name="status"></param>
                private void ToggleTextWindow(bool status)
                {
                    // Creates or disposes the note window; creating it does not show it, which
                    // ToggleTextWindow(bool, string) does.
                    if (_parentForm == null)
                    {
                        return;
                    }

                    if (_parentForm.InvokeRequired)
                    {
                        // Want to get it running asynchronic
                        _parentForm.BeginInvoke(new Action<bool>(ToggleTextWindow), new object[] { status });
                        return;
                    }
  

                    // False disposes the window, so text shown earlier is lost.
                    if (status == false)
                    {
                        if (_textWindow != null)
                        {
                            _textWindow.Dispose();
                            _textWindow = null;
                        }
                    }
                    else
                    {
                        // An existing window is kept, so repeated true calls do not create a
                        // second one.
                        if (_textWindow == null)
                        {
                            DockHelper.FormDockHelper.DockLocation dockLocation = DockHelper.FormDockHelper.DockLocation.Undocked;
                            if (DockWindows)
                            {
                                dockLocation = DockHelper.FormDockHelper.DockLocation.SidePanel;
                            }
                            // Note windows use SidePanel when docking, like video and image
                            // windows.
                            _textWindow = new Forms.TextControl(_parentForm, dockLocation);
                            _textWindow.Icon = _parentForm.Icon;
                            _textWindow.Text = _textTitle;
                            _textWindow.Owner = _parentForm;
                        }
                    }
                }

                /// <summary>
                /// Shows the TextWindow with the given text or hides it
                /// </summary>
                /// <param name="showing"></param>
                /// <param name="text"></param>
                private void ToggleTextWindow(bool showing, string text)
                {
                    // Without a window created by ShowNote, showing or hiding text does nothing.
                    if (_textWindow == null)
                    {
                        return;
                    }

                    if (showing)
                    {
                        // The text is set before Show so the window never appears with old text.
                        _textWindow.TextData = text;
                        _textWindow.Show();
                        return;
                    }

                    _textWindow.Hide();
                }

                /// <summary>
                /// Returns the VideoForm of the annotation or null
                /// </summary>
                /// <param name="e"></param>
                private VideoForm FindVideoForm(NCommon.IPlayerAnnotation e)
                {
                    // Looks up by annotation id; returns null when the id was never shown, was
                    // deleted, or was cleared by Reset.
                    if (_videoFormWindows.ContainsKey((int)e.iId))
                        return _videoFormWindows[(int)e.iId];
                    else
                        return null;
                }


                #region Private helper methods
                /// <summary>
                /// AV_TRACK means one of four video track types, whatever the annotation type;
                /// PROPERTY matches image annotations only. Other kinds return false.
                /// </summary>
                private bool CheckAnnotationType(AnnotationKind check, NCommon.IPlayerAnnotation annotation)
                {
                    bool result = false;
                    switch(check)
                    {
                        case AnnotationKind.AV_TRACK:
                            if 
                            (
                                annotation.iAVQTrackType == TAVQTrackType.avqtVideo || 
                                annotation.iAVQTrackType == TAVQTrackType.avqtVideoVQA || 
                                annotation.iAVQTrackType == TAVQTrackType.avqtVideostream || 
                                annotation.iAVQTrackType == TAVQTrackType.avqtVidechroma 
                            )
                            {
                                result = true;
                            }
                            break;
                        case AnnotationKind.PROPERTY:
                            // Only the annotation type is checked here, not the track type.
                            if (annotation.iType == NCommon.TAnnotationType.atImage)
                                result = true;
                            break;
                    }

                    return result;
                }


                /// <summary>
                /// Moves the form to the given position
                /// </summary>
                /// <param name="form">Form</param>
                /// <param name="p">Point</param>
                private void SetPositionOfForm(Form form, Point p)
                {
                    // Logs and then moves the form; Invalidate(true) repaints its children as
                    // well.
                    Logger.LoggerClient.Log.LogInformation(GetType().Namespace,
                        "SetPositionOfForm() cached_position.X = " + Convert.ToString(p.X) + "; cached_position.Y = " + Convert.ToString(p.Y) );

                    form.Location = new System.Drawing.Point(p.X, p.Y);
                    form.Invalidate(true);
                }

                /// <summary>
                /// Switches the subtitle window between an overlay style on video (borderless, on
                /// top, near-black, left margin 50) and a normal white sizable window centred on
                /// the screen.
                /// </summary>
                private void AdjustSubtitleForVideo (bool showSubtitle)
                {
                    if (_subtitleWindow == null)
                        return;

                    _subtitleWindow.subtitleUI.bVideoWindow = showSubtitle;

                    if (showSubtitle)
                    {
                        // The first switch to overlay saves the window size; the switch back
                        // restores it once and clears the saved value.
                        if (_subtitleWindowSize.Height == 0 && _subtitleWindowSize.Width == 0)
                            _subtitleWindowSize = _subtitleWindow.Size;

                        _subtitleWindow.TopMost = true;
                        _subtitleWindow.ControlBox = false;
                        _subtitleWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                        // Window and panel get the same near-black colour so the overlay shows one
                        // background.
                        _subtitleWindow.BackColor = System.Drawing.Color.FromArgb(1, 1, 1);
                        _subtitleWindow.subtitleUI.BackColor = System.Drawing.Color.FromArgb(1, 1, 1);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.MarginLeftTextBox, 50);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.PanelColour, 
                            System.Drawing.Color.FromArgb(1, 1, 1));
                        _subtitleWindow.BringToFront();
                        _subtitleWindow.Invalidate(true);
                        
                    }
                    else
                    {
                        // Restores only a saved size with both sides positive.
                        if (_subtitleWindowSize.Height > 0 && _subtitleWindowSize.Width > 0)
                        {
                            _subtitleWindow.Size = _subtitleWindowSize;
                            _subtitleWindowSize = new System.Drawing.Size(0, 0);
                        }

                        _subtitleWindow.ControlBox = true;
                        _subtitleWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
                        _subtitleWindow.BackColor = System.Drawing.Color.White;
                        _subtitleWindow.subtitleUI.BackColor = System.Drawing.Color.White;
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.MarginLeftTextBox, 0);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.PanelColour, System.Drawing.Color.White);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.Font, 0.0f);
                        
                        // Without video the window is moved to the screen centre computed in the
                        // constructor.
                        SetPositionOfForm(_subtitleWindow, _screenCenter);
                    }
                }

                /// <summary>
                /// Makes the subtitle window as wide as the visible video form
                /// </summary>
                private void AdjustSubtitleWidth()
                {
                    // Uses the first visible video form; with none, or no subtitle window, nothing
                    // changes.
                    VisualPlayer.Class.VideoForm myForm = FindVideoForm();

                    if (_subtitleWindow != null && myForm != null)
                    {
                        // The window is compared with the video's full size, but only the width is
                        // changed.
                        if (!_subtitleWindow.Size.Equals(myForm.Video.Size))
                        {
                            int width = myForm.Video.Width;
                            _subtitleWindow.Size = new Size(width, _subtitleWindow.Size.Height);
                        }
                    }
                }


                private void Form_SaveLocation(System.Object sender, System.EventArgs e)
                {
                }

                /// <summary>
                /// Resizes the video form with the mouse wheel
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void Form_ResizeAndCache(System.Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    // Resizes the video form by 5 percent per wheel notch, keeping the ratio of
                    // its sides.
                    Logger.LoggerClient.Log.LogInformation(GetType().Namespace,
                        "Form_ResizeAndCache ()");


                    // So we dont have to cast it everywhere
                    Form form = (Form)(sender);

                    // Delta is divided before multiplying, e.g. 120 gives 5, -240 gives -10, and
                    // 60 gives 0 with no resize.
                    int percentageToPerform = (e.Delta / 120) * 5;
                
                    // A forward notch shrinks and a backward notch grows, e.g. 800 by 500 becomes
                    // 760 by 475 for Delta 120 and 840 by 525 for Delta -120.
                    SetWindowSize(form, form.ClientSize.Width * (100 - percentageToPerform) / 100,
                                      form.ClientSize.Height * (100 - percentageToPerform) / 100);
                   
                }

                private void Form_OnActivated(object sender, EventArgs e)
                {
                    Logger.LoggerClient.Log.LogInformation(GetType().Namespace,
                        "Form_OnActivated()");
                }

                /// <summary>
                /// Attached to each video form's SizeChanged, so every resize recomputes subtitle
                /// and image layout.
                /// </summary>
                private void Player_OnActivated(object sender, EventArgs e)
                {
                    Logger.LoggerClient.Log.LogInformation(GetType().Namespace, 
                        "Player_OnActivated()");
                    DelayVideoForm();
                }

                /// <summary>
                /// Logs the deactivation; a failure while logging is logged under the
                /// DelayVideoForm label and rethrown.
                /// </summary>
                private void Player_OnDeactivated(object sender, System.ComponentModel.CancelEventArgs e)
                {
                    try
                    {
                        Logger.LoggerClient.Log.LogInformation(GetType().Namespace, 
                            "Player_OnDeactivated()");

                        Logger.LoggerClient.Log.LogInformation(GetType().Namespace, 
                            "Player_OnDeactivated()");
                    }
                    catch (Exception error)
                    {
                        Logger.LoggerClient.Log.LogError(GetType().Namespace, 
                            "DelayVideoForm " + Convert.ToString(error));
                        throw error;
                    }
                }


                private void Player_OnBeginningEdit(object sender, EventArgs e)
                {

                }


                private void bw_WorkComplete(object sender, EventArgs e)
                {
                    
                }
    
                private void bw_PerformWork(object sender, EventArgs e)
                {
                }

                private void DelayVideoForm()
                {
                    // Recomputes layout around the first visible video form: caps video sizes,
                    // restyles the subtitle window and re-parents docked image windows.
                    VisualPlayer.Class.VideoForm myForm = FindVideoForm();

                    // With a study content window open, video forms are limited to the parent's
                    // size; otherwise a zero size is passed.
                    if (m_studyContentWindow != null)
                    {
                        ResizeForms(true);
                    }
                    else
                    {
                        ResizeForms(false);
                    }

                    // Both run on the visible video form found above. The first sets the subtitle
                    // look and size; the second moves docked image windows onto the video, the
                    // subtitle, or the parent, in that order of preference.
                    AdjustSubtitleForVideo(myForm);
                    AdjustImageWindowsForVideo(myForm, _subtitleWindow);
                }

                /// <summary>
                /// Applies the same maximum size to every registered video form.
                /// </summary>
                private void ResizeForms(bool _bShrink)
                {
                    foreach (VisualPlayer.Class.VideoForm vidForm in _videoFormWindows.Values)
                    {
                        Size maxSize;

                        if (_bShrink)
                        {
                                // The cap is the parent's current outer size, read anew on each
                                // call.
                                maxSize = new Size(_parentForm.Width, _parentForm.Height);
                        }
                        else
                        {
                            maxSize = new Size(0, 0);
                        }

                         vidForm.Docker.UpdateMaxSize(maxSize);
                    }
                }

                /// <summary>
                /// Returns the visible VisualPlayer.Class.VideoForm 
                /// </summary>
                /// <returns>VisualPlayer.Class.VideoForm or null</returns>
                private VisualPlayer.Class.VideoForm FindVideoForm()
                {
                    // Returns the first form in dictionary order whose video is visible, or null;
                    // with several visible videos the choice follows that order.
                    foreach (VisualPlayer.Class.VideoForm form in _videoFormWindows.Values)
                    {
                        if (form.Video.Visible)
                        {
                            return form;                            
                        }
                    }

                    return null;
                }


                /// <summary>
                /// Only when docking: each image window is moved to the visible video, else the
                /// subtitle window, else the parent.
                /// </summary>
                private void AdjustImageWindowsForVideo(VisualPlayer.Class.VideoForm _videoForm, Forms.SubtitleWindow _sub)
                {
                    // Undocked image windows stay where they are.
                    if (!DockWindows)
                        return;

                    foreach (Forms.ImageControl imageWindow in _imageWindows.Values)
                    {
                        Form form;
                        // The same target form is chosen for every image window in the loop.
                        if (_videoForm != null)
                        {
                            form = _videoForm.Video;
                        }
                        else if (_sub != null)
                        {
                            form = _sub;
                        } else
                        {
                            form = _parentForm;
                        }
                        imageWindow.Docker.SwitchParentForm(form);
                    }
                }

                /// <summary>
                /// Overload used by DelayVideoForm: sizes and docks the subtitle window relative to
                /// the visible video, or restores a normal window on the parent when no video is
                /// visible.
                /// </summary>
                private void AdjustSubtitleForVideo(VisualPlayer.Class.VideoForm _videoForm)
                {

                    if (this._subtitleWindow == null)
                        return;

                    // Tells the subtitle control whether it is drawn over a video.
                    this._subtitleWindow.subtitleUI.bVideoWindow = _videoForm != null;

                    if (_videoForm != null)
                    {
                        _subtitleWindow.TopMost = true;
                        _subtitleWindow.ControlBox = false;
                        _subtitleWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                        _subtitleWindow.BackColor = System.Drawing.Color.FromArgb(1, 1, 1);
                        _subtitleWindow.subtitleUI.BackColor = System.Drawing.Color.FromArgb(1, 1, 1);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.MarginLeftTextBox, 50);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.PanelColour,
                            System.Drawing.Color.FromArgb(1, 1, 1));
                        // Font size is 5 percent of the video height, e.g. a 480-high video gives
                        // 24.
                        _subtitleWindow.subtitleUI.SetProperty(
                                                VisualPlayer.Control.SubtitlePropertyType.Font,
                                                (float)(_videoForm.Video.Height * 0.05));

                        // E.g. for a 768 by 480 video the window becomes 737 wide and 96 high.
                        _subtitleWindow.Width = (int)(_videoForm.Video.Width * 0.96);
                        _subtitleWindow.Height = (int)(_videoForm.Video.Height * 0.2);
                        _subtitleWindow.Docker.SwitchParentForm(_videoForm.Video);
                        // The window is docked to the video and offset 20 right and one window
                        // height up, e.g. (20, -96) for a 480-high video, so it sits over the
                        // video's lower part.
                        _subtitleWindow.Docker.SetDockOffset(
                            new Point(20, (int)(-_videoForm.Video.Height * 0.2)));


                        _subtitleWindow.BringToFront();
                        _subtitleWindow.Invalidate(true);

                    }
                    else
                    {
                        // Restores a saved size if one is recorded; the width and height set below
                        // then apply.
                        if (_subtitleWindowSize.Height > 0 && _subtitleWindowSize.Width > 0)
                        {
                            _subtitleWindow.Size = _subtitleWindowSize;
                            _subtitleWindowSize = new System.Drawing.Size(0, 0);
                        }

                        _subtitleWindow.ControlBox = true;
                        _subtitleWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
                        _subtitleWindow.BackColor = System.Drawing.Color.White;
                        _subtitleWindow.subtitleUI.BackColor = System.Drawing.Color.White;
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.MarginLeftTextBox, 0);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.PanelColour, System.Drawing.Color.White);
                        _subtitleWindow.subtitleUI.SetProperty(
                            VisualPlayer.Control.SubtitlePropertyType.Font, 0.0f);
                        // When not docking, the window is detached from any parent form.
                        _subtitleWindow.Docker.SwitchParentForm(DockWindows ? _parentForm : null);
                        _subtitleWindow.Docker.SetDockOffset(new Point(0, 0));

                        // Undocked the width is a quarter of the parent, docked the full parent
                        // width; the height is a third either way, e.g. a 1200 by 900 parent gives
                        // 300 by 300 undocked.
                        if (!_dockWindows)
                        {
                            _subtitleWindow.Width = _parentForm.Width / 4;
                        }
                        else
                        {
                            _subtitleWindow.Width = _parentForm.Width;
                        }
                        _subtitleWindow.Height = _parentForm.Height / 3;

                        _subtitleWindow.BringToFront();
                        _subtitleWindow.Invalidate(true);
                    }

                }

                /// <summary>
                /// Show and Hide of VideoForm when player Show/Hide
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void Form_ShowVideo(object sender, EventArgs e)
                {
                    // Attached to VisibleChanged of every video form, so showing or hiding a video
                    // re-runs the layout.
                    Form form = (Form)sender;
                    Logger.LoggerClient.Log.LogInformation(GetType().Namespace,
                        "Form_ShowVideo() form.Visible = " + Convert.ToString(form.Visible));
                    DelayVideoForm();
                }

                /// <summary>
                /// Shows the VideoForm and bring it to front
                /// </summary>
                /// <param name="e"></param>
                private void RefreshAndShowVideo(VideoForm e)
                {
                    // Null forms, e.g. from a failed lookup, are ignored.
                    if (e == null)
                        return;

                    try
                    {

                        // While ShowVideo is false the form is hidden if visible and nothing else
                        // happens.
                        if (!ShowVideo)
                        {                         
                            if(e.Video.Visible)
                            {
                                e.Video.Hide();
                            }

                            return;
                        }

                        // The docker positions the form before it is shown.
                        e.Docker.UpdateLocation();

                        if (!e.Video.Visible)
                        {
                            e.Video.Show();
                            e.Video.BringToFront();
                        }

                        // A minimized or maximized video is returned to normal.
                        if (e.Video.WindowState != FormWindowState.Normal)
                        {
                            e.Video.WindowState = FormWindowState.Normal;
                        }


                        // The shared teaser label is added to this form if missing and fills it on
                        // top of the video; it is not removed when ShowTeaser turns false.
                        if (ShowTeaser)
                        {
                            if (!e.Video.Controls.Contains(_teaserLabel))
                            {
                                e.Video.Controls.Add(_teaserLabel);
                            }

                            // Setting Parent also takes the label out of any other video form that
                            // held it.
                            _teaserLabel.Parent = e.Video;
                            _teaserLabel.Dock = DockStyle.Fill;

                            _teaserLabel.BringToFront();
                        }
                    }
                    catch (Exception err)
                    {
                        Logger.LoggerClient.Log.LogError(GetType().Namespace, 
                            "RefreshAndShowVideo: " + Convert.ToString(err));
                        // Errors are logged and rethrown to the caller, which for annotation
                        // events is HandleAnnotations.
                        throw err;
                    }
                }


                /// <summary>
                /// Hides the VideoForm
                /// </summary>
                /// <param name="e"></param>
                private void HideVideoForm(VideoForm e)
                {                   
                    // Skips null or already disposed forms; other errors are logged and not
                    // rethrown.
                    try
                    {
                        if (e == null || e.Video.IsDisposed)
                        {
                            return;
                        }

                        // Before hiding, the form is set back to a normal, sizable window with a
                        // maximize box, so it reappears in that state.
                        e.Video.WindowState = FormWindowState.Normal;
                        e.Video.MaximizeBox = true;
                        e.Video.FormBorderStyle = FormBorderStyle.Sizable;

                        e.Video.Focus();

                        // So the video window is hidden
                        e.Video.Hide();                       
                    }
                    catch (Exception err)
                    {
                        // Reset relies on this catch so that one failing form does not stop the
                        // others from being hidden.
                        Logger.LoggerClient.Log.LogError(GetType().Namespace, 
                            "HideVideoForm: " + Convert.ToString(err));
                    }
                }

                /// <summary>
                /// Ensures that the form is visible.
                /// </summary>
                /// <param name="form">System.Windows.Forms.Form</param>    
                private void SetFormFocus(Form form)
                {
                    // Shows the form only when hidden; a visible form is left unchanged.
                    if (!form.Visible)
                    {
                        form.Show();
                    }
                }

                /// <summary>
                /// Shows or hides the SubtitleWindow depending on ShowSubtitle
                /// </summary>
                private void H_ShowSubtitleWindow ()
                {
                    // Brings the window's visibility in line with _showSubtitle, touching it only
                    // when it differs.
                    if (_subtitleWindow == null)
                        return;

                    if (!_showSubtitle)
                    {
                        //Hide the subtitle window if it showing
                        if (_subtitleWindow.Visible)
                            _subtitleWindow.Hide();
                    }
                    else
                    {
                        if (!_subtitleWindow.Visible)
                            _subtitleWindow.Show();
                    }
                }

                #endregion Private helper methods

            #endregion Private methods

            
            #region Private Detect Screen Methods
            /// <summary>
            /// Takes the primary screen's working area, which leaves out task bars; without a
            /// primary screen both values stay 0.
            /// </summary>
            private void DetectScreenSize()
            {
                // Initialize attributes
                _screenwidth = 0;
                _screenheight = 0;

                Screen[] screens = Screen.AllScreens;
                // GetUpperBound(0) is the last index, so the loop visits every screen.
                for (int i = 0; i <= screens.GetUpperBound(0); i++)
                {
                    if (screens[i].Primary)
                    {
                        _screenwidth = screens[i].WorkingArea.Width;
                        _screenheight = screens[i].WorkingArea.Height;
                    }
                }
            }

            #endregion Private Detect Screen Methods

            #region Private Pass-Through Methods

            private void videoStreamLocationChanged_Callback(PlayerStatus status)
            {
            }

            /// <summary>
            /// Sets the client size; a null form or a zero dimension leaves it unchanged.
            /// </summary>
            private void SetWindowSize(Form main, int parentWidth, int parentHeight)
            {
                if (main == null)
                {
                    return;
                }

                // Guards against a size that would collapse the window, e.g. from integer rounding
                // on a tiny form.
                if (parentWidth == 0 || parentHeight == 0)
                {
                    return;
                }

                Logger.LoggerClient.Log.LogInformation(GetType().Namespace, 
                    "SetWindowSize: parentWidth = " + Convert.ToString(parentWidth) + "; parentHeight = " + Convert.ToString(parentHeight));
                main.ClientSize = new System.Drawing.Size(parentWidth, parentHeight);
            }

            /// <summary>
            /// Forwards a program-track video move to each subscriber of
            /// ProgramTrackVideoLocationChanged, passing this player as sender.
            /// </summary>
            private void ProgramTrackVideoLocationChanged_Callback(object sender, EventArgs e)
            {
                VisualPlayerCallbackEventHandler callbacks = _programTrackVideoLocationChangedCallback;
                if (callbacks != null)
                {
                    // The list is read once into a local, so subscribers added or removed during
                    // the loop do not affect it.
                    foreach (System.Delegate handler in callbacks.GetInvocationList())
                    {
                        VisualPlayerCallbackEventHandler handlerCopy = (VisualPlayerCallbackEventHandler)handler;
                        // A handler whose target is a control that needs invoking is run
                        // synchronously on that control's thread; others run on the current
                        // thread.
                        System.ComponentModel.ISynchronizeInvoke synchronizer = handler.Target as System.ComponentModel.ISynchronizeInvoke;
                        try
                        {
                            // Each handler runs in its own try block, so an exception in one is
                            // dropped and the rest still run.
                            if ((null != synchronizer) && synchronizer.InvokeRequired)
                                synchronizer.Invoke(handlerCopy, new object[] { this, e });
                            else
                                handlerCopy(this, e);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            /// <summary>
            /// Same forwarding as ProgramTrackVideoLocationChanged_Callback, for video stream moves
            /// and VideoStreamLocationChanged subscribers.
            /// </summary>
            private void StreamVideoLocationChanged_Callback(object sender, EventArgs e)
            {
                VisualPlayerCallbackEventHandler callbacks = _videoStreamLocationChangedCallback;
                if (callbacks != null)
                {
                    foreach (System.Delegate handler in callbacks.GetInvocationList())
                    {
                        VisualPlayerCallbackEventHandler handlerCopy = (VisualPlayerCallbackEventHandler)handler;
                        System.ComponentModel.ISynchronizeInvoke synchronizer = handler.Target as System.ComponentModel.ISynchronizeInvoke;
                        try
                        {
                            if ((null != synchronizer) && synchronizer.InvokeRequired)
                                synchronizer.Invoke(handlerCopy, new object[] { this, e });
                            else
                                handlerCopy(this, e);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            #endregion Private Pass-Through Methods
            
    }
}
