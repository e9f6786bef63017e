/*
 * Registers an OBJ file exporter for Rhino whose options are kept in the plug-in's persisted
 * settings. Those options are edited either through an Eto dialog or, when dialogs are suppressed,
 * through a command-line option loop. On each export, WriteFile first runs the options UI, then
 * copies every stored setting into a FileObjWriteOptions and passes it with the document to
 * FileObj.Write. The static Instance, set in the constructor, is the shared state: the
 * command-line loop and both dialogs read and write settings through it. The dialog enables
 * dependent controls only while their parent option is on, and it writes all settings back only
 * when OK is pressed.
 */
using System;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.Runtime;
using Rhino.UI;

// ReSharper disable once CheckNamespace
namespace Export_OBJ
{
    /// <summary>
    /// Exporter for a single file type. Each public property below is a typed view over one
    /// persisted settings entry, and a getter returns its default when the entry is absent.
    /// </summary>
    public class ExportObjPlugIn : FileExportPlugIn
    {
        /// <summary>
        /// Stores this object in the static Instance so that static code such as RunCommandLine and
        /// the nested dialogs can reach the settings. They assume the plug-in has been constructed
        /// before any of them runs.
        /// </summary>
        public ExportObjPlugIn()
        {
            Instance = this;
        }

        /// <summary>
        /// Static members and the nested dialogs go through this reference, so it is the one shared
        /// source of every export setting.
        /// </summary>
        public static ExportObjPlugIn Instance { get; private set; }

        /// <summary>
        /// Offers one format to the export file dialog. The true argument asks for the options
        /// button in that dialog, and pressing it leads to DisplayOptionsDialog.
        /// </summary>
        protected override FileTypeList AddFileTypes(FileWriteOptions options)
        {
            FileTypeList list = new FileTypeList();
            list.AddFileType("OBJ (*.obj)", "obj", true);
            return list;
        }

        /// <summary>
        /// Enum settings are stored as integers and cast back on read, so a stored value keeps its
        /// meaning only while the enum's numeric values stay the same. Both UIs also rely on those
        /// values matching the order of their list items. The default here is mesh output.
        /// </summary>
        public FileObjWriteOptions.GeometryType ObjectType
        {
            get { return (FileObjWriteOptions.GeometryType)Settings.GetInteger("ObjectType", (int)FileObjWriteOptions.GeometryType.Mesh); }
            set { Settings.SetInteger("ObjectType", (int)value); }
        }

        /// <summary>
        /// Trim-curve output form; the command line offers it and the dialog enables it only while
        /// ObjectType is NURBS. Defaults to polylines.
        /// </summary>
        public FileObjWriteOptions.CurveType TrimCurveType
        {
            get
            {
                return (FileObjWriteOptions.CurveType)Settings.GetInteger("TrimCurveType", (int)FileObjWriteOptions.CurveType.Polyline);
            }
            set
            {
                Settings.SetInteger("TrimCurveType", (int)value);
            }
        }

        /// <summary>
        /// Line ending for the written text, CRLF by default. Both UIs list the choices in CRLF,
        /// LF, CR order, and that order must match the enum values.
        /// </summary>
        public FileObjWriteOptions.AsciiEol EolType
        {
            get { return (FileObjWriteOptions.AsciiEol)Settings.GetInteger("EolType", (int)FileObjWriteOptions.AsciiEol.Crlf); }
            set { Settings.SetInteger("EolType", (int)value); }
        }

        public bool ExportMaterialDefinitions
        {
            get { return Settings.GetBool("ExportMaterialDefinitions", true); }
            set { Settings.SetBool("ExportMaterialDefinitions", value); }
        }

        /// <summary>
        /// Defaults to true, so exports map Rhino Z to OBJ Y unless the user turns it off.
        /// </summary>
        public bool MapZtoY
        {
            get { return Settings.GetBool("MapZtoY", true); }
            set { Settings.SetBool("MapZtoY", value); }
        }

        /// <summary>
        /// Number of significant digits written, 17 by default. Both UIs limit edits to the range 1
        /// through 17, and GetOptions passes on whatever is stored.
        /// </summary>
        public int SignificantDigits
        {
            get { return Settings.GetInteger("SignificantDigits", 17); }
            set { Settings.SetInteger("SignificantDigits", value); }
        }

        public bool WrapLongLines
        {
            get { return Settings.GetBool("WrapLongLines", true); }
            set { Settings.SetBool("WrapLongLines", value); }
        }

        /// <summary>
        /// Object-name mode. When it is ObjectAsGroup, the command line stops offering the
        /// group/layer-name and sort options.
        /// </summary>
        public FileObjWriteOptions.ObjObjectNames ExportObjectNames
        {
            get { return (FileObjWriteOptions.ObjObjectNames)Settings.GetInteger("ExportObjectNames", (int)FileObjWriteOptions.ObjObjectNames.NoObjects); }
            set { Settings.SetInteger("ExportObjectNames", (int)value); }
        }

        /// <summary>
        /// The stored key is ExportGroupLayerNames, not the property name. Changing the key string
        /// would make existing saved values unreachable, and reads would fall back to NoGroups.
        /// </summary>
        public FileObjWriteOptions.ObjGroupNames ExportGroupNameLayerNames
        {
            get { return (FileObjWriteOptions.ObjGroupNames)Settings.GetInteger("ExportGroupLayerNames", (int)FileObjWriteOptions.ObjGroupNames.NoGroups); }
            set { Settings.SetInteger("ExportGroupLayerNames", (int)value); }
        }

        /// <summary>
        /// Offered on the command line only when group or layer names are exported and objects are
        /// not exported as groups.
        /// </summary>
        public bool SortObjGroups
        {
            get { return Settings.GetBool("SortObjGroups", true); }
            set { Settings.SetBool("SortObjGroups", value); }
        }

        /// <summary>
        /// Passed to the writer as MeshType, Normal by default. Both UIs list Unmodified, Welded
        /// and Completely unwelded, and the chosen position is cast straight to this enum.
        /// </summary>
        public FileObjWriteOptions.VertexWelding VertexWelding
        {
            get { return (FileObjWriteOptions.VertexWelding)Settings.GetInteger("VertexWelding", (int)FileObjWriteOptions.VertexWelding.Normal); }
            set { Settings.SetInteger("VertexWelding", (int)value); }
        }

        /// <summary>
        /// When false, the command line hides MinFaceCount, IncludeUnweldedEdges and
        /// CullUnnecessaryVertexes, and the dialog disables their controls.
        /// </summary>
        public bool CreateNgons
        {
            get { return Settings.GetBool("CreateNgons", true); }
            set { Settings.SetBool("CreateNgons", value); }
        }

