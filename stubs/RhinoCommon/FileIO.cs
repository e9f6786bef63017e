// A plain stand-in for Rhino's file I/O, written from the Export OBJ plug-in's calls: not the maker's code.
// FileObj.Write writes the document's meshes and acts on EolType, MapZtoY, SignificantDigits and
// ExportObjectNames; the other options are carried and not acted on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Rhino.Geometry;
using Rhino.PlugIns;

namespace Rhino.FileIO
{
    public class FileWriteOptions
    {
        public bool SuppressDialogBoxes { get; set; }
        public string DestinationFileName { get; set; }
    }

    public class FileObjWriteOptions
    {
        public enum GeometryType { Nurbs, Mesh }

        public enum CurveType { Curves, Polyline }

        public enum AsciiEol { Crlf, Lf, Cr }

        public enum ObjObjectNames { NoObjects, ObjectAsGroup, ObjectAsObject }

        public enum ObjGroupNames { NoGroups, LayerAsGroup, GroupAsGroup }

        public enum VertexWelding { Normal, Welded, Unwelded }

        public FileObjWriteOptions(FileWriteOptions options)
        {
        }

        public GeometryType ObjectType { get; set; }
        public CurveType TrimCurveType { get; set; }
        public AsciiEol EolType { get; set; }
        public bool MapZtoY { get; set; }
        public VertexWelding MeshType { get; set; }
        public bool ExportMaterialDefinitions { get; set; }
        public bool ExportTcs { get; set; }
        public bool ExportOpenMeshes { get; set; }
        public bool ExportNormals { get; set; }
        public bool ExportVcs { get; set; }
        public ObjObjectNames ExportObjectNames { get; set; }
        public ObjGroupNames ExportGroupNameLayerNames { get; set; }
        public bool SortObjGroups { get; set; }
        public int SignificantDigits { get; set; }
        public bool WrapLongLines { get; set; }
        public MeshingParameters MeshParameters { get; set; }
        public bool CreateNgons { get; set; }
        public int MinNgonFaceCount { get; set; }
        public bool IncludeUnweldedEdgesInNgons { get; set; }
        public bool CullUnnecessaryVertexesInNgons { get; set; }
        public bool UnderbarMaterialNames { get; set; }
        public string ActualFilePathOnMac { get; set; }
    }

    public static class FileObj
    {
        /// <summary>
        /// Writes each mesh of the document: its name line, its v lines and its f lines (1-based indexes
        /// counted across the file).
        /// </summary>
        public static WriteFileResult Write(string filename, RhinoDoc doc, FileObjWriteOptions options)
        {
            var eol = options.EolType == FileObjWriteOptions.AsciiEol.Lf ? "\n"
                : options.EolType == FileObjWriteOptions.AsciiEol.Cr ? "\r" : "\r\n";
            var text = new StringBuilder();
            int first_vertex = 1;
            foreach (var mesh in doc.Meshes)
            {
                if (options.ExportObjectNames != FileObjWriteOptions.ObjObjectNames.NoObjects && !string.IsNullOrEmpty(mesh.Name))
                    text.Append(options.ExportObjectNames == FileObjWriteOptions.ObjObjectNames.ObjectAsGroup ? "g " : "o ").Append(mesh.Name).Append(eol);
                foreach (var v in mesh.Vertices)
                {
                    var point = options.MapZtoY ? new[] { v[0], v[2], -v[1] } : v;
                    text.Append("v ").Append(string.Join(" ", point.Select(c => c.ToString("G" + options.SignificantDigits, CultureInfo.InvariantCulture)))).Append(eol);
                }
                foreach (var face in mesh.Faces)
                    text.Append("f ").Append(string.Join(" ", face.Select(i => i + first_vertex))).Append(eol);
                first_vertex += mesh.Vertices.Count;
            }
            try
            {
                File.WriteAllText(filename, text.ToString());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return WriteFileResult.Failure;
            }
            return WriteFileResult.Success;
        }
    }
}
