namespace WinClient
{
    /// <summary>
    /// Item de un ComboBox: muestra Text y guarda Value.
    /// </summary>
    public class DualComboboxItem
    {
        public string Text { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
