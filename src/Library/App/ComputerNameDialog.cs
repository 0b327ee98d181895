using System;
using System.Windows.Forms;

namespace App
{
    /// <summary>Asks for the computer to record on (this computer by default).</summary>
    public class ComputerNameDialog : DialogForm
    {
        private readonly TextBox nameBox;

        public ComputerNameDialog() : base("Target Computer")
        {
            nameBox = AddField("Computer name:", new TextBox { Text = Environment.MachineName });
        }

        public class Computer
        {
            public string Name { get; set; }
        }

        public Computer SelectedComputer
        {
            get { return new Computer { Name = nameBox.Text.Trim() }; }
        }
    }
}
