namespace BeldaRex {
    
    
    /// <summary>
    ///   Represents the collection of global Ribbon interfaces defined in this project.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonReadOnlyCollection {
        
        /// <summary>
        ///   Gets the gRibbon1 Ribbon wrapper encapsulating the global ribbon instance of type Ribbon1.
        /// </summary>
        internal Ribbon1 Ribbon1 {
            get {
                return this.GetRibbon<Ribbon1>();
            }
        }
    }
}
