namespace BelroNo.Globals
{
    /// <summary>
    /// Read access to string values by key, whatever their source.
    /// </summary>
    public interface IGetStringValue
    {
        /// <summary>
        /// Gives the value for the key as a string, or defaultValue when it is missing.
        /// </summary>
        /// <param name="key">Key of the wanted value.</param>
        /// <param name="defaultValue">Fallback when the key has no value.</param>
        /// <returns>The value as a string, or defaultValue.</returns>
        string GetStringValue(string key, string defaultValue);

        /// <summary>
        /// Gives the values for the key as an array, or defaultValues when it is missing.
        /// </summary>
        /// <param name="key">Key of the wanted values.</param>
        /// <param name="defaultValues">Fallback when the key has no value.</param>
        /// <returns>The values as a string array, or defaultValues.</returns>
        string[] GetStringValues(string key, string[] defaultValues);

        /// <summary>
        /// For trace: where the values come from.
        /// </summary>
        string Description { get; set; }
    }
}
