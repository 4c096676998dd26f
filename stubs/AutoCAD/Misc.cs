// Stand-in for AutoCAD: the small namespaces the project imports (GraphicsInterface, Windows,
// DatabaseServices.Filters), written from the project's callers.
using System;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>Base of what can be drawn; every database object is one.</summary>
    public abstract class Drawable : Runtime.DisposableWrapper
    {
    }
}

namespace Autodesk.AutoCAD.DatabaseServices.Filters
{
    /// <summary>Base of the spatial and layer filters of a block reference.</summary>
    public abstract class Filter : DBObject
    {
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A set of dockable palettes; there is no screen here, so it only keeps its state.</summary>
    public class PaletteSet
    {
        public PaletteSet(string name) { Name = name; }
        public PaletteSet(string name, Guid toolID) : this(name) { }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int Count => controls.Count;
        readonly System.Collections.Generic.List<System.Windows.Forms.Control> controls = new System.Collections.Generic.List<System.Windows.Forms.Control>();
        public void Add(string name, System.Windows.Forms.Control control) => controls.Add(control);
    }
}
