/*
 * Holds a single setting's name as a plain, mutable string property with no validation.
 */
namespace ProTrade
{
    public class SettingModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name { get; set; }
    }
}
