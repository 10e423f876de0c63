namespace DalraTra.Views
{
    public class StartScreen : Form
    {
    }
}
