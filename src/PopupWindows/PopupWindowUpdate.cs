namespace DalraTra.PopupWindows
{
    public class PopupWindowUpdate : Form
    {
    }
}
