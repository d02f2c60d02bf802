// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the phone's on-screen keyboard (SIP).
// A desktop has a real keyboard, so the panel does nothing.
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public InputPanel(IContainer container)
        {
            container.Add(this);
        }
    }
}
