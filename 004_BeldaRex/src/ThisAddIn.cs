using Microsoft.Office.Interop.Word;

namespace BeldaRex
{
    /// <summary>
    /// The add-in the host starts: it keeps the host's Application, through which Ribbon1 reaches
    /// the active document and its selection.
    /// </summary>
    public class ThisAddIn
    {
        internal static Application HostApplication { get; private set; }

        public void Startup(Application application)
        {
            HostApplication = application;
        }
    }
}