        public bool IncludeUnweldedEdges
        {
            get { return Settings.GetBool("IncludeUnweldedEdges", true); }
            set { Settings.SetBool("IncludeUnweldedEdges", value); }
        }

        public bool CullUnnecessaryVertexes
        {
            get { return Settings.GetBool("CullUnnecessaryVertexes", true); }
            set { Settings.SetBool("CullUnnecessaryVertexes", value); }
        }

        /// <summary>
        /// Minimum number of faces for an ngon, passed to the writer as MinNgonFaceCount. Both UIs
        /// enforce a lower bound of 2 and no upper bound.
        /// </summary>
        public int MinFaceCount
        {
            get { return Settings.GetInteger("MinFaceCount", 2); }
            set { Settings.SetInteger("MinFaceCount", value); }
        }

        /// <summary>
        /// Stored under the key ExportTCs, whose casing differs from the property name. Only the
        /// key string has to stay stable for saved values to be found.
        /// </summary>
        public bool ExportTcs
        {
            get { return Settings.GetBool("ExportTCs", true); }
            set { Settings.SetBool("ExportTCs", value); }
        }

        public bool ExportNormals
        {
            get { return Settings.GetBool("ExportNormals", true); }
            set { Settings.SetBool("ExportNormals", value); }
        }

        public bool ExportVcs
        {
            get { return Settings.GetBool("ExportVcs", false); }
            set { Settings.SetBool("ExportVcs", value); }
        }

        public bool ExportOpenMeshes
        {
            get { return Settings.GetBool("ExportOpenMeshes", true); }
            set { Settings.SetBool("ExportOpenMeshes", value); }
        }

        public bool UnderbarMaterialNames
        {
            get { return Settings.GetBool("UnderbarMaterialNames", false); }
            set { Settings.SetBool("UnderbarMaterialNames", value); }
        }

        /// <summary>
        /// Whether a normal, non-scripted export shows the options dialog first. The dialog's "do
        /// not show again" box clears it, and ResetMessageBoxes sets it back.
        /// </summary>
        public bool ShowOptionsDialog
        {
            get { return Settings.GetBool("ShowOptionsDialog", true); }
            set { Settings.SetBool("ShowOptionsDialog", value); }
        }

        /// <summary>
        /// Meshing parameters handed to the writer as MeshParameters. It starts as the default set
        /// and is not saved with the other settings.
        /// </summary>
        MeshingParameters m_mp = MeshingParameters.Default;

        /// <summary>
        /// Called when Rhino resets suppressed message boxes. Setting the flag back to true makes
        /// the next interactive export show the options dialog again.
        /// </summary>
        protected override void ResetMessageBoxes()
        {
            Settings.SetBool("ShowOptionsDialog", true);
        }

        /// <summary>
        /// Builds the writer options from the caller's FileWriteOptions plus every persisted
        /// setting. The settings are read at call time, so a change RunUi has just made is
        /// included.
        /// </summary>
        FileObjWriteOptions GetOptions(FileWriteOptions options)
        {
            var rc = new FileObjWriteOptions(options)
            {
                ObjectType = ObjectType,
                TrimCurveType = TrimCurveType,
                EolType = EolType,
                MapZtoY = MapZtoY,
                MeshType = VertexWelding,
                ExportMaterialDefinitions = ExportMaterialDefinitions,
                ExportTcs = ExportTcs,
                ExportOpenMeshes = ExportOpenMeshes,
                ExportNormals = ExportNormals,
                ExportVcs = ExportVcs,
                ExportObjectNames = ExportObjectNames,
                ExportGroupNameLayerNames = ExportGroupNameLayerNames,
                SortObjGroups = SortObjGroups,
                SignificantDigits = SignificantDigits,
                WrapLongLines = WrapLongLines,
                MeshParameters = m_mp,
                CreateNgons = CreateNgons,
                MinNgonFaceCount = MinFaceCount,
                IncludeUnweldedEdgesInNgons = IncludeUnweldedEdges,
                CullUnnecessaryVertexesInNgons = CullUnnecessaryVertexes,
                UnderbarMaterialNames = UnderbarMaterialNames
            };
            // On macOS the writer is also given the destination file name from the export options
            // as the actual file path.
            if (HostUtils.RunningOnOSX) rc.ActualFilePathOnMac = options.DestinationFileName;
            return rc;
        }

        /// <summary>
        /// Runs the options UI on every export before writing. A cancelled dialog or prompt returns
        /// Cancel, and then nothing is written. When dialogs are suppressed, the command-line
        /// options are used instead. The index argument is not used because only one file type is
        /// registered.
        /// </summary>
        protected override WriteFileResult WriteFile(string filename, int index, RhinoDoc doc, FileWriteOptions options)
        {
            var rc = RunUi(options.SuppressDialogBoxes);
            if (rc != Result.Success) return WriteFileResult.Cancel;

            // GetOptions runs after RunUi, so settings edited just now apply to this file.
            return FileObj.Write(filename, doc, GetOptions(options));
        }

        /// <summary>
        /// Invoked from the options button of the export file dialog, and the Result is discarded.
        /// Because bInCommand is false here, ticking "do not show again" and pressing OK also
        /// brings up the notice dialog.
        /// </summary>
        protected override void DisplayOptionsDialog(IntPtr parent, string description, string extension)
        {
            RunDialog(parent);
        }

        /// <summary>
        /// Decides how options are gathered. Scripted calls go to the command line; otherwise the
        /// dialog appears when bInCommand is true or the user has not turned it off. When the
        /// dialog is turned off and the call is not scripted, it returns Success at once and the
        /// saved settings are used unchanged.
        /// </summary>
        public Result RunUi(bool bScripted = false, bool bInCommand = false)
        {
            if (bScripted)
            {
                return RunCommandLine();
            }

            // A true bInCommand shows the dialog even when the user has chosen not to see it.
            if (bInCommand || Instance.ShowOptionsDialog)
            {
                return RunDialog(IntPtr.Zero, bInCommand);
            }

            return Result.Success;
        }

