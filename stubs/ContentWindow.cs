// Stand-in for the study content windows of ContentWindow and ContentWindow2, which come from a
// web content viewer and are not rebuilt. One small form shows the content as plain text and
// offers the content's commands to the player as buttons that raise their events.
using System;
using System.IO;
using System.Windows.Forms;

using DockHelper;

namespace ContentWindow
{
    public delegate void StudyContentWindowdelegateSaveRequest(string target);
    public delegate void StudyContentWindowdelegateSavingStarted();
    public delegate void StudyContentWindowdelegateSavingInProgress(int percentage);
    public delegate void StudyContentWindowdelegateSavingFinished();
    public delegate void StudyContentWindowdelegateSetVoiceInsert(int insert);
    public delegate void StudyContentWindowdelegateGotoBookmark(int bookmark);
    public delegate void StudyContentWindowdelegatePlayerSpeak();
    public delegate void StudyContentWindowdelegatePlayerStop();
    public delegate void StudyContentWindowdelegatePlayerPlay();
    public delegate void StudyContentWindowdelegatePlayerPause();
    public delegate void StudyContentWindowdelegateSetBookmarkLimits(int start, int end);
    public delegate void StudyContentWindowdelegateResetLimits();
    public delegate void StudyContentWindowdelegateLessonProgressInfo(string info);
    public delegate void StudyContentWindowdelegateEnableSubtitles();
    public delegate void StudyContentWindowdelegateDisableSubtitles();
    public delegate void StudyContentWindowdelegateExerciseChanged();

    public interface IStudyContentWindow
    {
        bool bClosing { get; set; }
        bool IsDisposed { get; }
        int Height { get; set; }
        bool FormEnabled { set; }
        string StudentName { set; }

        event FormClosedEventHandler FormClosed;
        event StudyContentWindowdelegateSaveRequest m_SaveRequest;
        event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;
        event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        event StudyContentWindowdelegatePlayerStop ePlayerStop;
        event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        event StudyContentWindowdelegatePlayerPause ePlayerPause;
        event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        event StudyContentWindowdelegateResetLimits eResetLimits;
        event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        event StudyContentWindowdelegateExerciseChanged eExerciseChanged;
        event EventHandler WebBrowserContentChanged;
        event EventHandler DocumentCompleted;

        void Close();
        void Show();
        void UnLock();
        void OpenContent(string target);
        void ApplyStudentName();
    }

    public class StudyContentForm : Form, IStudyContentWindow
    {
        private readonly string _contentFile;
        private readonly string _title;
        private readonly TextBox _content = new TextBox();
        private readonly FlowLayoutPanel _commands = new FlowLayoutPanel();
        private readonly NumericUpDown _bookmark = NewBookmarkBox("Bookmark");
        private readonly NumericUpDown _firstLimit = NewBookmarkBox("FirstLimit");
        private readonly NumericUpDown _lastLimit = NewBookmarkBox("LastLimit");
        private string _studentName;

        /// <summary>
        /// contentFile: the file to show, or null to show the target that OpenContent gets.
        /// </summary>
        public StudyContentForm(string contentFile, string title, Form parent, FormDockHelper.DockLocation location)
        {
            _contentFile = contentFile;
            _title = title;
            Text = title;
            Enabled = false;
            StartPosition = FormStartPosition.Manual;
            Owner = parent;

            _content.Multiline = true;
            _content.ReadOnly = true;
            _content.ScrollBars = ScrollBars.Vertical;
            _content.Dock = DockStyle.Fill;
            _commands.Dock = DockStyle.Bottom;
            _commands.AutoSize = true;

            AddCommand("Play", () => ePlayerPlay?.Invoke());
            AddCommand("Pause", () => ePlayerPause?.Invoke());
            AddCommand("Stop", () => ePlayerStop?.Invoke());
            AddCommand("Speak", () => ePlayerSpeak?.Invoke());
            _commands.Controls.Add(_bookmark);
            AddCommand("GotoBookmark", () => eGotoBookmark?.Invoke((int)_bookmark.Value));
            _commands.Controls.Add(_firstLimit);
            _commands.Controls.Add(_lastLimit);
            AddCommand("BookmarkLimits", () => eSetBookmarkLimits?.Invoke((int)_firstLimit.Value, (int)_lastLimit.Value));
            AddCommand("ResetLimits", () => eResetLimits?.Invoke());
            AddCommand("SubtitlesOn", () => eEnableSubtitles?.Invoke());
            AddCommand("SubtitlesOff", () => eDisableSubtitles?.Invoke());

            Controls.Add(_content);
            Controls.Add(_commands);
            new FormDockHelper(this, parent, location, false).UpdateLocation();
        }

        public bool bClosing { get; set; }

        public bool FormEnabled
        {
            set { Enabled = value; }
        }

        public string StudentName
        {
            set { _studentName = value; }
        }

        public event StudyContentWindowdelegateSaveRequest m_SaveRequest;
        public event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        public event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        public event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        public event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;
        public event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        public event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        public event StudyContentWindowdelegatePlayerStop ePlayerStop;
        public event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        public event StudyContentWindowdelegatePlayerPause ePlayerPause;
        public event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        public event StudyContentWindowdelegateResetLimits eResetLimits;
        public event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        public event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        public event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        public event StudyContentWindowdelegateExerciseChanged eExerciseChanged;
        public event EventHandler WebBrowserContentChanged;
        public event EventHandler DocumentCompleted;

        public void UnLock()
        {
            Enabled = true;
        }

        /// <summary>
        /// Shows the content as plain text, then tells that it has loaded.
        /// </summary>
        public void OpenContent(string target)
        {
            string file = _contentFile ?? target;
            _content.Text = file != null && File.Exists(file) ? File.ReadAllText(file) : string.Empty;
            DocumentCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void ApplyStudentName()
        {
            Text = _title + " - " + _studentName;
        }

        private void AddCommand(string name, Action raise)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = name;
            button.AutoSize = true;
            button.Click += (sender, e) => raise();
            _commands.Controls.Add(button);
        }

        private static NumericUpDown NewBookmarkBox(string name)
        {
            NumericUpDown box = new NumericUpDown();
            box.Name = name;
            box.Minimum = 1;
            box.Width = 50;
            return box;
        }
    }

    /// <summary>
    /// The exercise window: shows the target it is opened on, when it is a file.
    /// </summary>
    public class ExerciseForm : StudyContentForm
    {
        public ExerciseForm(bool openAsPreview, Form parent, FormDockHelper.DockLocation location)
            : base(null, "Exercise", parent, location)
        {
        }
    }
}

namespace ContentWindow2
{
    /// <summary>
    /// The dynamic content window: shows its content file.
    /// </summary>
    public class DynamicContentForm : ContentWindow.StudyContentForm
    {
        public DynamicContentForm(string contentFile, string studentName, string title, string closeText,
            bool option, Form parent, FormDockHelper.DockLocation location)
            : base(contentFile, title, parent, location)
        {
            StudentName = studentName;
        }
    }
}
