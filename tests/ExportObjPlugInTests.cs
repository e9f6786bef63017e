using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Export_OBJ;
using Rhino;
using Rhino.FileIO;
using Rhino.PlugIns;
using Rhino.Runtime;
using Xunit;

// The tests use the console and the dialogs: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the plug-in as the host calls it, then the rules that the jobs rest on.
/// </summary>
public class ExportObjPlugInTests : IDisposable
{
    /// <summary>
    /// Two meshes, A and B, with three vertices and one face each. B's face 4 5 6 counts vertices
    /// across the whole file, so Open stores it as 0 1 2, and Write adds them back onto B's first
    /// vertex, 4. 1.234375 is exact in binary, so it is written back unchanged unless the digits
    /// are cut, e.g. to 1.23 at three digits.
    /// </summary>
    const string Model = "o A\nv 1.234375 2 3\nv 0 1 0\nv 0 0 1\nf 1 2 3\no B\nv 4 5 6\nv 7 8 9\nv 1 1 1\nf 4 5 6\n";

    readonly ExportObjPlugIn m_plugin = new ExportObjPlugIn();
    /// <summary>
    /// A random folder name keeps separate runs from sharing or deleting each other's files.
    /// </summary>
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly RhinoDoc m_doc;
    /// <summary>
    /// Saved before the constructor redirects Console.Out, so Dispose can put it back.
    /// </summary>
    readonly TextWriter m_console = Console.Out;
    readonly StringWriter m_output = new StringWriter();

    public ExportObjPlugInTests()
    {
        Directory.CreateDirectory(m_folder);
        File.WriteAllText(Path.Combine(m_folder, "model.obj"), Model);
        m_doc = RhinoDoc.Open(Path.Combine(m_folder, "model.obj"));
        // Captured, so a test can split the command-line prompts out of the output.
        Console.SetOut(m_output);
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
        Directory.Delete(m_folder, true);
    }

    string PathOf(string name) => Path.Combine(m_folder, name);

    /// <summary>
    /// When scripted is true, SuppressDialogBoxes sends the plug-in to command-line prompts, which
    /// read typed one line at a time. An empty typed string means the input ends at once.
    /// </summary>
    WriteFileResult Export(string name, bool scripted, string typed = "")
    {
        // Set fresh on every call, so input left over from an earlier export is never read by the
        // next one.
        Console.SetIn(new StringReader(typed));
        var options = new FileWriteOptions { SuppressDialogBoxes = scripted, DestinationFileName = PathOf(name) };
        return m_plugin.HostWriteFile(PathOf(name), 0, m_doc, options);
    }

