/*
 * The playback version of the grid view. It can list every file under the configured record
 * folder, subfolders included, showing the full path, the size in bytes and the last write time.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Interfaces;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.ALPR.UserControls.Views.Common;
using ObdeNix.Common.Internationalization;
using System.IO;
using System.Linq;

namespace ObdeNix.ALPR.UserControls.Views.Playback
{
    public class PlaybackViewUserControl : ViewUserControl, IPlaybackView
    {
        public PlaybackViewUserControl() : base(VIEW_MODE_ENUM.Playback)
        {
        }

        /// <summary>
        /// Lists the files of the record folder.
        /// </summary>
        public void ShowFixRecordFileForm()
        {
            string folder = AppSettingViewModel.Instance.Setting.RecordFolder;
            // Directory.Exists is false for a null, empty or missing path, so an unset folder
            // gives an empty list rather than an error.
            FileInfo[] files = Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*", SearchOption.AllDirectories) : new FileInfo[0];
            new ListForm(StringResources.Find("RECORD_FILES"),
                new[] { StringResources.Find("FILE_NAME"), StringResources.Find("SIZE"), StringResources.Find("TIME") },
                files.Select(file => new[] { file.FullName, file.Length.ToString(), file.LastWriteTime.ToString() })).Show(FindForm());
        }
    }
}
