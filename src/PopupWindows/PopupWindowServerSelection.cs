namespace DalraTra.PopupWindows
{
    public class PopupWindowServerSelection : Form
    {
        public string GetValue() { return ""; }
    }
}