    /// <summary>
    /// Runs the call and answers each dialog that it opens with the next step; fails on any other dialog.
    /// </summary>
    static void Answer(Action call, params Action<Form>[] steps)
    {
        var answered = new List<Form>();
        // A Windows Forms timer ticks only while a message loop runs, so the steps run on the UI
        // thread inside the modal loop that call opens. If call shows no dialog, nothing is
        // answered, which passes only when no steps were given.
        using (var timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                // Picks the newest visible form not yet handled, so a form that stays open while
                // the next one shows is not answered twice.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !answered.Contains(f));
                if (form == null) return;
                answered.Add(form);
                if (answered.Count <= steps.Length) steps[answered.Count - 1](form);
                else form.Close();
            };
            timer.Start();
            call();
        }
        // Fewer answers than steps means an expected dialog never opened; more means an extra
        // dialog opened and was closed.
        Assert.Equal(steps.Length, answered.Count);
    }

    /// <summary>
    /// Depth first, each control before its children, so the button order checked in
    /// HelpButtonOnlyOnWindows follows the Controls order.
    /// </summary>
    static IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(All(control)));

    /// <summary>
    /// Single throws unless exactly one control has the text, so each looked-up text must be unique
    /// on its form.
    /// </summary>
    static T Find<T>(Control parent, string text) where T : Control => All(parent).OfType<T>().Single(control => control.Text == text);

    static void Click(Form form, string text) => Find<Button>(form, text).PerformClick();

    const string AlwaysUse = "Always use these settings. Do not show this dialog again.";

    [Fact]
    public void AddFileTypesListsObj()
    {
        var list = m_plugin.HostAddFileTypes(new FileWriteOptions());
        Assert.Equal(new[] { ("OBJ (*.obj)", "obj", true) }, list.FileTypes);
    }

    [Fact]
    public void ExportWithTheDialogWritesWhatWasChosen()
    {
        // Set before export, to show that the dialog opens with the plug-in's current settings.
        m_plugin.ExportObjectNames = FileObjWriteOptions.ObjObjectNames.ObjectAsObject;
        Answer(() => Assert.Equal(WriteFileResult.Success, Export("out.obj", false)), form =>
        {
            Assert.True(Find<RadioButton>(form, "As OBJ objects").Checked);
            Find<RadioButton>(form, "Mac OS X, Unix (LF)").Checked = true;
            Find<CheckBox>(form, "Map Rhino Z to OBJ Y").Checked = false;
            Click(form, "OK");
        });
        // LF line ends, no axis swap, o lines for names and unchanged digits: each choice made in
        // the dialog reaches the file.
        Assert.Equal("o A\nv 1.234375 2 3\nv 0 1 0\nv 0 0 1\nf 1 2 3\no B\nv 4 5 6\nv 7 8 9\nv 1 1 1\nf 4 5 6\n", File.ReadAllText(PathOf("out.obj")));
        Assert.Equal(FileObjWriteOptions.AsciiEol.Lf, m_plugin.EolType);
    }

    [Fact]
    public void CancelWritesNothingAndKeepsTheSettings()
    {
        Answer(() => Assert.Equal(WriteFileResult.Cancel, Export("out.obj", false)), form =>
        {
            Find<CheckBox>(form, "Map Rhino Z to OBJ Y").Checked = false;
            Click(form, "Cancel");
        });
        Assert.False(File.Exists(PathOf("out.obj")));
        // Unchecked in the dialog and then cancelled, so the plug-in keeps true.
        Assert.True(m_plugin.MapZtoY);
    }

    [Fact]
    public void ScriptedExportTakesTheOptionsAtTheCommandLine()
    {
        // Each Name=Value line sets one option; the blank line ends the prompting and lets the
        // export go ahead.
        Answer(() => Assert.Equal(WriteFileResult.Success, Export("out.obj", true,
            "EndOfLine=CR\nWritePrecision=3\nExportRhinoObjectNames=ExportObjectsAsOBJObjects\n\n")));
        // Traced for A's first vertex: Z to Y maps (1.234375, 2, 3) to (x, z, -y) = (1.234375, 3,
        // -2), and three digits give 1.23 3 -2, with CR line ends.
        Assert.Equal("o A\rv 1.23 3 -2\rv 0 0 -1\rv 0 1 0\rf 1 2 3\ro B\rv 4 6 -5\rv 7 9 -8\rv 1 1 -1\rf 4 5 6\r", File.ReadAllText(PathOf("out.obj")));
        Assert.Equal(3, m_plugin.SignificantDigits);

        // Cancelled at the prompt (end of input): nothing is written.
        Assert.Equal(WriteFileResult.Cancel, Export("cancelled.obj", true, "EndOfLine=LF\n"));
        Assert.False(File.Exists(PathOf("cancelled.obj")));
    }

    [Fact]
    public void AlwaysUseTheseSettingsTurnsTheDialogOff()
    {
        Answer(() => Export("first.obj", false), form =>
        {
            Find<RadioButton>(form, "Mac OS 9 (CR)").Checked = true;
            Find<CheckBox>(form, AlwaysUse).Checked = true;
            Click(form, "OK");
        }, notice =>
        {
            Assert.StartsWith("The Export OBJ options dialog has been turned off.", All(notice).OfType<Label>().Single().Text);
            Click(notice, "OK");
        });
        // No steps: the second export must open no dialog at all, yet it uses the CR chosen in the
        // first.
        Answer(() => Assert.Equal(WriteFileResult.Success, Export("second.obj", false)));
        Assert.EndsWith("f 4 5 6\r", File.ReadAllText(PathOf("second.obj")));
    }

    [Fact]
    public void OptionsButtonSavesTheSettingsAndWritesNothing()
    {
        Answer(() => m_plugin.HostDisplayOptionsDialog(IntPtr.Zero, "OBJ (*.obj)", "obj"), form =>
        {
            Find<CheckBox>(form, "Export vertex colors").Checked = true;
            Click(form, "OK");
        });
        Assert.True(m_plugin.ExportVcs);
        // Only the model file is left, so the options dialog saved the settings without writing a
        // file.
        Assert.Equal(new[] { PathOf("model.obj") }, Directory.GetFiles(m_folder));
    }

    [Fact]
    public void ResetMessageBoxesTurnsTheDialogBackOn()
    {
        m_plugin.ShowOptionsDialog = false;
        m_plugin.HostResetMessageBoxes();
        // The reset turns the dialog back on, so this export shows it, and Cancel gives Cancel.
        Answer(() => Assert.Equal(WriteFileResult.Cancel, Export("out.obj", false)), form => Click(form, "Cancel"));
    }

    [Fact]
    public void HelpButtonOnlyOnWindows()
    {
        var expected = HostUtils.RunningOnWindows ? new[] { "OK", "Cancel", "Help" } : new[] { "Cancel", "OK" };
        Answer(() => Export("out.obj", false), form =>
        {
            Assert.Equal(expected, All(form).OfType<Button>().Select(button => button.Text));
            Click(form, "Cancel");
        });
    }

    [Fact]
    public void DialogRules()
    {
        Answer(() => Export("out.obj", false), form =>
        {
            var trim_curves = Find<RadioButton>(form, "Polylines");
            Assert.False(trim_curves.Enabled);
            Find<RadioButton>(form, "NURBS objects").Checked = true;
            Assert.True(trim_curves.Enabled);

            var underscores = Find<CheckBox>(form, "Convert white space in material names to underscores");
            Assert.True(underscores.Enabled);
            Find<CheckBox>(form, "Export material definitions").Checked = false;
            Assert.False(underscores.Enabled);

            var steppers = All(form).OfType<NumericUpDown>().ToArray(); // significant digits, then minimum face count
            Assert.True(steppers[1].Enabled);
            Find<CheckBox>(form, "Create NGons").Checked = false;
            Assert.False(steppers[1].Enabled);

            // Typed past the steppers' limits: the saved values are clamped to 17 and 2, as
            // asserted below.
            steppers[0].Text = "30";
            steppers[1].Text = "1";
            Click(form, "OK");
        });
        Assert.Equal(FileObjWriteOptions.GeometryType.Nurbs, m_plugin.ObjectType);
        Assert.Equal(17, m_plugin.SignificantDigits);
        Assert.Equal(2, m_plugin.MinFaceCount);
    }

    [Fact]
    public void CommandLineOffersTheOptionsThatTheOthersAllow()
    {
        Export("out.obj", true, "Geometry=NURBS\nExportRhinoGroupOrLayerNames=ExportLayersAsOBJGroups\nExportMaterialDefinitions=No\n" +
            "CreateNGons=No\nExportRhinoObjectNames=ExportObjectsAsOBJGroups\n\n");
        // One piece per prompt: the first prompt, one after each of the five answers, and the
        // sixth, which the blank line ends.
        var prompts = m_output.ToString().Split(new[] { "Choose OBJ option" }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(6, prompts.Length);
        foreach (var name in new[] { "TrimCurves=", "SortByOBJGroups=" })
        {
            Assert.DoesNotContain(name, prompts[0]);
            // Piece 4 comes after NURBS geometry, layer groups, no materials and no NGons, so the
            // trim-curve and sort options appear and the material and NGon ones disappear.
            Assert.Contains(name, prompts[4]);
        }
        foreach (var name in new[] { "ChangeWhitespaceToUnderscores=", "MinFaceCount=", "IncludeUnWeldedEdges=", "CullUnnecessaryVertexes=" })
        {
            Assert.Contains(name, prompts[0]);
            Assert.DoesNotContain(name, prompts[4]);
        }
        // Once object names are exported as groups, the group and layer name options are no longer
        // offered.
        Assert.DoesNotContain("ExportRhinoGroupOrLayerNames=", prompts[5]);
        Assert.DoesNotContain("SortByOBJGroups=", prompts[5]);
    }

    [Fact]
    public void CommandLineRefusesIntegersOutsideTheirLimits()
    {
        // Each out-of-range answer is refused, so the values stay at 17 and 2 and the export still
        // completes.
        Export("out.obj", true, "WritePrecision=18\nWritePrecision=0\nMinFaceCount=1\n\n");
        Assert.Equal(17, m_plugin.SignificantDigits);
        Assert.Equal(2, m_plugin.MinFaceCount);
        Assert.True(File.Exists(PathOf("out.obj")));
    }
}
