/*
 * Data holder whose sixteen properties are all strings with public accessors, set one by one after
 * the empty constructor runs.
 */
namespace DalvoVio
{
    public class BOGlobalDeliveryModel
    {
        public BOGlobalDeliveryModel()
        {
        }

        public string NSTRIKEPRICE { get; set; }

        public string CSCRIPCODE { get; set; }

        public string CSCRIPNAME { get; set; }

        public string DEXPIRYDATE { get; set; }

        public string NPURCHQTY { get; set; }

        public string NPURCHAVG { get; set; }

        public string NPURCHVALUE { get; set; }

        public string NSALESAVG { get; set; }

        public string NSALESQTY { get; set; }

        public string NSALESVALUE { get; set; }

        /// <summary>
        /// NNETAVERAGE, NNETQTY, NNETVALUE and NPROLOSS are stored exactly as assigned; nothing
        /// here derives them from the other fields, so keeping them consistent is up to whoever
        /// fills the object.
        /// </summary>
        public string NNETAVERAGE { get; set; }

        public string NNETQTY { get; set; }
        public string NNETVALUE { get; set; }

        public string NMARKET { get; set; }

        public string NMARKVALUE { get; set; }

        public string NPROLOSS { get; set; }

    }
}