        /// <summary>
        /// Shows the options dialog modally over a parent window. It returns Success only when OK
        /// was pressed, because the dialog's Result starts as Cancel.
        /// </summary>
        Result RunDialog(IntPtr parentHwnd, bool bInCommand = false)
        {
            var dlg = new ExportObjDialog();
            // A zero handle means the caller gave no parent, so the main window handle is used
            // instead.
            if (parentHwnd == IntPtr.Zero) parentHwnd = RhinoApp.MainWindowHandle();
            // Converts the native handle to an Eto window through the platform service. If the
            // service is missing or yields null, ShowDlg below falls back to the main Eto window.
            var parent = Rhino.UI.Runtime.PlatformServiceProvider.Service?.GetEtoWindow(parentHwnd);
            // Restores the dialog's saved screen position. OnOk saves the position again, so only
            // positions at the time OK is pressed are remembered.
            EtoExtensions.RestorePosition(dlg, null);
            var result = dlg.ShowDlg(parent ?? RhinoEtoApp.MainWindow);

            // SaveSettings has already run when OK was pressed, so ShowOptionsDialog now reflects
            // the box the user just confirmed. For example, if the box is ticked and OK is pressed
            // outside a command, the flag is now false and the notice about reaching the options
            // again is shown. Its result is ignored.
            if (result == Result.Success && !bInCommand && !Instance.ShowOptionsDialog)
            {
                var disable_dlg = new ExportObjDisableDialogDialog();
                disable_dlg.ShowModal(RhinoEtoApp.MainWindow);
            }

            return result;
        }

        /// <summary>
        /// Runs the scripted options prompt and writes each change straight into the persisted
        /// settings as soon as the user picks it. Pressing Escape after making changes returns
        /// Cancel, but the changes already written stay.
        /// </summary>
        static Result RunCommandLine()
        {
            // The order of values in each array must match the numeric values of the matching
            // enum. The chosen position is cast directly to that enum, and the current enum value
            // is used as the starting position.
            LocalizeStringPair[] geometry_strings = {
                Localization.LocalizeCommandOptionValue("NURBS", 71),
                Localization.LocalizeCommandOptionValue("Mesh", 72)
            };

            LocalizeStringPair[] trim_curve_strings = {
                Localization.LocalizeCommandOptionValue("Curves", 73),
                Localization.LocalizeCommandOptionValue("Polylines", 74),
            };

            LocalizeStringPair[] object_name_strings = {
                Localization.LocalizeCommandOptionValue("DoNotExportObjectNames", 75),
                Localization.LocalizeCommandOptionValue("ExportObjectsAsOBJGroups", 76),
                Localization.LocalizeCommandOptionValue("ExportObjectsAsOBJObjects", 77),
            };

            LocalizeStringPair[] group_name_strings = {
                Localization.LocalizeCommandOptionValue("DoNotExportGroupNames", 78),
                Localization.LocalizeCommandOptionValue("ExportLayersAsOBJGroups", 79),
                Localization.LocalizeCommandOptionValue("ExportGroupsAsOBJGroups", 80),
            };

            LocalizeStringPair[] eol_strings = {
                Localization.LocalizeCommandOptionValue("CRLF", 81),
                Localization.LocalizeCommandOptionValue("LF", 82),
                Localization.LocalizeCommandOptionValue("CR", 83),
            };

            LocalizeStringPair[] welding_strings = {
                Localization.LocalizeCommandOptionValue("Unmodified", 84),
                Localization.LocalizeCommandOptionValue("Welded", 85),
                Localization.LocalizeCommandOptionValue("CompletelyUnwelded", 86),
            };

            // Toggle and integer options are created once, outside the loop, and seeded from the
            // current settings. GetOption updates their CurrentValue in place, so they carry the
            // user's edits across passes.
            var om_sort_groups = new OptionToggle(Instance.SortObjGroups, Localization.LocalizeCommandOptionValue("No", 87),
                                                      Localization.LocalizeCommandOptionValue("Yes", 88));
            var om_export_tcs = new OptionToggle(Instance.ExportTcs, Localization.LocalizeCommandOptionValue("No", 89),
                                                     Localization.LocalizeCommandOptionValue("Yes", 90));
            var om_export_normals = new OptionToggle(Instance.ExportNormals, Localization.LocalizeCommandOptionValue("No", 91),
                                                         Localization.LocalizeCommandOptionValue("Yes", 92));
            var om_export_vcs = new OptionToggle(Instance.ExportVcs, Localization.LocalizeCommandOptionValue("No", 93),
                                                     Localization.LocalizeCommandOptionValue("Yes", 94));
            var om_export_open_meshes = new OptionToggle(Instance.ExportOpenMeshes, Localization.LocalizeCommandOptionValue("No", 95),
                                                             Localization.LocalizeCommandOptionValue("Yes", 96));
            var om_create_ngons = new OptionToggle(Instance.CreateNgons, Localization.LocalizeCommandOptionValue("No", 97),
                                                       Localization.LocalizeCommandOptionValue("Yes", 98));
            // The true argument makes 2 a lower limit, matching the dialog's minimum for the same
            // setting.
            var om_ngon_min_face_count = new OptionInteger(Instance.MinFaceCount, true, 2);
            var om_include_unwelded = new OptionToggle(Instance.IncludeUnweldedEdges, Localization.LocalizeCommandOptionValue("No", 99),
                                                           Localization.LocalizeCommandOptionValue("Yes", 100));
            var om_cull_unnecessary = new OptionToggle(Instance.CullUnnecessaryVertexes, Localization.LocalizeCommandOptionValue("No", 101),
                                                           Localization.LocalizeCommandOptionValue("Yes", 102));
            var om_export_mtls = new OptionToggle(Instance.ExportMaterialDefinitions, Localization.LocalizeCommandOptionValue("No", 103),
                                                      Localization.LocalizeCommandOptionValue("Yes", 104));
            var om_mtl_underbars = new OptionToggle(Instance.UnderbarMaterialNames, Localization.LocalizeCommandOptionValue("No", 105),
                                                        Localization.LocalizeCommandOptionValue("Yes", 106));
            var om_map_z_to_y = new OptionToggle(Instance.MapZtoY, Localization.LocalizeCommandOptionValue("No", 107),
                                                     Localization.LocalizeCommandOptionValue("Yes", 108));
            var om_wrap_lines = new OptionToggle(Instance.WrapLongLines, Localization.LocalizeCommandOptionValue("No", 109),
                                                     Localization.LocalizeCommandOptionValue("Yes", 110));
            // Limits write precision to 1 through 17, the same range the dialog's stepper
            // enforces.
            var om_write_precision = new OptionInteger(Instance.SignificantDigits, 1, 17);

            var go = new GetOption();
            go.SetCommandPrompt(Localization.LocalizeString("Choose OBJ option", 50));
            // Accepting nothing lets Enter end the prompt with GetResult.Nothing, which the loop
            // treats as finishing with Success.
            go.AcceptNothing(true);
            var res = GetResult.Option;
            // Each pass rebuilds the option list from the current settings. An option that depends
            // on another therefore appears or vanishes right after the user changes the one it
            // depends on.
            while (GetResult.Option == res)
            {
                const int not_visible = -1;
                int ngon_min_count_index, export_open_meshes_index, export_tcs_index, export_vcs_index,
                    sort_groups_index, mtl_underbars_index, export_normals_index, cull_unnecessary_index, include_unwelded_index,
                    trimmed_curves_index, mesh_welding_index, create_ngons_index, group_names_index;
                // Every option that may be hidden starts each pass at -1. When such an option is
                // not added, its branch in the dispatch below cannot match the chosen option's
                // index. Options that are always added are reset too and then overwritten.
                mesh_welding_index = cull_unnecessary_index = ngon_min_count_index = export_normals_index = mtl_underbars_index = export_open_meshes_index = include_unwelded_index = create_ngons_index = trimmed_curves_index = sort_groups_index = group_names_index = export_tcs_index = export_vcs_index = not_visible;

                // Clearing before re-adding keeps each pass from appending a second copy of every
                // option.
                go.ClearCommandOptions();

                int geometry_list_option = go.AddOptionList(Localization.LocalizeCommandOptionName("Geometry", 51), geometry_strings, (int)Instance.ObjectType);

                // The trim-curve form matters only for NURBS output, so it is offered only then.
                if (Instance.ObjectType == FileObjWriteOptions.GeometryType.Nurbs)
                {
                    trimmed_curves_index = go.AddOptionList(Localization.LocalizeCommandOptionName("TrimCurves", 52), trim_curve_strings, (int)Instance.TrimCurveType);
                }

                int eol_option_index = go.AddOptionList(Localization.LocalizeCommandOptionName("EndOfLine", 53), eol_strings, (int)Instance.EolType);

                int export_object_names_index = go.AddOptionList(Localization.LocalizeCommandOptionName("ExportRhinoObjectNames", 54), object_name_strings, (int)Instance.ExportObjectNames);

                // Group/layer names are offered only when object names are not already written as
                // OBJ groups.
                if (FileObjWriteOptions.ObjObjectNames.ObjectAsGroup != Instance.ExportObjectNames)
                {
                    group_names_index = go.AddOptionList(Localization.LocalizeCommandOptionName("ExportRhinoGroupOrLayerNames", 55), group_name_strings, (int)Instance.ExportGroupNameLayerNames);
                }

                // Sorting is offered only when group names are offered and set to something other
                // than NoGroups. For example, objects as OBJ objects with layers as groups shows
                // it, while NoGroups hides it.
                if (FileObjWriteOptions.ObjObjectNames.ObjectAsGroup != Instance.ExportObjectNames && Instance.ExportGroupNameLayerNames != FileObjWriteOptions.ObjGroupNames.NoGroups)
                {
                    sort_groups_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("SortByOBJGroups", 56), ref om_sort_groups);
                }

                int export_mtls_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("ExportMaterialDefinitions", 57), ref om_export_mtls);

