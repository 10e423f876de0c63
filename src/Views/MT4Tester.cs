namespace DalraTra.Views
{
    public class MT4Tester : Form
    {
    }
}
