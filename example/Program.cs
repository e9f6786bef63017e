// The start: a short console host that does Rhino's part for the Export OBJ plug-in and no more. It creates
// the plug-in, opens a model into the stand-in document, lists the export file types that the plug-in
// registers, then runs its commands as they are typed.
using System;
using Export_OBJ;
using Rhino;
using Rhino.FileIO;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // Any count of arguments but one ends at once with exit code 2, before the plug-in or the
        // model is touched.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: ExportObjExample <model.obj>");
            return 2;
        }
        var plugin = new ExportObjPlugIn();
        // The whole model is read before the first prompt, so a missing or unreadable file throws
        // out of Main instead of reaching the command loop.
        var doc = RhinoDoc.Open(args[0]);
        Console.WriteLine("Opened {0}: {1} meshes", args[0], doc.Meshes.Count);
        // The file types are asked for once and kept; the Options command below always passes the
        // first of them, so at least one must be registered.
        var file_types = plugin.HostAddFileTypes(new FileWriteOptions()).FileTypes;
        foreach (var file_type in file_types)
            Console.WriteLine("Export file type: {0}, extension {1}{2}", file_type.Description, file_type.Extension,
                file_type.ShowOptionsButton ? ", with an Options button" : "");
        Console.WriteLine("Commands: Export <file.obj>, -Export <file.obj>, Options, ResetMessageBoxes, Exit");
        while (true)
        {
            Console.Write("Command: ");
            var line = Console.ReadLine();
            // End of input (null) and Exit both end the session with code 0; trimming lets " Exit
            // " count too.
            if (line == null || line.Trim() == "Exit") return 0;
            // Splitting into at most two parts keeps a file name with spaces whole: "Export my
            // model.obj" gives ["Export", "my model.obj"].
            var words = line.Trim().Split(new[] { ' ' }, 2);
            switch (words[0])
            {
                case "Export":
                case "-Export":
                    if (words.Length < 2)
                    {
                        Console.WriteLine("{0} needs a file name", words[0]);
                        break;
                    }
                    // Both spellings export the same way, except that only -Export sets
                    // SuppressDialogBoxes; the typed name is given both as the path and as the
                    // options' destination.
                    var options = new FileWriteOptions { SuppressDialogBoxes = words[0] == "-Export", DestinationFileName = words[1] };
                    Console.WriteLine("WriteFile: {0}", plugin.HostWriteFile(words[1], 0, doc, options));
                    break;
                case "Options":
                    // IntPtr.Zero is given as the parent window handle.
                    plugin.HostDisplayOptionsDialog(IntPtr.Zero, file_types[0].Description, file_types[0].Extension);
                    Console.WriteLine("DisplayOptionsDialog: done");
                    break;
                case "ResetMessageBoxes":
                    plugin.HostResetMessageBoxes();
                    Console.WriteLine("ResetMessageBoxes: done");
                    break;
                // A blank or all-space line trims to "", which Split returns as [""], so it lands
                // here and is ignored.
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command: {0}", words[0]);
                    break;
            }
        }
    }
}
