namespace DalraTra.Views
{
    public class MT4Reports : Form
    {
    }
}
