// A plain stand-in for Rhino's SDK (RhinoCommon), written from the Export OBJ plug-in's calls: not the
// maker's code. The stand-in host has a document of named meshes, keeps settings for its session only,
// and has no main window.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Rhino.Geometry;

namespace Rhino
{
    /// <summary>
    /// A document of named meshes.
    /// </summary>
    public class RhinoDoc
    {
        public List<Mesh> Meshes { get; } = new List<Mesh>();

        /// <summary>
        /// Opens a model from an OBJ file's o, v and f lines (.3dm files cannot be read by the stand-in).
        /// </summary>
        public static RhinoDoc Open(string path)
        {
            var doc = new RhinoDoc();
            Mesh mesh = null;
            int first_vertex = 1; // the file's index of the mesh's first vertex
            foreach (var line in File.ReadAllLines(path))
            {
                var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || (words[0] != "o" && words[0] != "v" && words[0] != "f"))
                    continue;
                if (mesh == null || words[0] == "o")
                {
                    if (mesh != null) first_vertex += mesh.Vertices.Count;
                    mesh = new Mesh { Name = words[0] == "o" ? string.Join(" ", words, 1, words.Length - 1) : "" };
                    doc.Meshes.Add(mesh);
                }
                var numbers = words.Skip(1).Select(word => word.Split('/')[0]);
                if (words[0] == "v")
                    mesh.Vertices.Add(numbers.Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray());
                else if (words[0] == "f")
                    mesh.Faces.Add(numbers.Select(n => int.Parse(n, CultureInfo.InvariantCulture) - first_vertex).ToArray());
            }
            return doc;
        }
    }

    public static class RhinoApp
    {
        /// <summary>
        /// The stand-in host has no main window.
        /// </summary>
        public static IntPtr MainWindowHandle() => IntPtr.Zero;
    }

    /// <summary>
    /// A plug-in's settings, kept for the host's session.
    /// </summary>
    public class PersistentSettings
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public int GetInteger(string key, int defaultValue) => m_values.TryGetValue(key, out var value) ? (int)value : defaultValue;

        public void SetInteger(string key, int value) => m_values[key] = value;

        public bool GetBool(string key, bool defaultValue) => m_values.TryGetValue(key, out var value) ? (bool)value : defaultValue;

        public void SetBool(string key, bool value) => m_values[key] = value;
    }
}

namespace Rhino.Commands
{
    public enum Result
    {
        Success,
        Cancel
    }
}

namespace Rhino.Geometry
{
    /// <summary>
    /// A named mesh: vertices (x, y, z) and triangle or quad faces (0-based indexes of its vertices).
    /// </summary>
    public class Mesh
    {
        public string Name { get; set; }
        public List<double[]> Vertices { get; } = new List<double[]>();
        public List<int[]> Faces { get; } = new List<int[]>();
    }

    public class MeshingParameters
    {
        public static MeshingParameters Default => new MeshingParameters();
    }
}

namespace Rhino.Runtime
{
    /// <summary>
    /// The platform the process really runs on.
    /// </summary>
    public static class HostUtils
    {
        public static bool RunningOnWindows => RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

        public static bool RunningOnOSX => RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
    }
}
