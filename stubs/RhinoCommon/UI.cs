// A plain stand-in for Rhino's UI services, written from the Export OBJ plug-in's calls: not the maker's
// code. English text only (no translations); the stand-in host has no main window, so no Eto window wraps
// it and no dialog placement is kept.
using System;
using Eto.Forms;

namespace Rhino.UI
{
    /// <summary>
    /// English and local text; the stand-in has only English.
    /// </summary>
    public class LocalizeStringPair
    {
        public LocalizeStringPair(string english, string local)
        {
            English = english;
            Local = local;
        }

        public string English { get; }
        public string Local { get; }
    }

    public static class Localization
    {
        public static string LocalizeString(string english, int contextId) => english;

        public static LocalizeStringPair LocalizeCommandOptionName(string english, int contextId) => new LocalizeStringPair(english, english);

        public static LocalizeStringPair LocalizeCommandOptionValue(string english, int contextId) => new LocalizeStringPair(english, english);
    }

    public interface IHelp
    {
        string HelpUrl { get; }
    }

    public static class RhinoHelp
    {
        /// <summary>
        /// Prints the help page's address.
        /// </summary>
        public static void Show(string helpUrl) => Console.WriteLine("Help: " + helpUrl);
    }

    public static class RhinoEtoApp
    {
        public static Window MainWindow => null;
    }

    public static class EtoExtensions
    {
        // The stand-in keeps no dialog placement: these do nothing.

        public static void RestorePosition(Window window, string propertyName)
        {
        }

        public static void SavePosition(Window window, string propertyName)
        {
        }
    }
}

namespace Rhino.UI.Runtime
{
    public interface IPlatformServiceProvider
    {
        Window GetEtoWindow(IntPtr windowHandle);
    }

    public static class PlatformServiceProvider
    {
        /// <summary>
        /// The stand-in host has no main window to wrap, so no service.
        /// </summary>
        public static IPlatformServiceProvider Service => null;
    }
}
