namespace DalraTra.PopupWindows
{
    public class PopupWindowLicense : Form
    {
    }
}
