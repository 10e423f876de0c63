namespace DalraTra.Views
{
    public class Tester : Form
    {
    }
}
