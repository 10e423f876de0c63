/*
 * Clears old files on its own thread. It first deletes every file in the model's temp folder whose
 * path does not contain ".evr4", then report files under the data folder's reports subfolder last
 * written 24 hours or more ago. The model's exit flag is checked after each file. Complete is
 * called on exit as well as at the end, so OnComplete subscribers are notified either way.
 */
using System;

namespace DalraTra.Classes.Helpers
{
    public class HelperClearTemp
        : HelperBase
    {
        private Thread? _thread;

        // Executor
        new public void Execute()
        {
            // Hides the empty base Execute, so calling Execute through a HelperBase reference runs
            // the base one instead.
            _thread = new Thread(() => ClearTempFiles());
            _thread.Start();
        }

        // Process
        private void ClearTempFiles()
        {
            // Remove all files in the temp folder that are not important
            List<string> files = Utils.GeneralUtils.GetFilesInFolder(_model.tmpPath);
            for (int i = 0; i < files.Count; i++)
            {
                if (!files[i].Contains(".evr4"))
                {
                    Utils.GeneralUtils.DeleteFile(files[i]);
                }
                if (_model.exit)
                {
                    Complete();
                    return;
                }
            }
            // Remove all report files older than 24 hours from the datafolder
            string reportsPath = _model.settings!.dataFolder + @"\reports";
            if (Directory.Exists(reportsPath))
            {
                files = Utils.GeneralUtils.GetFilesInFolder(reportsPath);
                DateTime currentTime = DateTime.Now;
                for (int i = 0; i < files.Count; i++)
                {
                    DateTime lastModified = File.GetLastWriteTime(files[i]);
                    // A report written 23.5 hours ago is kept; one written exactly 24 hours ago is
                    // deleted.
                    if ((currentTime - lastModified).TotalHours >= 24)
                    {
                        Utils.GeneralUtils.DeleteFile(files[i]);
                    }
                    if (_model.exit)
                    {
                        Complete();
                        return;
                    }
                }
            }

            // Inform of complete
            Complete();
        }
    }
}
