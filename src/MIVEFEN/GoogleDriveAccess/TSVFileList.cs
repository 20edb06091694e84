/*
 * Builds a map of the .tsv tables in Resources/TSV under Application.dataPath, keyed and named by
 * file name without extension. DownloadFile is a coroutine that fetches a table from GoogleDrive
 * by key. It then writes the text over the local file and reports it, or reports the error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess
{
    public class TSVFile
    {
        /// <summary>
        /// The file name, without extension, used to build the local path written on download.
        /// </summary>
        public string internalName;

        public TSVFile(string internalName)
        {
            this.internalName = internalName;
        }
    }

    // The tables of Resources/TSV, keyed by their file name on the drive.
    public class TSVFileList
    {
        public Dictionary<string, TSVFile> items = new Dictionary<string, TSVFile>();

        private static string Folder
        {
            get { return Application.dataPath + "/Resources/TSV/"; }
        }

        public TSVFileList()
        {
            foreach (string path in Directory.GetFiles(Folder, "*.tsv"))
            {
                string name = Path.GetFileNameWithoutExtension(path);
                items.Add(name, new TSVFile(name));
            }
        }

        // A downloaded table replaces the local one before onSuccess gets its text.
        public IEnumerator DownloadFile(string key, Action<string> onSuccess, Action<string> onFailure)
        {
            bool done = false;
            GoogleDrive.Download(key, text =>
            {
                File.WriteAllText(Folder + items[key].internalName + ".tsv", text);
                // Set before onSuccess runs, so an exception there still lets the coroutine end.
                done = true;
                onSuccess(text);
            }, error =>
            {
                done = true;
                onFailure(error);
            });
            // Waits one frame per pass; if neither callback is ever called, the coroutine never
            // ends.
            while (!done)
            {
                yield return null;
            }
        }
    }
}
