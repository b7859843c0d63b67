/*
 * Drives a WPF editor for a list of Data.Path entries kept in a binary file. A file arrives from
 * the Open dialog or by drag and drop, one BackgroundWorker reads it into an ObservableCollection
 * bound to the list view, and a second worker writes it back. UIStateChanged sets _newFile,
 * _loadedFile, _loadingFile, _savedFile and _savingFile, and the CanExecute handlers read those
 * flags, so which commands are available follows from the last state entered. The file holds a
 * version Int32, a count Int32 and then the entries; both workers report progress every ten
 * entries and can be cancelled. Search steps through a lazy sequence of matches that restarts
 * whenever the search text changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using ZenriNex.PathEditorPro.UI;

namespace ZenriNex.PathEditorPro
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Fields
        /// <summary>
        /// _newFile marks a list that has never been saved, so Save must ask for a location;
        /// _loadedFile means a list is open, whether new, loaded or saved, and gates the editing
        /// commands and the replace prompts.
        /// </summary>
        private bool _newFile;
        private bool _loadedFile;
        /// <summary>
        /// _loadingFile and _savingFile are true while the matching worker runs; they reject drops,
        /// disable editing and enable the stop command.
        /// </summary>
        private bool _loadingFile;
        /// <summary>
        /// _savedFile is set by a successful save and cleared by loading or starting a new list;
        /// while it is set, saving to the current location skips the overwrite prompt.
        /// </summary>
        private bool _savedFile;
        private bool _savingFile;
        private bool _fileLocationChanged;
        /// <summary>
        /// Idle, LoadError and Closed share one branch in UIStateChanged that resets every flag and
        /// the title.
        /// </summary>
        private enum State
        {
            Idle,
            Loading,
            Loaded,
            LoadError,
            Saving,
            Saved,
            SaveError,
            NewFile,
            Closed
        }
       
        /// <summary>
        /// _fileLocation is the path last read or written by a worker; it appears in the title, and
        /// a plain Save writes back to it.
        /// </summary>
        private string _fileLocation;
        /// <summary>
        /// _instance is the open list and also the DataContext and the list view's ItemsSource; it
        /// is null while nothing is open.
        /// </summary>
        private ObservableCollection<Data.Path> _instance;
        private BackgroundWorker _backgroundWorkerLoad;
        private BackgroundWorker _backgroundWorkerSave;
        /// <summary>
        /// Holds the search position between Enter presses; null means the next search starts again
        /// from the first match.
        /// </summary>
        private IEnumerator<Data.Path> _matchingPathEnumerator;

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }

            set {
                // Setting the same text keeps the position, so repeated Enter presses step through
                // the matches; any change drops it so the next search restarts.
                if (value == _searchText) return;
                _searchText = value;
                _matchingPathEnumerator = null;
            }
        }
        #endregion
        #region Initializers
        public MainWindow()
        {
            InitializeComponent();
            // The Idle branch touches only the flags, the file location and the title, so it can
            // run before the workers are fetched.
            UIStateChanged(State.Idle);

            // Both workers are looked up as window resources; this class does not subscribe their
            // events or set their options, it only starts and cancels them.
            _backgroundWorkerLoad = (BackgroundWorker)FindResource("backgroundWorkerLoad");
            _backgroundWorkerSave = (BackgroundWorker)FindResource("backgroundWorkerSave");
        }
        #endregion
        #region Methods

        private void Window_Drag(object sender, DragEventArgs e)
        {
            // Handling the event stops further routing, so the Effects set here are the ones that
            // apply.
            e.Handled = true;

            // Check whether the data is a file or not
            if (!e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            // Find the file path
            // If find multiple files or not file, break the action
            var data = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only a single existing file is accepted; a folder, several files or a running load or
            // save reject the drop.
            if (data.Length > 1 || !File.Exists(data[0]) || _loadingFile || _savingFile)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            // Allow Drag and Drop
            e.Effects = DragDropEffects.All;
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            // Only the first path is read, because the drag handler has already refused drops with
            // more than one entry.
            e.Handled = true;

            // Get the file path
            var filePath = ((string[])e.Data.GetData(DataFormats.FileDrop, false))[0];

            // Trigger the action to open
            if (!_loadedFile ||
                MessageBox.Show(
                    (Properties.Resources.OpenPromtText + Environment.NewLine + Properties.Resources.OpenPromtText2),
                    Properties.Resources.OpenPromtTitle, MessageBoxButton.YesNo,
                    MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // Replacing an open list needs confirmation; No is the default, and answering No
                // keeps the current list.
                Load(filePath);
            }
        }

        /// <summary>
        /// Editor machine state.
        /// </summary>
        /// <param name="state">New state</param>
        private void UIStateChanged(State state)
        {
            // Each state sets the flags that the command CanExecute handlers read directly; a load
            // error falls into Idle so a failed load leaves no file open, while a save error keeps
            // the file open so it can be saved again.
            switch (state)
            {
                case State.Idle:
                case State.LoadError:
                case State.Closed:
                  
                    // A null path also becomes empty here, because null differs from String.Empty.
                    if (_fileLocation != String.Empty)
                        _fileLocation = String.Empty;

                    _fileLocationChanged = _newFile = _loadedFile = _loadingFile = _savedFile = _savingFile = false;

                    Title = Properties.Resources.MainWindowTitle;
                    break;
                case State.NewFile:
                   

                    if (_fileLocation != String.Empty)
                        _fileLocation = String.Empty;

                    // A new list counts as loaded, so the editing commands enable, and as new, so
                    // its first save opens the Save dialog.
                    _fileLocationChanged = _loadingFile = _savedFile = _savingFile = false;
                    _loadedFile = _newFile = true;

                    Title = Properties.Resources.MainWindowTitle + " — " + Properties.Resources.MainWindowTitleNewFile;
                    break;
                case State.Loading:
                   
                    // While loading, _loadedFile is false, so the Loaded-gated commands and the
                    // replace prompts stay off until the Loaded state.
                    _fileLocationChanged = _newFile = _loadedFile = _savedFile = _savingFile = false;
                    _loadingFile = true;

                    progressText.Text = Properties.Resources.ProgressLoading;
                    progressBar.Visibility = Visibility.Visible;

                    Title = Properties.Resources.MainWindowTitle + " — " + Properties.Resources.ProgressLoading;
                    break;
                case State.Loaded:
                   
                    _fileLocationChanged = _newFile = _loadingFile = _savedFile = _savingFile = false;
                    _loadedFile = true;

                    // The bar is reset to zero so the next load or save starts from an empty bar.
                    progressBar.Value = 0;
                    progressBar.Visibility = Visibility.Hidden;

                    // The %filepath% placeholder in the resource text is replaced with the path
                    // that the load worker stored.
                    Title = Properties.Resources.MainWindowTitle + " — " + Properties.Resources.MainWindowTitleOpenedFile.Replace("%filepath%", _fileLocation);
                    break;
                case State.Saving:
                   
                    // Saving keeps _loadedFile, _newFile and _savedFile unchanged for a save error to
                    // return to; editing, Save, New and Open are disabled while _savingFile is set.
                    _fileLocationChanged = _loadingFile = false;
                    _savingFile = true;

                    progressText.Text = Properties.Resources.ProgressSaving;
                    progressBar.Visibility = Visibility.Visible;

                    Title = Properties.Resources.MainWindowTitle + " — " + Properties.Resources.ProgressSaving;
                    break;
                case State.Saved:
                    
                    // A successful save clears _newFile, so later saves reuse _fileLocation
                    // without a dialog, and with _savedFile set they also skip the overwrite
                    // prompt.
                    _fileLocationChanged = _newFile = _loadingFile = _savingFile = false;
                    _savedFile = _loadedFile = true;

                    progressBar.Value = 0;
                    progressBar.Visibility = Visibility.Hidden;

                    Title = Properties.Resources.MainWindowTitle + " — " + Properties.Resources.MainWindowTitleOpenedFile.Replace("%filepath%", _fileLocation);
                    break;
                case State.SaveError:

                    // Only _savingFile is cleared, so the flags from before Saving apply again: a
                    // new list stays new, and an opened file still asks before it is overwritten.
                    _savingFile = false;

                    progressBar.Value = 0;
                    progressBar.Visibility = Visibility.Hidden;

                    // A worker updates _fileLocation only after it has written the file, so after
                    // a failed save the title keeps the previous path, or the new-file text for a
                    // list that was never saved.
                    Title = Properties.Resources.MainWindowTitle + " — " + (_newFile ? Properties.Resources.MainWindowTitleNewFile : Properties.Resources.MainWindowTitleOpenedFile.Replace("%filepath%", _fileLocation));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored; this covers IndexOf returning -1 and selecting index 0
        /// after the only entry has been removed.
        /// </summary>
        private void SelectItem(int index)
        {
            if (index < 0 || index >= _instance.Count)
                return;

            listViewItems.ScrollIntoView(_instance[index]);
            listViewItems.SelectedIndex = index;

        }

        private void RemoveInstance()
        {
            // Both bindings are cleared before the list is dropped, so the view shows no rows
            // while no list is open.
            DataContext = listViewItems.ItemsSource = null;

            _instance = null;
        }
        #endregion

        #region EventHandlers

        #region Commands
        #region File
        private void NewFileCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            // When a list is open, replacing it with an empty one needs confirmation, with No as
            // the default answer.
            if (!_loadedFile ||
                    MessageBox.Show(
                        (Properties.Resources.NewPromtText + Environment.NewLine + Properties.Resources.NewPromtText2),
                        Properties.Resources.NewPromtTitle, MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                RemoveInstance();
                _instance = new ObservableCollection<Data.Path>();
                DataContext = listViewItems.ItemsSource = _instance;
                UIStateChanged(State.NewFile);
            }
        }

        private void OpenFileCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            // The dialog proposes path.sev as the file name and takes its filter from the
            // resources.
            var openDialog = new OpenFileDialog
            {
                Title = Properties.Resources.OpenTitle,
                Multiselect = false,
                Filter = Properties.Resources.OpenFilter,
                FileName = "path.sev"
            };

            // Cancelling the dialog returns before any prompt; the replace prompt appears only
            // after a file has been chosen.
            if (openDialog.ShowDialog() != true) return;

            if (!_loadedFile ||
                    MessageBox.Show(
                        (Properties.Resources.OpenPromtText + Environment.NewLine + Properties.Resources.OpenPromtText2),
                        Properties.Resources.OpenPromtTitle, MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                Load(openDialog.FileName);
        }

        private void SaveFileCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            bool saveUnder;

            // The command parameter is parsed as a bool: true means save under a new name, and a
            // missing or non-boolean parameter means a plain save.
            if (e.Parameter != null && bool.TryParse(e.Parameter.ToString(), out saveUnder))
            {

            }
            else
                saveUnder = false;

            // A list that was never saved has no file to write back to, so it always goes through
            // the Save dialog; otherwise the list goes back to _fileLocation, with an overwrite
            // prompt unless a save has succeeded since the file was loaded.
            if (saveUnder || _newFile)
            {
                var saveDialog = new SaveFileDialog
                {
                    Title = Properties.Resources.SaveTitle,
                    Filter = Properties.Resources.SaveFilter,
                    FileName = "path.sev"
                };

                // Cancelling the dialog saves nothing and leaves the state unchanged.
                if (saveDialog.ShowDialog() == true)
                    Save(saveDialog.FileName);
            }
            else
                if (_savedFile || MessageBox.Show(Properties.Resources.SavePromtText, Properties.Resources.SavePromtTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                Save(_fileLocation);
        }

        private void CloseFileCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            RemoveInstance();

            UIStateChanged(State.Closed);
        }

        private void ExitApplicationCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            // Environment.Exit ends the process at once, together with any running worker, and
            // shows no prompt.
            Environment.Exit(0);
        }
        #endregion

        private void AddPathCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            bool insertAfter;

            // A parameter of true inserts after the selection; any other parameter, or no
            // selection, appends the entry at the end.
            if (e.Parameter != null && bool.TryParse(e.Parameter.ToString(), out insertAfter))
            {

            }
            else
                insertAfter = false;

            // With 5 entries and row 2 selected, insertAfter gives index 3; otherwise, or with
            // nothing selected (SelectedIndex -1), the new entry goes to index 5.
            var newIndex = insertAfter && listViewItems.SelectedIndex >= 0
                ? listViewItems.SelectedIndex + 1
                : _instance.Count;

            _instance.Insert(newIndex, new Data.Path());
            SelectItem(newIndex);
        }

        private void RemovePathCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            // The target row is computed first, while SelectedIndex still names the row being
            // removed: removing row 3 selects row 2, and removing the only row gives 0, which
            // SelectItem then ignores on the empty list.
            int newIndex = listViewItems.SelectedIndex == 0 ? 0 : listViewItems.SelectedIndex - 1;

            _instance.RemoveAt(listViewItems.SelectedIndex);

            SelectItem(newIndex);
        }

        private void CopyPathCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            bool insertAfter;

            if (e.Parameter != null && bool.TryParse(e.Parameter.ToString(), out insertAfter))
            {

            }
            else
                insertAfter = false;

            // The index is computed before inserting, so SelectedIndex still names the source
            // entry when the next line reads it.
            var newIndex = insertAfter && listViewItems.SelectedIndex >= 0
                ? listViewItems.SelectedIndex + 1
                : _instance.Count;

            // The selected entry is cloned rather than inserted a second time, and the clone goes
            // where an added entry would go.
            var path = _instance[listViewItems.SelectedIndex].Clone() as Data.Path;

            _instance.Insert(newIndex, path);
            SelectItem(newIndex);
        }

        private void VisitZenriNexCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            Process.Start("http://zenrinex.com/");
        }

        private void AboutCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            new AboutWindow(this).ShowDialog();
        }

        private void StopBackgroundActionsCommand_Executed(object target, ExecutedRoutedEventArgs e)
        {
            // CancelAsync is called only when the worker allows cancellation, since it throws
            // otherwise; it only sets CancellationPending, which each DoWork loop checks before
            // every entry.
            if (_backgroundWorkerLoad != null && _backgroundWorkerLoad.WorkerSupportsCancellation)
                _backgroundWorkerLoad.CancelAsync();

            if (_backgroundWorkerSave != null && _backgroundWorkerSave.WorkerSupportsCancellation)
                _backgroundWorkerSave.CancelAsync();
        }

        private void CommandCanExecute_Every(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CommandCanExecute_Loaded(object sender, CanExecuteRoutedEventArgs e)
        {
            // During a load _loadedFile is already false, so this also turns the commands off
            // while a file is being read.
            e.CanExecute = _loadedFile && !_savingFile;
        }

        private void CommandCanExecute_Idle(object sender, CanExecuteRoutedEventArgs e)
        {
            // Neither worker is running, whether or not a list is open.
            e.CanExecute = !_loadingFile && !_savingFile;
        }

        private void CommandCanExecute_Background(object sender, CanExecuteRoutedEventArgs e)
        {
            // The stop command is available only while a worker runs.
            e.CanExecute = _loadingFile || _savingFile;
        }

        private void CommandCanExecute_ItemSelected(object sender, CanExecuteRoutedEventArgs e)
        {
            // listViewItems is checked for null because this handler can run before that field is
            // assigned.
            e.CanExecute = !_savingFile && listViewItems != null && listViewItems.SelectedItem != null;
        }

        #endregion

        #region Background Loader/Saver

        //Load
        private void Load(string fromLocation)
        {
            // Close the previous table
            if (_loadedFile)
                RemoveInstance();

            // The state changes before the worker starts, so the busy flags are already set when
            // it runs.
            UIStateChanged(State.Loading);

            _backgroundWorkerLoad.RunWorkerAsync(fromLocation);
        }

        private void BackgroundWorkerLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            var location = (String)e.Argument;

            //Check the file size
            if (new FileInfo(location).Length < 8)
            {
                // The 8-byte minimum is the header, a 4-byte version and a 4-byte entry count;
                // setting Cancel makes the completion handler enter LoadError.
                MessageBox.Show(Properties.Resources.OpenErrorWrongSize + Environment.NewLine + Properties.Resources.OpenErrorTip, Properties.Resources.OpenErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                e.Cancel = true;
                return;
            }

            using (var reader = new BinaryReader(new FileStream(location, FileMode.Open, FileAccess.Read)))
            {
                // Ensure that it is the compatible version
                var version = reader.ReadInt32();
                // Only version 1 is accepted, which is the version Save writes.
                if (version != 1)
                {
                    MessageBox.Show(Properties.Resources.OpenErrorWrongVersion + Environment.NewLine + Properties.Resources.OpenErrorTip, Properties.Resources.OpenErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                    return;
                }

                //Check the file size
                var size = reader.ReadInt32();
                // The check expects 16 bytes per entry, so a count of 3 needs at least 8 + 3 × 16
                // = 56 bytes; a shorter file is rejected before any entry is read.
                if (new FileInfo(location).Length < (8 + size * 16))
                {
                    MessageBox.Show(Properties.Resources.OpenErrorWrongSize + Environment.NewLine + Properties.Resources.OpenErrorTip, Properties.Resources.OpenErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                    return;
                }

                // The worker builds its own collection and hands it over through e.Result; it is
                // bound to the view only on the UI thread, in the completion handler.
                var instance = new ObservableCollection<Data.Path>();

                var worker = (BackgroundWorker)sender;

                for (var i = 0; i < size; i++)
                {
                    // A cancelled load discards the entries read so far.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    instance.Add(Data.Path.Read(reader, version));

                    // Progress is reported at i = 0, 10, 20 and so on; with 50 entries the last
                    // report is i = 40, that is 80 %, and the Loaded state then resets the bar.
                    if (i % 10 == 0)
                        worker.ReportProgress((int)Math.Round((((double)i / size) * 100)));
                }

                e.Result = instance;
            }

            // The location is recorded only after every entry has been read; any early return
            // leaves it unchanged.
            if(_fileLocation != location)
            {
                _fileLocation = location;
                _fileLocationChanged = true;
            }
        }

        private void BackgroundWorkerLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run and an exception in DoWork both end in LoadError, which returns to
            // the idle state with no list open.
            if (e.Cancelled || e.Error != null)
            {
                UIStateChanged(State.LoadError);
                return;
            }

            _instance = e.Result as ObservableCollection<Data.Path>;
           
            // The same collection becomes both the DataContext and the rows, so search and editing
            // act on what is displayed.
            DataContext = listViewItems.ItemsSource = _instance;

            UIStateChanged(State.Loaded);
        }

        //Save
        private void Save(string toLocation)
        {
            // The Saving state comes first, so editing commands are disabled before the worker
            // begins reading _instance.
            UIStateChanged(State.Saving);

            _backgroundWorkerSave.RunWorkerAsync(toLocation);
        }

        private void BackgroundWorkerSave_DoWork(object sender, DoWorkEventArgs e)
        {
            var location = (String)e.Argument;

            // The entries are written to memory first, so the file is replaced only by a complete
            // save.
            using (var writer = new BinaryWriter(new MemoryStream()))
            {
                // This must stay equal to the only version the loader accepts.
                const int version = 1;
                writer.Write(version);

                // The list is read directly from the worker thread while it remains bound to the
                // UI; the commands that edit or replace it are disabled while _savingFile is set.
                var size = _instance.Count;
                writer.Write(size);

                var worker = (BackgroundWorker)sender;

                for (int i = 0; i < size; i++)
                {
                    // On cancel the loop returns before the file is written, so it stays as it was,
                    // and the completion handler reports a save error.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Write receives the version, just as Read does when loading.
                    Data.Path.Write(writer, _instance[i], version);

                    if (i % 10 == 0)
                        worker.ReportProgress((int)Math.Round((((double)i / size) * 100)));
                }

                // The whole buffer is written in a single call that creates or overwrites the
                // file; an exception here reaches the completion handler as e.Error.
                File.WriteAllBytes(location, ((MemoryStream)writer.BaseStream).ToArray());
            }

            // The path changes only after the bytes have been written, so a failed save keeps the
            // previous path.
            if (_fileLocation != location)
            {
                _fileLocation = location;
                _fileLocationChanged = true;
            }
        }

        private void BackgroundWorkerSave_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                // Only an exception shows a message; a cancelled save enters SaveError silently
                // and keeps the list and its flags.
                if (e.Error != null)
                    MessageBox.Show(e.Error.Message, Properties.Resources.SaveErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                UIStateChanged(State.SaveError);
                return;
            }
            
            UIStateChanged(State.Saved);
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Both workers share this handler and the same progress bar.
            progressBar.Value = e.ProgressPercentage;
        }
        #endregion

        #region Search (Edit)
        private void textBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {

            // DataContext is null while no list is open, so Enter searches only when a list is
            // bound.
            if (e.Key == Key.Return && DataContext != null)
            {
                this.SearchCommand_Executed(sender, EventArgs.Empty);
            }
        }

        private void SearchCommand_Executed(object sender, EventArgs eventArgs)
        {

            // Texts shorter than two characters are ignored; a single letter does nothing.
            if (SearchText == null || SearchText.Length < 2) return;

            // The first search, or the first one after the text changed, builds a new position on
            // the first match; later searches advance it by one match.
            if (_matchingPathEnumerator == null)
            {
                VerifyMatchingEnumerator(SearchText); // Switch to the first match
            }
            else if (!_matchingPathEnumerator.MoveNext())
            {
                // After the last match the user may wrap around; answering No leaves the position
                // at the end, so the next Enter asks again.
                if (MessageBox.Show(Properties.Resources.SearchFinished + Environment.NewLine + Properties.Resources.SearchStartAgain, Properties.Resources.SearchTryAgain, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    VerifyMatchingEnumerator(SearchText); // Wrap around to the first match
                }
                else
                {
                    return;
                }
            }

            // Current is null when no match was found, and the search then ends quietly after the
            // not-found message.
            var path = _matchingPathEnumerator.Current;
            if (path == null) return;
            // IndexOf turns the match back into a row index; a match that has since been removed
            // gives -1, which SelectItem ignores.
            SelectItem(_instance.IndexOf(path));
        }

        private void VerifyMatchingEnumerator(string searchText)
        {
            // The new position is moved onto the first match at once, so Current is ready for the
            // caller; when nothing matches, the not-found message is shown.
            var matches = this.FindMatches(searchText);
            _matchingPathEnumerator = matches.GetEnumerator();
            if (!_matchingPathEnumerator.MoveNext())
            {
                MessageBox.Show(Properties.Resources.SearchNotFound, Properties.Resources.SearchTryAgain, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Lazy iteration reads the live list by index, so edits between searches change which
        /// matches come next.
        /// </summary>
        private IEnumerable<Data.Path> FindMatches(string searchText)
        {
            // Lazy iteration reads the live list by index, so edits between searches change which
            // matches come next.
            for (var i = 0; i < _instance.Count; i++)
            {
                if (_instance[i].ContainsText(searchText))
                    yield return _instance[i];
            }
        }

        private void textBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke updates SearchText, and its setter decides whether the search
            // position is kept.
            this.SearchText = textBoxSearch.Text;
        }
        #endregion


        #endregion
    }
}
