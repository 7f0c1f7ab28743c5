// Stand-in for the viewer's ActiveX control wrapper (AxwebPlugin4ge.AxGEPluginX), which Windows
// generates from the installed control and which cannot run here. It draws nothing; it owns an
// ApplicationGE stand-in and prints what it is told.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxwebPlugin4ge
{
    public class AxGEPluginX : Control, ISupportInitialize
    {
        private readonly EARTHLib.ApplicationGE application = new EARTHLib.ApplicationGE();

        public AxHost.State OcxState { get; set; }

        public EARTHLib.ApplicationGE ApplicationGE
        {
            get { return application; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void setValue(string Param, double Value)
        {
            Console.WriteLine("setValue " + Param + " " + Value);
        }
    }
}
