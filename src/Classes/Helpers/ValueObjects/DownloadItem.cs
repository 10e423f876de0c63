/*
 * Pairs a size value with the local time, from DateTime.Now, at which the item was constructed.
 */
using System;

namespace DalraTra.Classes.Helpers.ValueObjects
{
    public class DownloadItem
    {
        //PUBLIC VARIABLES
        public double size;
        public DateTime date = DateTime.Now;

        //--
        //--
        public DownloadItem(double size)
        {
            this.size = size;
        }
    }
}
