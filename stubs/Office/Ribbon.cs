// Stand-in for the host's ribbon runtime (Microsoft.Office.Tools.Ribbon): only the members
// 004_BeldaRex calls, plus PerformLoad and PerformClick through which the host raises Load and Click.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonControlEventArgs : EventArgs { }

    public class OfficeRibbon : Component
    {
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public event EventHandler<RibbonUIEventArgs> Load;

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }

        /// <summary>The host loads the ribbon: it joins the loaded ribbons and raises Load.</summary>
        public void PerformLoad()
        {
            RibbonReadOnlyCollection.Loaded.Add(this);
            Load?.Invoke(this, new RibbonUIEventArgs());
        }
    }

    /// <summary>The ribbons the host has loaded.</summary>
    public class RibbonReadOnlyCollection : ReadOnlyCollection<OfficeRibbon>
    {
        internal static readonly List<OfficeRibbon> Loaded = new List<OfficeRibbon>();

        public RibbonReadOnlyCollection() : base(Loaded) { }

        public T GetRibbon<T>() where T : OfficeRibbon => this.OfType<T>().LastOrDefault();
    }

    public class RibbonControl : Component
    {
        public string Name { get; set; }
        public string Label { get; set; }

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonTab : RibbonControl
    {
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public bool Visible { get; set; } = true;
        public event EventHandler<RibbonControlEventArgs> Click;

        /// <summary>The user clicks the button.</summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }
}