                // The whitespace-to-underscore toggle appears only while material definitions are
                // exported, matching the dialog, which enables its checkbox only then.
                if (Instance.ExportMaterialDefinitions)
                {
                    mtl_underbars_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("ChangeWhitespaceToUnderscores", 58), ref om_mtl_underbars);
                }

                int map_z_to_y_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("YUp", 59), ref om_map_z_to_y);
                int wrap_long_lines_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("WrapLongLines", 60), ref om_wrap_lines);
                int write_precision_index = go.AddOptionInteger(Localization.LocalizeCommandOptionName("WritePrecision", 61), ref om_write_precision);
                export_tcs_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("ExportMeshTextureCoordinates", 62), ref om_export_tcs);
                export_normals_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("ExportMeshVertexNormals", 63), ref om_export_normals);
                export_vcs_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("ExportMeshVertexColors", 64), ref om_export_vcs);
                export_open_meshes_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("ExportOpenMeshes", 65), ref om_export_open_meshes);
                mesh_welding_index = go.AddOptionList(Localization.LocalizeCommandOptionName("VertexWelding", 66), welding_strings, (int)Instance.VertexWelding);
                create_ngons_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("CreateNGons", 67), ref om_create_ngons);

                // The ngon tuning options appear only while ngon creation is on.
                if (Instance.CreateNgons)
                {
                    ngon_min_count_index = go.AddOptionInteger(Localization.LocalizeCommandOptionName("MinFaceCount", 68), ref om_ngon_min_face_count);
                    include_unwelded_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("IncludeUnWeldedEdges", 69), ref om_include_unwelded);
                    cull_unnecessary_index = go.AddOptionToggle(Localization.LocalizeCommandOptionName("CullUnnecessaryVertexes", 70), ref om_cull_unnecessary);
                }

                // Get waits for user input. Option means a choice was made and the loop runs
                // again; any other result ends the loop.
                res = go.Get();

                if (GetResult.Option == res)
                {
                    // Compares the picked option's index with each stored index in turn, and any
                    // index left at -1 this pass is skipped. List options read the new position
                    // from CurrentListOptionIndex, while toggles and integers read the value the
                    // prompt wrote into the option object.
                    CommandLineOption option = go.Option();
                    if (geometry_list_option == option.Index)
                    {
                        // A new geometry type shows on the next pass: picking NURBS makes
                        // TrimCurves appear, and picking Mesh hides it.
                        Instance.ObjectType = (FileObjWriteOptions.GeometryType)option.CurrentListOptionIndex;
                    }
                    else if (trimmed_curves_index == option.Index)
                    {
                        Instance.TrimCurveType = (FileObjWriteOptions.CurveType)option.CurrentListOptionIndex;
                    }
                    else if (export_object_names_index == option.Index)
                    {
                        // Picking ObjectAsGroup hides the group-name and sort options on the next
                        // pass, but the stored group-name setting itself is left as it was.
                        Instance.ExportObjectNames = (FileObjWriteOptions.ObjObjectNames)option.CurrentListOptionIndex;
                    }
                    else if (group_names_index == option.Index)
                    {
                        Instance.ExportGroupNameLayerNames = (FileObjWriteOptions.ObjGroupNames)option.CurrentListOptionIndex;
                    }
                    else if (export_mtls_index == option.Index)
                    {
                        Instance.ExportMaterialDefinitions = om_export_mtls.CurrentValue;
                    }
                    else if (mtl_underbars_index == option.Index)
                    {
                        Instance.UnderbarMaterialNames = om_mtl_underbars.CurrentValue;
                    }
                    else if (map_z_to_y_index == option.Index)
                    {
                        Instance.MapZtoY = om_map_z_to_y.CurrentValue;
                    }
                    else if (mesh_welding_index == option.Index)
                    {
                        Instance.VertexWelding = (FileObjWriteOptions.VertexWelding)option.CurrentListOptionIndex;
                    }
                    else if (sort_groups_index == option.Index)
                    {
                        Instance.SortObjGroups = om_sort_groups.CurrentValue;
                    }
                    else if (eol_option_index == option.Index)
                    {
                        Instance.EolType = (FileObjWriteOptions.AsciiEol)option.CurrentListOptionIndex;
                    }
                    else if (write_precision_index == option.Index)
                    {
                        Instance.SignificantDigits = om_write_precision.CurrentValue;
                    }
                    else if (wrap_long_lines_index == option.Index)
                    {
                        Instance.WrapLongLines = om_wrap_lines.CurrentValue;
                    }
                    else if (export_tcs_index == option.Index)
                    {
                        Instance.ExportTcs = om_export_tcs.CurrentValue;
                    }
                    else if (export_open_meshes_index == option.Index)
                    {
                        Instance.ExportOpenMeshes = om_export_open_meshes.CurrentValue;
                    }
                    else if (export_normals_index == option.Index)
                    {
                        Instance.ExportNormals = om_export_normals.CurrentValue;
                    }
                    else if (export_vcs_index == option.Index)
                    {
                        Instance.ExportVcs = om_export_vcs.CurrentValue;
                    }
                    else if (create_ngons_index == option.Index)
                    {
                        Instance.CreateNgons = om_create_ngons.CurrentValue;
                    }
                    else if (ngon_min_count_index == option.Index)
                    {
                        Instance.MinFaceCount = om_ngon_min_face_count.CurrentValue;
                    }
                    else if (include_unwelded_index == option.Index)
                    {
                        Instance.IncludeUnweldedEdges = om_include_unwelded.CurrentValue;
                    }
                    else if (cull_unnecessary_index == option.Index)
                    {
                        Instance.CullUnnecessaryVertexes = om_cull_unnecessary.CurrentValue;
                    }
                }
            }
            // Only an explicit cancel reports Cancel. Ending with Nothing (Enter) or any other
            // non-option result counts as Success, and the settings already written stay in
            // effect.
            return GetResult.Cancel == res ? Result.Cancel : Result.Success;
        }

        /// <summary>
        /// Modal notice shown after the user turns the options dialog off, telling them where the
        /// options can still be reached. Closing it without OK leaves Result as Cancel, though the
        /// caller ignores the result.
        /// </summary>
        class ExportObjDisableDialogDialog : Dialog<Result>
        {
            public ExportObjDisableDialogDialog()
            {
                Title = Localization.LocalizeString("Export OBJ", 1);
                Resizable = false;
                Result = Result.Cancel;

                DefaultButton = new Button { Text = Localization.LocalizeString("OK", 2) };
                DefaultButton.Click += (sender, e) => Close(Result.Success);

                // The two null cells in the row take up the spare width, which pushes the OK
                // button to the right.
                var button_layout = new TableLayout
                {
                    Padding = new Eto.Drawing.Padding(0, 10, 0, 0),
                    Width = 50,
                    Rows = {new TableRow( null, null, DefaultButton)}
                };

                Content = new TableLayout
                {
                    Padding = new Eto.Drawing.Padding(10),
                    Rows =
                    {
                        new TableRow(new Label { Text = Localization.LocalizeString("The Export OBJ options dialog has been turned off.\nTo edit Export OBJ options use the Options button on the Export dialog.", 3)}),
                        null,
                        null,
                        button_layout
                    }
                };
            }
        }

        /// <summary>
        /// Modal options editor with four tabs. Each control is loaded from its persisted setting
        /// when its tab is built, and all values are written back together only when OK is pressed.
        /// IHelp supplies the page that the Help button opens.
        /// </summary>
        class ExportObjDialog : Dialog<Result>, IHelp
        {
            readonly RadioButtonList m_save_objects_as_control;
            readonly RadioButtonList m_save_trim_curves_as_control;
            readonly RadioButtonList m_eol_control;
            readonly NumericStepper m_significant_digits_control;
            readonly CheckBox m_material_definitions_check;
            readonly CheckBox m_underscore_material_names_check;
            readonly CheckBox m_transform_z_to_y_check;
            readonly CheckBox m_wrap_long_lines_check;
            readonly RadioButtonList m_object_names_control;
            readonly RadioButtonList m_layer_group_names_control;
            readonly CheckBox m_group_sort_check;
            readonly RadioButtonList m_vertex_welding_control;
            readonly CheckBox m_create_ngons_check;
            readonly NumericStepper m_ngon_min_count_control;
            readonly CheckBox m_include_unwelded_edges_check;
            readonly CheckBox m_cull_unnecessary_vertexes_check;
            readonly CheckBox m_export_tcs_check;
            readonly CheckBox m_export_normals_check;
            readonly CheckBox m_export_vcs_check;
            readonly CheckBox m_export_open_meshes_check;
            readonly TabPage m_mesh_tab;
            readonly CheckBox m_do_not_display_this_dialog_check;

            /// <summary>
            /// The help page to use with the Dialogs help button.
            /// </summary>
            public string HelpUrl => @"fileio/wavefront_obj_import_export.htm";

            /// <summary>
            /// Updates the enabled state of the controls and shows the dialog modally.
            /// </summary>
            public Result ShowDlg(Control owner)
            {
                // These three calls set the starting enabled state of the dependent controls. The
                // change handlers in the tab builders fire only when a value actually changes, so
                // a setting equal to the control's initial state would otherwise leave its
                // dependents in the wrong state.
                MaterialDefExportChanged();
                GeometryTypeChanged();
                CreateNgonsChanged();

                return ShowModal(owner);
            }

            /// <summary>
            /// All controls are created before the tabs are built, because the tab builders and
            /// their change handlers refer to other control fields, such as the underscore checkbox
            /// touched by the material-definitions handler.
            /// </summary>
            public ExportObjDialog()
            {
                m_save_objects_as_control = new RadioButtonList();
                m_save_trim_curves_as_control = new RadioButtonList();
                m_eol_control = new RadioButtonList();
                m_significant_digits_control = new NumericStepper();
                m_material_definitions_check = new CheckBox();
                m_underscore_material_names_check = new CheckBox();
                m_transform_z_to_y_check = new CheckBox();
                m_wrap_long_lines_check = new CheckBox();
                m_object_names_control = new RadioButtonList();
                m_layer_group_names_control = new RadioButtonList();
                m_group_sort_check = new CheckBox();
                m_vertex_welding_control = new RadioButtonList();
                m_create_ngons_check = new CheckBox();
                m_ngon_min_count_control = new NumericStepper();
                m_include_unwelded_edges_check = new CheckBox();
                m_cull_unnecessary_vertexes_check = new CheckBox();
                m_export_tcs_check = new CheckBox();
                m_export_normals_check = new CheckBox();
                m_export_vcs_check = new CheckBox();
                m_export_open_meshes_check = new CheckBox();
                m_do_not_display_this_dialog_check = new CheckBox();

                Title = Localization.LocalizeString("OBJ Export Options", 4);
                Resizable = false;
                // Because Result starts as Cancel, closing the window any way other than OK
                // reports Cancel to RunDialog.
                Result = Result.Cancel;

                var tab_control = new TabControl();
                tab_control.Pages.Add(new TabPage { Text = Localization.LocalizeString("Geometry", 5), Content = GeometryTab() });
                tab_control.Pages.Add(new TabPage { Text = Localization.LocalizeString("Formatting", 6), Content = FormattingTab() });
                tab_control.Pages.Add(new TabPage { Text = Localization.LocalizeString("Naming", 7), Content = NamingTab() });
                m_mesh_tab = new TabPage { Text = Localization.LocalizeString("Mesh", 8), Content = MeshTab() };
                tab_control.Pages.Add(m_mesh_tab);

                var main_layout = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Rows = { tab_control }
                };

                DefaultButton = new Button { Text = Localization.LocalizeString("OK", 9) };
                // OK goes through OnOk, which saves the settings. Cancel closes without saving, so
                // edits made in the dialog are discarded.
                DefaultButton.Click += (sender, e) => OnOk(Result.Success);

                AbortButton = new Button { Text = Localization.LocalizeString("Cancel", 10) };
                AbortButton.Click += (sender, e) => Close(Result.Cancel);

                var help_button = new Button { Text = Localization.LocalizeString("Help", 11) };
                help_button.Click += (sender, e) => CallForHelp();

                m_do_not_display_this_dialog_check.Text = Localization.LocalizeString("Always use these settings. Do not show this dialog again.", 12);
                // The box shows the inverse of ShowOptionsDialog, and SaveSettings inverts it
                // back.
                m_do_not_display_this_dialog_check.Checked = !ExportObjPlugIn.Instance.ShowOptionsDialog;

                var layout = new TableRow(DefaultButton, AbortButton, help_button);

                // Outside Windows the row is replaced by Cancel then OK, and the Help button is
                // left out of the layout.
                if (!HostUtils.RunningOnWindows)
                    layout = new TableRow(AbortButton, DefaultButton);

                var buttons_layout = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Rows =
                    {
                        layout,
                    }
                };

                Content = new TableLayout
                {
                    Padding = new Eto.Drawing.Padding(10),
                    Spacing = new Eto.Drawing.Size(5, 10),
                    Rows =
                    {
                        main_layout,
                        null,
                        m_do_not_display_this_dialog_check,
                        buttons_layout
                    }
                };
            }

            void CallForHelp()
            {
                RhinoHelp.Show(HelpUrl);
            }

            Control GeometryTab()
            {
                var result = new Panel();

                //Set up Save As radio button
                m_save_objects_as_control.Items.Add(Localization.LocalizeString("NURBS objects", 13));
                m_save_objects_as_control.Items.Add(Localization.LocalizeString("Polygon mesh objects", 14));
                m_save_objects_as_control.Orientation = Orientation.Vertical;
                // The handler is attached before SelectedIndex is assigned, so loading the setting
                // updates the trim-curve control's enabled state when the index changes. ShowDlg
                // covers the case where it does not change.
                m_save_objects_as_control.SelectedIndexChanged += (sender, e) => GeometryTypeChanged();
                // The item order, NURBS then mesh, must match the GeometryType values, because the
                // index is cast in both directions here and in SaveSettings.
                m_save_objects_as_control.SelectedIndex = (int)ExportObjPlugIn.Instance.ObjectType;

                var main_group = new GroupBox
                {
                    Text = Localization.LocalizeString("Save surfaces, polysurfaces and extrusions as...", 15),
                    Content = new TableLayout
                    {
                        Spacing = new Eto.Drawing.Size(5, 5),
                        Rows = { new TableRow(m_save_objects_as_control)
                    }
                    }
                };

                //Set up Curves option
                m_save_trim_curves_as_control.Items.Add(Localization.LocalizeString("Curves", 17));
                // Items are added Curves first, then Polylines, so positions 0 and 1 must match
                // the CurveType values used in the cast below and in SaveSettings.
                m_save_trim_curves_as_control.Items.Add(Localization.LocalizeString("Polylines", 16));
                m_save_trim_curves_as_control.SelectedIndex = (int)ExportObjPlugIn.Instance.TrimCurveType;
                m_save_trim_curves_as_control.Orientation = Orientation.Vertical;

                var curves_group = new GroupBox
                {
                    Text = Localization.LocalizeString("Save surface trim curves as", 18),
                    Content = new TableLayout
                    {
                        Spacing = new Eto.Drawing.Size(5, 5),
                        Rows = { new TableRow(m_save_trim_curves_as_control) }
                    }
                };

                result.Content = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Padding = new Eto.Drawing.Padding(0, 0, 0, 5),

                    Rows =
                    {
                        main_group,
                        curves_group
                    }
                };

                return result;
            }

            Control FormattingTab()
            {
                var result = new Panel();

                m_eol_control.Items.Add(Localization.LocalizeString("Windows (CRLF)", 19));
                m_eol_control.Items.Add(Localization.LocalizeString("Mac OS X, Unix (LF)", 20));
                m_eol_control.Items.Add(Localization.LocalizeString("Mac OS 9 (CR)", 21));
                // The items are ordered CRLF, LF, CR so that their positions match the AsciiEol
                // values cast here and in SaveSettings.
                m_eol_control.SelectedIndex = (int)ExportObjPlugIn.Instance.EolType;
                m_eol_control.Orientation = Orientation.Vertical;

                var eol_group = new GroupBox
                {
                    Text = Localization.LocalizeString("End of line character", 22),
                    Content = new TableLayout
                    {
                        Spacing = new Eto.Drawing.Size(5, 5),
                        Rows = { new TableRow(m_eol_control)}
                    }
                };

                m_material_definitions_check.Text = Localization.LocalizeString("Export material definitions", 23);
                // Hooked before Checked is assigned, so loading the stored value updates the
                // underscore checkbox whenever the value changes.
                m_material_definitions_check.CheckedChanged += (sender, e) => MaterialDefExportChanged();
                m_material_definitions_check.Checked = ExportObjPlugIn.Instance.ExportMaterialDefinitions;

                m_underscore_material_names_check.Text = Localization.LocalizeString("Convert white space in material names to underscores", 24);
                m_underscore_material_names_check.Checked = ExportObjPlugIn.Instance.UnderbarMaterialNames;

                m_transform_z_to_y_check.Text = Localization.LocalizeString("Map Rhino Z to OBJ Y", 25);
                m_transform_z_to_y_check.Checked = ExportObjPlugIn.Instance.MapZtoY;

                m_wrap_long_lines_check.Text = Localization.LocalizeString("Wrap long lines", 26);
                m_wrap_long_lines_check.Checked = ExportObjPlugIn.Instance.WrapLongLines;

                // The stepper keeps significant digits between 1 and 17 in steps of 1, the same
                // range as the command line's WritePrecision option.
                m_significant_digits_control.Increment = 1;
                m_significant_digits_control.Width = 40;
                m_significant_digits_control.MinValue = 1;
                m_significant_digits_control.MaxValue = 17;
                m_significant_digits_control.Value = ExportObjPlugIn.Instance.SignificantDigits;

                var misc_group = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Rows = { new TableRow(m_significant_digits_control,
                        new Label
                        {
                            Text = Localization.LocalizeString("Significant digits", 27),
                            TextAlignment = TextAlignment.Left,
                            VerticalAlignment = VerticalAlignment.Center
                        }
               )}
                };

                result.Content = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Padding = new Eto.Drawing.Padding(0, 0, 0, 10),

                    Rows =
                    {
                        eol_group,
                        null,
                        misc_group,
                        null,
                        m_material_definitions_check,
                        m_underscore_material_names_check,
                        m_transform_z_to_y_check,
                        m_wrap_long_lines_check
                    }
                };

                return result;
            }

            Control NamingTab()
            {
                var result = new Panel();

                m_object_names_control.Items.Add(Localization.LocalizeString("Do not export object names", 28));
                m_object_names_control.Items.Add(Localization.LocalizeString("As OBJ groups (use to export to 3dsMax)", 29));
                m_object_names_control.Items.Add(Localization.LocalizeString("As OBJ objects", 30));
                // Positions 0 to 2 map to the ObjObjectNames values. Unlike the command line, the
                // dialog shows the group-name controls whatever is chosen here.
                m_object_names_control.SelectedIndex = (int)ExportObjPlugIn.Instance.ExportObjectNames;
                m_object_names_control.Orientation = Orientation.Vertical;

                var object_names_group = new GroupBox
                {
                    Text = Localization.LocalizeString("Export Rhino object names", 31),
                    Content = new TableLayout { Spacing = new Eto.Drawing.Size(5, 5), Rows = { new TableRow(m_object_names_control) } }
                };

                // Positions 0 to 2 must match the ObjGroupNames values, since SaveSettings casts
                // the selected index straight to that enum.
                m_layer_group_names_control.Items.Add(Localization.LocalizeString("Do not export layer or group names", 32));
                m_layer_group_names_control.Items.Add(Localization.LocalizeString("Layers as OBJ groups", 33));
                m_layer_group_names_control.Items.Add(Localization.LocalizeString("Groups as OBJ groups", 34));
                m_layer_group_names_control.SelectedIndex = (int)ExportObjPlugIn.Instance.ExportGroupNameLayerNames;
                m_layer_group_names_control.Orientation = Orientation.Vertical;

                m_group_sort_check.Text = Localization.LocalizeString("Sort by OBJ groups", 35);
                m_group_sort_check.Checked = ExportObjPlugIn.Instance.SortObjGroups;

                var group_names_group = new GroupBox
                {
                    Text =  Localization.LocalizeString("Export Rhino layer/group names", 36),
                    Content = new TableLayout
                    {
                        Spacing = new Eto.Drawing.Size(5, 5),
                        Rows =
                        {
                            new TableRow(m_layer_group_names_control),
                            new TableRow(m_group_sort_check)
                        }
                    }
                };

                result.Content = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Padding = new Eto.Drawing.Padding(0, 0, 0, 5),

                    Rows =
                    {
                        object_names_group,
                        group_names_group
                    }
                };

                return result;
            }

            Control MeshTab()
            {
                var result = new Panel();

                m_vertex_welding_control.Items.Add(Localization.LocalizeString("Unmodified", 37));
                m_vertex_welding_control.Items.Add(Localization.LocalizeString("Welded", 38));
                m_vertex_welding_control.Items.Add(Localization.LocalizeString("Completely unwelded", 39));
                // Positions 0 to 2 follow the VertexWelding order used by the command line's
                // welding list.
                m_vertex_welding_control.SelectedIndex = (int)ExportObjPlugIn.Instance.VertexWelding;
                m_vertex_welding_control.Orientation = Orientation.Vertical;

                var vertex_welding_group = new GroupBox
                {
                    Text = Localization.LocalizeString("Vertex welding", 40),
                    Content = new TableLayout
                    {
                        Spacing = new Eto.Drawing.Size(5, 5),
                        Rows =
                        {
                            new TableRow(m_vertex_welding_control)
                        }
                    }
                };

                m_create_ngons_check.Text = Localization.LocalizeString("Create NGons", 41);
                // Hooked before Checked is assigned, so loading the setting updates the three ngon
                // controls when the value changes.
                m_create_ngons_check.CheckedChanged += (sender, e) => CreateNgonsChanged();
                m_create_ngons_check.Checked = ExportObjPlugIn.Instance.CreateNgons;

                m_include_unwelded_edges_check.Text = Localization.LocalizeString("Include unwelded edges", 42);
                m_include_unwelded_edges_check.Checked = ExportObjPlugIn.Instance.IncludeUnweldedEdges;

                m_cull_unnecessary_vertexes_check.Text = Localization.LocalizeString("Cull unnecessary vertexes", 43);
                m_cull_unnecessary_vertexes_check.Checked = ExportObjPlugIn.Instance.CullUnnecessaryVertexes;

                m_ngon_min_count_control.Increment = 1;
                m_ngon_min_count_control.Width = 45;
                // Only a minimum of 2 is set, the same lower bound the command line uses, so the
                // count has no upper limit.
                m_ngon_min_count_control.MinValue = 2;
                m_ngon_min_count_control.Value = ExportObjPlugIn.Instance.MinFaceCount;

                var ngon_minimum_count_group = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Rows =
                    {
                        new TableRow(m_ngon_min_count_control,
                            new Label
                            {
                                Text = Localization.LocalizeString("Minimum face count", 44),
                                TextAlignment = TextAlignment.Left,
                                VerticalAlignment = VerticalAlignment.Center
                            }
                        )

                    }
                };

                var ngon_group = new GroupBox
                {
                    Text = Localization.LocalizeString("NGons", 45),
                    Content = new TableLayout
                    {
                        Spacing = new Eto.Drawing.Size(5, 5),
                        Rows =
                        {
                            m_create_ngons_check,
                            null,
                            ngon_minimum_count_group,
                            null
                        }
                    }
                };

                m_export_tcs_check.Text = Localization.LocalizeString("Export texture coordinates", 46);
                m_export_tcs_check.Checked = ExportObjPlugIn.Instance.ExportTcs;

                m_export_normals_check.Text = Localization.LocalizeString("Export vertex normals", 47);
                m_export_normals_check.Checked = ExportObjPlugIn.Instance.ExportNormals;

                m_export_vcs_check.Text = Localization.LocalizeString("Export vertex colors", 48);
                m_export_vcs_check.Checked = ExportObjPlugIn.Instance.ExportVcs;

                m_export_open_meshes_check.Text = Localization.LocalizeString("Export open meshes", 49);
                m_export_open_meshes_check.Checked = ExportObjPlugIn.Instance.ExportOpenMeshes;

                result.Content = new TableLayout
                {
                    Spacing = new Eto.Drawing.Size(5, 5),
                    Padding = new Eto.Drawing.Padding(0, 0, 0, 10),

                    Rows =
                    {
                        vertex_welding_group,
                        ngon_group,
                        m_export_tcs_check,
                        m_export_normals_check,
                        m_export_vcs_check,
                        m_export_open_meshes_check
                    }
                };

                return result;
            }

            void MaterialDefExportChanged()
            {
                // Checked is a nullable bool, so comparing it with true treats an undetermined
                // state as unchecked. The underscore option is enabled only while material
                // definitions are exported.
                m_underscore_material_names_check.Enabled = true == m_material_definitions_check.Checked;
            }

            void GeometryTypeChanged()
            {
                // Enables the trim-curve choice only while the NURBS position is selected. For
                // example, choosing polygon meshes (position 1) disables it, though SaveSettings
                // still saves its value.
                m_save_trim_curves_as_control.Enabled = ((int)FileObjWriteOptions.GeometryType.Nurbs == m_save_objects_as_control.SelectedIndex);
            }

            void CreateNgonsChanged()
            {
                // The minimum-count, unwelded-edge and cull controls are enabled only while Create
                // NGons is checked, and each uses the same nullable comparison.
                m_include_unwelded_edges_check.Enabled = true == m_create_ngons_check.Checked;
                m_cull_unnecessary_vertexes_check.Enabled = true == m_create_ngons_check.Checked;
                m_ngon_min_count_control.Enabled = true == m_create_ngons_check.Checked;
            }

            /// <summary>
            /// Occurs when the ok button is clicked.
            /// </summary>
            void OnOk(Result result)
            {
                // Saves the window position before closing, so RunDialog's RestorePosition reopens
                // the dialog there.
                EtoExtensions.SavePosition(this, null);
                SaveSettings();
                Close(result);
            }

            /// <summary>
            /// Save settings to the plug-in settings
            /// </summary>
            void SaveSettings()
            {
                // Writes every control to the persisted settings, including disabled controls, so
                // their last values are kept for later. This line stores the inverse of the "do
                // not show again" box, which RunDialog then reads.
                ExportObjPlugIn.Instance.ShowOptionsDialog = false == m_do_not_display_this_dialog_check.Checked;
                ExportObjPlugIn.Instance.ObjectType = (FileObjWriteOptions.GeometryType)m_save_objects_as_control.SelectedIndex;
                ExportObjPlugIn.Instance.TrimCurveType = (FileObjWriteOptions.CurveType)m_save_trim_curves_as_control.SelectedIndex;
                ExportObjPlugIn.Instance.EolType = (FileObjWriteOptions.AsciiEol)m_eol_control.SelectedIndex;
                ExportObjPlugIn.Instance.ExportMaterialDefinitions = true == m_material_definitions_check.Checked;
                ExportObjPlugIn.Instance.MapZtoY = true == m_transform_z_to_y_check.Checked;
                ExportObjPlugIn.Instance.WrapLongLines = true == m_wrap_long_lines_check.Checked;
                // NumericStepper.Value is a double; the cast drops any fraction, and with an
                // increment of 1 the value is normally whole already.
                ExportObjPlugIn.Instance.SignificantDigits = (int)m_significant_digits_control.Value;
                ExportObjPlugIn.Instance.ExportObjectNames = (FileObjWriteOptions.ObjObjectNames)m_object_names_control.SelectedIndex;
                ExportObjPlugIn.Instance.ExportGroupNameLayerNames = (FileObjWriteOptions.ObjGroupNames)m_layer_group_names_control.SelectedIndex;
                ExportObjPlugIn.Instance.SortObjGroups = true == m_group_sort_check.Checked;
                ExportObjPlugIn.Instance.VertexWelding = (FileObjWriteOptions.VertexWelding)m_vertex_welding_control.SelectedIndex;
                ExportObjPlugIn.Instance.CreateNgons = true == m_create_ngons_check.Checked;
                ExportObjPlugIn.Instance.IncludeUnweldedEdges = true == m_include_unwelded_edges_check.Checked;
                ExportObjPlugIn.Instance.MinFaceCount = (int)m_ngon_min_count_control.Value;
                ExportObjPlugIn.Instance.CullUnnecessaryVertexes = true == m_cull_unnecessary_vertexes_check.Checked;
                ExportObjPlugIn.Instance.ExportTcs = true == m_export_tcs_check.Checked;
                ExportObjPlugIn.Instance.ExportNormals = true == m_export_normals_check.Checked;
                ExportObjPlugIn.Instance.ExportVcs = true == m_export_vcs_check.Checked;
                ExportObjPlugIn.Instance.ExportOpenMeshes = true == m_export_open_meshes_check.Checked;
                ExportObjPlugIn.Instance.UnderbarMaterialNames = true == m_underscore_material_names_check.Checked;
            }
        }
    }
}
