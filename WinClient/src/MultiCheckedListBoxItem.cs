using System.Windows.Forms;

namespace WinClient
{
    /// <summary>
    /// Item de un CheckedListBox: muestra Text, guarda Id, Value y Value2, y su propio estado.
    /// </summary>
    public class MultiCheckedListBoxItem
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public object Value { get; set; }
        public object Value2 { get; set; }
        public CheckState Checked { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
