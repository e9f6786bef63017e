using System;
using Microsoft.Win32;

/// <summary>
/// A static class that contains constants related to specific builds of Rhino.
/// </summary>
internal static class RhinoBuildConstants
{
    /// <summary>
    /// The full Rhino version string. Ex: "5.0.13", "6.0.0"
    /// </summary>
    public const string VERSION_STRING = "6.6.18177.16151";

    /// <summary>
    /// The Major and Minor Rhino versions. Ex: "5.0", "6.0"
    /// </summary>
    public const string MAJOR_MINOR_VERSION_STRING = "6.6";

    /// <summary>
    /// The Major Rhino version. Ex: "5", "6"
    /// </summary>
    public const string MAJOR_VERSION_STRING = "6";

    /// <summary>
    /// The Major Rhino version. Ex: 5, 6
    /// </summary>
    public const int MAJOR_VERSION = 6;
    /// <summary>
    /// The Minor Rhino version. Ex: 0, 6
    /// </summary>
    public const int MINOR_VERSION = 6;



    /// <summary>
    /// The year component of the Rhino build version.
    /// </summary>
    public const int YEAR = 2018;
    /// <summary>
    /// The month component of the Rhino build version.
    /// </summary>
    public const int MONTH = 6;
    /// <summary>
    /// The day component of the Rhino build version.
    /// </summary>
    public const int DAY_OF_MONTH = 26;
    /// <summary>
    /// The hour component of the Rhino build version.
    /// </summary>
    public const int HOUR = 16;
    /// <summary>
    /// The minute component of the Rhino build version.
    /// </summary>
    public const int MINUTE = 15;

    /// <summary>
    /// Indicates whether the build is a pre-release (i.e. beta / prototype) build.
    /// </summary>
    public const bool PRE_RELEASE = false;

    /// <summary>
    /// Registry key path with no hive prefix. The caller chooses the hive it is opened under. Each
    /// new major version gets a separate key.
    /// </summary>
    public static string RegistryRoot
    {
        // Only the major version is used and the minor part is always written as ".0", so builds
        // 6.0 through 6.6 share one key. For example, MAJOR_VERSION 6 gives "...\Rhinoceros\6.0"
        // even though MINOR_VERSION is 6.
        get { return string.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", MAJOR_VERSION); }
    }

    /// <summary>
    /// The license agreement GUID for Rhino for Windows WIP
    /// </summary>
    public static readonly Guid LICENSE_GUID_WINDOWS_WIP = new Guid("06BB1079-5A56-47A1-AD6D-0B45183D894B");
    public const bool USE_COMMERCIAL_LICENSE = true;
    public static readonly Guid LICENSE_GUID_COMMERCIAL = new Guid("55500D41-3A41-4474-99B3-684032A4F4DF");
    public static readonly Guid LICENSE_GUID_MAC_WIP = new Guid("647CE25D-B13A-4D7C-8C66-F08C9BFA41DB");

    public const string GoogleAnalyticsRhinoTrackingID = "<GOOGLE_ANALYTICS_TRACKING_ID>";
}
