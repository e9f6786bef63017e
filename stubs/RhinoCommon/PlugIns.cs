// A plain stand-in for Rhino's plug-in classes, written from the Export OBJ plug-in's calls: not the
// maker's code.
using System;
using System.Collections.Generic;
using Rhino.FileIO;

namespace Rhino.PlugIns
{
    public abstract class PlugIn
    {
        public PersistentSettings Settings { get; } = new PersistentSettings();
    }

    public enum WriteFileResult
    {
        Failure,
        Success,
        Cancel
    }

    public class FileTypeList
    {
        /// <summary>
        /// The file types added, for the host to list.
        /// </summary>
        public List<(string Description, string Extension, bool ShowOptionsButton)> FileTypes { get; } =
            new List<(string Description, string Extension, bool ShowOptionsButton)>();

        public void AddFileType(string description, string extension, bool showOptionsButtonInFileDialog)
        {
            FileTypes.Add((description, extension, showOptionsButtonInFileDialog));
        }
    }

    public abstract class FileExportPlugIn : PlugIn
    {
        protected abstract FileTypeList AddFileTypes(FileWriteOptions options);

        protected abstract WriteFileResult WriteFile(string filename, int index, RhinoDoc doc, FileWriteOptions options);

        protected virtual void DisplayOptionsDialog(IntPtr parent, string description, string extension)
        {
        }

        protected virtual void ResetMessageBoxes()
        {
        }

        // The calls by which the host invokes the plug-in (Rhino's own base class makes them).

        public FileTypeList HostAddFileTypes(FileWriteOptions options) => AddFileTypes(options);

        public WriteFileResult HostWriteFile(string filename, int index, RhinoDoc doc, FileWriteOptions options) =>
            WriteFile(filename, index, doc, options);

        public void HostDisplayOptionsDialog(IntPtr parent, string description, string extension) =>
            DisplayOptionsDialog(parent, description, extension);

        public void HostResetMessageBoxes() => ResetMessageBoxes();
    }
}
