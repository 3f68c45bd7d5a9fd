namespace DrasaTia
{
    public class Database
    {
        /// <summary>
        /// The folder that holds the app's database, set by the platform head before the app loads.
        /// </summary>
        public static string Root { get; set; }
    }
}
