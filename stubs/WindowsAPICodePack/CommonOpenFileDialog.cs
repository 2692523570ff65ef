// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog and CommonFileDialogResult
// (Windows API Code Pack, Shell): the members VELNOLOR calls, handed on to the WPF file and folder
// dialogs of Microsoft.Win32.
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }

        /// <summary>Picks a folder instead of a file.</summary>
        public bool IsFolderPicker { get; set; }

        /// <summary>The chosen file, or the chosen folder when IsFolderPicker is set.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            bool? chosen;
            if (IsFolderPicker)
            {
                var dialog = new OpenFolderDialog { Title = Title };
                chosen = dialog.ShowDialog();
                if (chosen == true) FileName = dialog.FolderName;
            }
            else
            {
                var dialog = new OpenFileDialog { Title = Title };
                chosen = dialog.ShowDialog();
                if (chosen == true) FileName = dialog.FileName;
            }
            return chosen == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }
    }
}
