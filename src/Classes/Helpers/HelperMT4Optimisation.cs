using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperMT4Optimisation : HelperBase
    {
        public void ResultProcessed(ObjMT4OptimisationTask task) { }
    }
}
