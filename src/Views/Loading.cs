namespace DalraTra.Views
{
    public class Loading : Form
    {
    }
}
