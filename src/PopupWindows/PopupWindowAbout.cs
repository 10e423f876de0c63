namespace DalraTra.PopupWindows
{
    public class PopupWindowAbout : Form
    {
    }
}
